// Stand-in for the Unity engine: SceneManager, loading the scenes the start registers with the Host.
using System;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here. Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Host.HasScene(sceneName))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            Host.RequestLoad(sceneName, op);
            return op;
        }

        internal static void RaiseLoaded(string name)
        {
            Action<Scene, LoadSceneMode> h = sceneLoaded;
            if (h != null) h(new Scene { name = name }, LoadSceneMode.Single);
        }
    }
}
