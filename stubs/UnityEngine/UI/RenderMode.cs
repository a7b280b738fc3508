// Stand-in for UnityEngine.RenderMode: where a Canvas draws, with Unity's values.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0
    }
}
