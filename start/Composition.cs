// The host's part: registers the builders of the scenes and prefabs that Unity's assets would hold.
public static class Composition
{
    public const string FirstScene = "SceneInit";

    public static void Register()
    {
        Scenes.Register();
        GamePrefabs.Register();
        MenuScreens.Register();
        MenuScreens.RegisterStoreOptionsChallenges();
        RaceScreens.Register();
        RaceScene.Register();
    }
}
