// The first scene (Main and what lives under it on every scene, AssetLoader and InitGame),
// "SceneMenu" (the garage backdrop, the overlay Canvas, MainMenuLoader) and "SceneUnloadAssets".
using System;
using AlbeTix.IxviRo.CrossPromotion;
using AlbeTix.Store;
using UnityEngine;
using UnityEngine.UI.Extensions;

/// <summary>
/// Registers three scenes by name, and each one's builder creates that scene's objects in code.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The first scene is registered under Composition.FirstScene, so that constant and this
        // registration use the same name, "SceneInit".
        Host.RegisterScene(Composition.FirstScene, BuildFirstScene);
        // The menu scene's name is taken from eScenes, so loading eScenes.SceneMenu by its
        // ToString() name reaches this builder.
        Host.RegisterScene(eScenes.SceneMenu.ToString(), BuildMenuScene);
        // SceneUnloadAssets holds one empty object named UnloadAssets and nothing else.
        Host.RegisterScene("SceneUnloadAssets", () => new GameObject("UnloadAssets"));
    }

    /// <summary>
    /// Builds Main with its services as named children, and then AssetLoader and InitGame as
    /// separate root objects.
    /// </summary>
    static void BuildFirstScene()
    {
        GameObject main = new GameObject("Main");
        // The debug tools are an inspector switch on Main: a debug build sets GAME_DEBUG_TOOLS=1.
        Inspector.Set(main.AddComponent<Main>(), "_debugTools", Environment.GetEnvironmentVariable("GAME_DEBUG_TOOLS") == "1");
        Under<GuiManager>(main);
        // PrefabsList gets the road, traffic and drunk-driver objects that RaceScene's builders
        // make.
        PrefabsList prefabs = Under<PrefabsList>(main);
        Inspector.Set(prefabs, "_Roads", RaceScene.Roads());
        Inspector.Set(prefabs, "IACars", RaceScene.TrafficCars());
        Inspector.Set(prefabs, "_DrunkDriver", RaceScene.DrunkDriver());
        Under<SoundControllerUI>(main).gameObject.AddComponent<AudioSource>();

        // The saved-games and player-stats parts are added to the handler's own object and set on
        // its fields; the cloud part sits beside them without a field.
        GooglePlayServicesHandler gps = Under<GooglePlayServicesHandler>(main);
        Inspector.Set(gps, "_savedGames", gps.gameObject.AddComponent<GooglePlayServicesSavedGames>());
        Inspector.Set(gps, "_PlayerStats", gps.gameObject.AddComponent<GooglePlayServicesPlayerStats>());
        gps.gameObject.AddComponent<GooglePlayServicesCloud>();
        Under<AchievementsManager>(main);
        Under<NortaVoController>(main);
        Under<IxviRo>(main);
        Under<BxWrapper>(main);
        Under<CrossPromotionManager>(main);
        Under<NotificationsAdapter>(main);
        Under<NotificationSchedduler>(main);
        Under<MessagingManager>(main);
        Under<DynamicLinksManager>(main);
        Under<FacebookManagerRTTM>(main);

        MyStore store = Under<MyStore>(main);
        store.gameObject.AddComponent<StoreInventorySerializer>();
        Inspector.Child<StoragePlayerPrefs>(store.gameObject, "StoragePlayerPrefs");
        // Enum.GetValues yields every eStoreId value and ConvertAll maps each through
        // StoreProduct, so a new enum member adds a product with no other change.
        Inspector.Set(store, "_products", Array.ConvertAll((eStoreId[])Enum.GetValues(typeof(eStoreId)), StoreProduct));

        Under<DailyGiftManager>(main);
        GhostBikeManager ghosts = Under<GhostBikeManager>(main);
        Inspector.Set(ghosts, "_GhostBikeParser", ghosts.gameObject.AddComponent<GhostBikeSerializer_JSon>());
        // The file list and the name generator are added to the ghost manager's object before they
        // are passed to GhostData.
        GhostData.Files(ghosts.gameObject.AddComponent<GhostBikeFilesList>());
        GhostData.Names(ghosts.gameObject.AddComponent<GhostBikeNameGenerator>());
        Under<FPS>(main);
        Under<ChallengesWebService>(main);
        Under<UIServerChallengeCheck>(main);

        // These two objects are created after Main and all of its children.
        new GameObject("AssetLoader").AddComponent<AssetLoader>();
        new GameObject("InitGame").AddComponent<InitGame>();
    }

    /// <summary>The in-app products as MyStore's inspector lists them: ids equal to the eStoreId names.</summary>
    static ProductIAP StoreProduct(eStoreId id)
    {
        ProductIAP product = new ProductIAP();
        product.id = id.ToString();
        if (id != eStoreId.PackRewarded)
            product.iapIdProvider = new IAPIdProvider(id.ToString().ToLowerInvariant(), string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
        product.RemoveAds = id == eStoreId.RemoveAds;
        return product;
    }

    static void BuildMenuScene()
    {
        GameObject camera = new GameObject("Main Camera");
        // The MainCamera tag lets Camera.main find this camera.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<AudioListener>();
        camera.AddComponent<DragMouseOrbit>();

        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        CoinPool(canvas);
        new GameObject("ScoresManager").AddComponent<ScoresManager>();
        Inspector.Set(new GameObject("FramesPerSecond").AddComponent<FramesPerSecond>(), "_interval", 10f);

        GameObject garage = new GameObject("GarageBackground");
        GarageBackground background = garage.AddComponent<GarageBackground>();
        // Creates four anchors, Position0 to Position3, spaced 10 units apart along x; for
        // example, i = 2 puts Position2 at x = 20.
        GameObject[] positions = new GameObject[4];
        for (int i = 0; i < positions.Length; i++)
        {
            positions[i] = Inspector.Child(garage, "Position" + i);
            positions[i].transform.localPosition = new Vector3(i * 10f, 0f, 0f);
        }
        Inspector.Set(background, "_positions", positions);

        GameObject menu = new GameObject("MainMenuLoader");
        menu.AddComponent<MainMenuLoader>();
        menu.AddComponent<MenuTutorial>();
    }

    /// <summary>The floating "+coins" effects a purchase or a reward shows, on the screen's canvas.</summary>
    public static void CoinPool(GameObject canvas)
    {
        UiCoinPool pool = Inspector.Child<UiCoinPool>(canvas, "UiCoinPool");
        // Makes a fixed pool of three boosts, CoinBoost0 to CoinBoost2; each boost's text field
        // holds the object of its child label "text".
        pool.coinBoosts = new UiCoinBoost[3];
        for (int i = 0; i < pool.coinBoosts.Length; i++)
        {
            UiCoinBoost boost = Inspector.Child<UiCoinBoost>(pool.gameObject, "CoinBoost" + i);
            boost.text = Inspector.Label(boost.gameObject, "text").gameObject;
            pool.coinBoosts[i] = boost;
        }
    }

    static T Under<T>(GameObject main) where T : Component
    {
        // Names the child after the component type, so Under<FPS>(main) makes a child named "FPS".
        return Inspector.Child<T>(main, typeof(T).Name);
    }
}
