// The host's part: registers the builders of the scenes and prefabs that Unity's assets would hold.
using UnityEngine;

public static class Composition
{
    public const string FirstScene = "SceneInit";

    public static void Register()
    {
        Host.RegisterScene(FirstScene, BuildFirstScene);
    }

    static void BuildFirstScene()
    {
        GameObject main = new GameObject("Main");
        main.AddComponent<ChallengesWebService>();
    }
}
