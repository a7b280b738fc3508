using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using AlbeTix.IxviRo.CrossPromotion;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// No test leaves this machine: the addresses the game names outside (the cross-promotion images'
/// server, the connectivity check) point at a local port nobody listens on, unless a test starts a
/// LocalWebServer and points them at it.
/// </summary>
static class LocalNetwork
{
    public const string Closed = "http://127.0.0.1:9";

    [ModuleInitializer]
    internal static void PointAtThisMachine()
    {
        Environment.SetEnvironmentVariable("GAME_CROSSPROMOTION_SERVER", Closed);
        Environment.SetEnvironmentVariable("GAME_CONNECTIVITY_URL", Closed + "/");
    }
}

/// <summary>A web server on 127.0.0.1 answering every address with a blank image, for the image server and the connectivity check.</summary>
sealed class LocalWebServer : IDisposable
{
    static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGP4DwQACfsD/fteaysAAAAASUVORK5CYII=");

    readonly HttpListener _listener = new HttpListener();
    int _requests;

    public readonly string Url;
    public int Requests { get { return Volatile.Read(ref _requests); } }

    /// <summary>Starts on a free port and points the game's outside addresses at it.</summary>
    public LocalWebServer()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        _listener.Prefixes.Add(Url + "/");
        _listener.Start();
        Task.Run(Serve);
        Environment.SetEnvironmentVariable("GAME_CROSSPROMOTION_SERVER", Url);
        Environment.SetEnvironmentVariable("GAME_CONNECTIVITY_URL", Url + "/");
    }

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try { context = await _listener.GetContextAsync(); }
            catch (Exception) { return; }
            Interlocked.Increment(ref _requests);
            context.Response.ContentType = "image/png";
            context.Response.ContentLength64 = BlankPng.Length;
            context.Response.OutputStream.Write(BlankPng, 0, BlankPng.Length);
            context.Response.Close();
        }
    }

    public void Dispose()
    {
        LocalNetwork.PointAtThisMachine();
        _listener.Close();
    }
}

/// <summary>A phone for these tests: a fresh data folder and device, the app booted to the main menu, and the console's taps.</summary>
static class ServicesDevice
{
    static GameConsole s_console;
    static StringWriter s_out;

    /// <summary>A new device; with signedIn, its Play Games account (and these player stats) signs in.</summary>
    public static string NewDevice(bool signedIn, string stats = null)
    {
        World.Restart();
        string data = World.NewDevice();
        AndroidDevice.Reset();
        if (signedIn)
        {
            File.WriteAllText(Path.Combine(data, "playgames.json"),
                "{\"signedIn\": true, \"userName\": \"Ann\", \"id\": \"g1001\"" + (stats == null ? "" : ", \"stats\": " + stats) + "}");
        }
        return data;
    }

    /// <summary>Opens the app; with debugTools, a debug build (Main's debug tools on).</summary>
    public static void Boot(bool debugTools = false)
    {
        Environment.SetEnvironmentVariable("GAME_DEBUG_TOOLS", debugTools ? "1" : null);
        try
        {
            World.Boot();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DEBUG_TOOLS", null);
        }
        s_out = new StringWriter();
        s_console = new GameConsole(new StringReader(string.Empty), s_out);
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 30f), "the boot reaches the main menu: " + string.Join("\n", Host.Exceptions));
    }

    /// <summary>Console commands; one that finds nothing to tap fails the test.</summary>
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            s_console.Execute(line);
            Assert.True(s_out.ToString().Length == 0, line + ": " + s_out);
        }
    }


    /// <summary>The texts of that screen, as the console's `screen` prints them.</summary>
    public static string Screen(string gui)
    {
        foreach (string line in GameConsole.Screens().Split('\n'))
            if (line.StartsWith("[" + gui + "]")) return line.Trim();
        return null;
    }

    /// <summary>Runs the game until the condition holds or that many real seconds pass (for answers from a web server).</summary>
    public static bool RunUntilRealtime(Func<bool> condition, float seconds)
    {
        DateTime end = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < end)
        {
            Host.Run(0.1f);
            if (condition()) return true;
            Thread.Sleep(10);
        }
        return condition();
    }

    /// <summary>A player past the first-run and controls tutorials who owns the first bike and rider.</summary>
    public static void ReturningPlayer()
    {
        PlayerPrefs.SetInt(Common.keyTutorialState, (int)MenuTutorial.eTutorialState.finished);
        PlayerPrefs.SetInt("TutorialShow", 1);
        PlayerPrefs.SetString("Store.Product.M0", "Stock=1");
        PlayerPrefs.SetString("Store.Product.D0", "Stock=1");
        PlayerPrefs.Save();
    }

    /// <summary>From the main menu, a one-way game through its countdown, as the mode screen's buttons start it.</summary>
    public static void StartOneWayGame()
    {
        Do("tap GuiManager.ChangeGui UiModeSelection", "wait 0.5", "tap UiModeSelection.goOneWay", "tap UiModeSelection.goPlay");
        Assert.True(Host.RunUntil(() => Game.Instance != null && Game.Instance.getGameState() == eGameState.play, 20f), "countdown");
    }

    /// <summary>Rides on full throttle round the traffic ahead until the condition holds or the time runs out.</summary>
    public static bool Ride(Func<bool> until, float seconds)
    {
        Input.SetAxis("Vertical", 1f);
        for (int i = 0; i < Mathf.RoundToInt(seconds / Host.FrameLength) && !until(); i++)
        {
            if (Game.Instance.getGameState() == eGameState.play) World.Steer();
            Host.Frame();
        }
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 0f);
        return until();
    }

    /// <summary>Gives the game up from the pause screen and declines the revive: the game over screen.</summary>
    public static void Surrender()
    {
        Do("tap UiJoystik.pressPause", "tap UiGameOptions.goSurrender");
        Assert.True(Host.RunUntil(() => World.OnShow("UiRevive"), 60f), "the clock runs out");
        Do("tap UiRevive.Close");
        Assert.True(Host.RunUntil(() => World.OnShow("UiGameOver"), 5f), "game over");
        Do("wait 0.5");
    }

    public static Achievement Achievement(string id)
    {
        return PlayGamesPlatform.Instance.GetAchievement(id);
    }

    /// <summary>The signed-in player's score on a leaderboard, from the leaderboard itself; -1 when none.</summary>
    public static long Score(string leaderboard)
    {
        long score = -1;
        PlayGamesPlatform.Instance.LoadScores(leaderboard, 10, data =>
        {
            foreach (UnityEngine.SocialPlatforms.IScore s in data.Scores)
                if (s.userID == Social.localUser.id) score = s.value;
        });
        return score;
    }
}

public class AchievementsTests
{
    [Fact]
    public void AGameWithTwoCheckpoints_UnlocksTheCheckpointAchievements_AndItsKmReachTheLeaderboard()
    {
        ServicesDevice.NewDevice(signedIn: true);
        ServicesDevice.ReturningPlayer();
        ServicesDevice.Boot();
        ServicesDevice.StartOneWayGame();

        // The start line arms the checkpoint; two more passes are two checkpoints.
        Checkpoint checkpoint = Game.Instance.Checkpoint;
        Assert.True(ServicesDevice.Ride(() => checkpoint.NCheckpoint == 3, 90f), "rides through two checkpoints");
        ServicesDevice.Surrender();
        Assert.Equal(2, ScoresManager.Instance.Checkpoints);
        int km = Mathf.FloorToInt(ScoresManager.Instance.Distance / 1000f);
        Assert.True(km >= 1);

        Assert.True(ServicesDevice.Achievement(Common.IDAchievement_Checkpoint1).IsUnlocked);
        Assert.True(ServicesDevice.Achievement(Common.IDAchievement_Checkpoint2).IsUnlocked);
        Assert.Null(ServicesDevice.Achievement(Common.IDAchievement_Checkpoint3));
        Assert.Equal(km, ServicesDevice.Score(Common.IDLeaderBoard_DistanceKms));

        ServicesDevice.Do("tap UiGameOver.goMainMenu");
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay") || World.OnShow("UiMotoSelection"), 20f), "back in the menu");
        // The race scene's frame rate sampler reports the race as it goes.
        Assert.Contains("saveEvent(event_performance, InGame, FPS (30-60), 0)", AndroidDevice.AnalyticsCalls);
        ServicesDevice.Do("tap GuiManager.ChangeGui UiAchievements", "wait 2");
        string screen = ServicesDevice.Screen("UiAchievements");
        Assert.Contains(string.Format(Language.LanguageSettings.GetString("txtAchievements1"), 2), screen);
        Assert.Equal(2, screen.Split(Language.LanguageSettings.GetString("txtCompleted")).Length - 1);
        // Each row shows its achievement's image.
        AchievementContainer[] rows = UnityEngine.Object.FindObjectsOfType<AchievementContainer>();
        Assert.NotEmpty(rows);
        foreach (AchievementContainer row in rows) Assert.NotNull(((Image)Inspector.Get(row, "_sprite")).sprite);

        using (LocalWebServer server = new LocalWebServer())
        {
            ServicesDevice.Do("tap GuiManager.ChangeGui UiLeaderboard", "wait 1");
            Assert.True(server.Requests > 0, "the connectivity check asks this machine");
        }
        Assert.EndsWith("| Ann | " + km + " km | 1", ServicesDevice.Screen("UiLeaderboard"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RatePrompt_ShowsOnTheFifthGameOverOfASession()
    {
        ServicesDevice.NewDevice(signedIn: false);
        ServicesDevice.ReturningPlayer();
        ServicesDevice.Boot();
        ServicesDevice.StartOneWayGame();
        for (int game = 1; game <= 5; game++)
        {
            ServicesDevice.Surrender();
            ServicesDevice.Do("wait 3");
            Assert.Equal(game == 5, World.OnShow("UiRate"));
            if (game < 5)
            {
                ServicesDevice.Do("tap UiGameOver.goRestart");
                Assert.True(Host.RunUntil(() => Game.Instance != null && Game.Instance.getGameState() == eGameState.play, 20f), "next game");
            }
        }
        Assert.False(Configuration.Instance.PushRate.getCanShowRate());

        // The back key only closes it; Rate marks it pushed, so it does not come back, and opens the store page.
        ServicesDevice.Do("key Escape");
        Assert.False(World.OnShow("UiRate"));
        Assert.False(Configuration.Instance.PushRate.getIsRatePushed());
        GuiManager.Instance.AddGui("UiRate");
        Assert.Contains("Application.OpenURL: " + Common.urlRate, World.Logged(() => ServicesDevice.Do("tap UiRate.goRate")));
        Assert.False(World.OnShow("UiRate"));
        Assert.True(Configuration.Instance.PushRate.getIsRatePushed());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void AchievementsScreen_SignedOut_SaysSo_AndGoesBackToTheMenu()
    {
        ServicesDevice.NewDevice(signedIn: false);
        ServicesDevice.Boot();

        ServicesDevice.Do("tap GuiManager.ChangeGui UiAchievements", "wait 20");
        Assert.Contains(Language.LanguageSettings.GetString("txtNotLogged"), ServicesDevice.Screen("UiGenericPopUp"));
        ServicesDevice.Do("tap UIGenericPopUp.Accept", "wait 0.5");
        Assert.True(World.OnShow("UiPlay"));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>
    /// What of the app the distance reports need, and nothing else: the Play Games handler and the
    /// achievements manager, on a device whose account has signed in. Race ends are broadcast by hand.
    /// </summary>
    static void ReportingWorld()
    {
        ServicesDevice.NewDevice(signedIn: true);
        ((PlayGamesLocalUser)Social.localUser).Authenticate(null);
        GameObject main = new GameObject("Main");
        main.AddComponent<GooglePlayServicesHandler>();
        main.AddComponent<AchievementsManager>();
        Host.Run(0.1f);
    }

    [Fact]
    public void Km_AreReportedWhole_AndLeftoverMetresCountOnce()
    {
        ReportingWorld();

        // 1500 m, a report, 1000 m more, a report: 2500 m driven is 2 whole km, 500 m left over.
        GameMessenger.Broadcast(GameMessageType.distancemts, 1500);
        Host.Run(5.1f);
        GameMessenger.Broadcast(GameMessageType.distancemts, 1000);
        Host.Run(5.1f);
        GameMessenger.Broadcast(GameMessageType.endIngame);
        Assert.Equal(2, ServicesDevice.Score(Common.IDLeaderBoard_DistanceKms));

        // The leaderboard keeps the best game. The 500 m left over count once toward the next
        // game's km: 500 + 2100 = 2600 m is 2 km; 600 + 2401 = 3001 m is 3 km.
        GameMessenger.Broadcast(GameMessageType.distancemts, 2100);
        GameMessenger.Broadcast(GameMessageType.endIngame);
        Assert.Equal(2, ServicesDevice.Score(Common.IDLeaderBoard_DistanceKms));
        GameMessenger.Broadcast(GameMessageType.distancemts, 2401);
        GameMessenger.Broadcast(GameMessageType.endIngame);
        Assert.Equal(3, ServicesDevice.Score(Common.IDLeaderBoard_DistanceKms));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DistanceAchievements_AddTheKmDriven_AndUnlockAtTheirTotal()
    {
        ReportingWorld();
        File.WriteAllText(Path.Combine(Application.persistentDataPath, "playgames.json"),
            "{\"signedIn\": true, \"userName\": \"Ann\", \"id\": \"g1001\", \"achievementSteps\": {\"" + Common.IDAchievement_Distance10Kms + "\": 3}}");
        GameMessenger.Broadcast(GameMessageType.distancemts, 2500);
        Host.Run(5.1f);
        Assert.False(ServicesDevice.Achievement(Common.IDAchievement_Distance10Kms).IsUnlocked);
        GameMessenger.Broadcast(GameMessageType.distancemts, 600);
        Host.Run(5.1f);
        Assert.True(ServicesDevice.Achievement(Common.IDAchievement_Distance10Kms).IsUnlocked);
    }

    [Fact]
    public void CrossPromotion_TheBannerAndTheBubblesShowAdsOfTheConfiguredList_ServedFromThisMachine()
    {
        string[] list = Common.CrossPromotionString.Split('#');
        using (LocalWebServer server = new LocalWebServer())
        {
            ServicesDevice.NewDevice(signedIn: false);
            ServicesDevice.Boot();

            UI_Image_Crosspromotion banner = UnityEngine.Object.FindObjectOfType<UI_Image_Crosspromotion>();
            Image image = (Image)typeof(UI_Image_Crosspromotion).GetField("_image", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(banner);
            Assert.True(ServicesDevice.RunUntilRealtime(() => image.enabled && image.sprite != null, 20f), "the banner gets its ad");
            Assert.True(server.Requests > 0);
            CrossPromotionAd ad = (CrossPromotionAd)typeof(UI_Image_Crosspromotion).GetField("_actualAd", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(banner);
            Assert.Equal(list[1], ad.url);
            ServicesDevice.Do("tap UI_Image_Crosspromotion.GoStore");

            // The options screen holds the bubbles: one docks with the next ad's image; a tap opens it, a second pops it and opens its target.
            ServicesDevice.Do("tap GuiManager.ChangeGui UiGameOptions");
            Assert.True(ServicesDevice.RunUntilRealtime(() => UnityEngine.Object.FindObjectOfType<BubbleController>() != null, 20f), "a bubble docks");
            BubbleController bubble = UnityEngine.Object.FindObjectOfType<BubbleController>();
            Assert.Equal(list[3], bubble.url);
            Assert.NotNull(bubble.GetComponentInChildren<SpriteRenderer>().sprite);
            Assert.Contains("Application.OpenURL: " + list[3],
                World.Logged(() => ServicesDevice.Do("tap AdBubbleEventHandler.OnPointerDown", "wait 0.5", "tap AdBubbleEventHandler.OnClick", "wait 1.5")));
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DebugScreens_OpenWithTheDebugToolsOn()
    {
        string data = ServicesDevice.NewDevice(signedIn: false);
        File.WriteAllText(Path.Combine(data, "facebook.json"), "{\"id\": \"1001\", \"name\": \"Ann\", \"friends\": [{\"id\": \"1002\", \"name\": \"Bob\"}]}");
        ServicesDevice.Boot(debugTools: true);
        Assert.True(Main.Instance.DebugTools);

        ServicesDevice.Do("tap GuiManager.AddGui UiTest", "wait 0.5");
        Assert.StartsWith("[UiTest] ID 0", ServicesDevice.Screen("UiTest"));
        // A friend's picture, asked for on the debug screen, shows on its image.
        ServicesDevice.Do("tap UiTest.FBLogin", "wait 0.5", "tap UiTest.setPlayerRequestId 1002", "tap UiTest.getUserPicture");
        Image picture = (Image)Inspector.Get(GameConsole.Front("UiTest"), "_userPicture");
        Assert.True(picture.gameObject.activeSelf);
        Assert.NotNull(picture.sprite);
        ServicesDevice.Do("tap UiTest.testCheckpoint", "tap UiTest.test5km", "tap UiTest.Close", "wait 0.5");
        Assert.False(World.OnShow("UiTest"));

        // A debug build keeps a banner screen on top while ads are on.
        ServicesDevice.Do("tap BxWrapper.SetAdsEnabled true", "wait 0.5");
        Assert.True(World.OnShow("UiTestBanner"));
        ServicesDevice.Do("tap BxWrapper.SetAdsEnabled false", "wait 0.5");
        Assert.False(World.OnShow("UiTestBanner"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void DebugScreens_StayShut_WithTheDebugToolsOff()
    {
        ServicesDevice.NewDevice(signedIn: false);
        ServicesDevice.Boot();
        Assert.False(Main.Instance.DebugTools);

        ServicesDevice.Do("tap BxWrapper.SetAdsEnabled true", "wait 0.5");
        Assert.False(World.OnShow("UiTestBanner"));
    }

    [Fact]
    public void RateGate_OpensAfterFiveGames_OncePerSession_AndNeverOnceRated()
    {
        World.NewDevice();
        PushRateConfiguration rate = new PushRateConfiguration();
        for (int game = 1; game <= 4; game++)
        {
            rate.addGamePlayed();
            Assert.False(rate.getCanShowRate());
        }
        rate.addGamePlayed();
        Assert.True(rate.getCanShowRate());
        rate.setRatedInSession(true);
        Assert.False(rate.getCanShowRate());

        PushRateConfiguration nextSession = new PushRateConfiguration();
        for (int game = 1; game <= 5; game++) nextSession.addGamePlayed();
        Assert.True(nextSession.getCanShowRate());
        nextSession.setIsRatePushed();
        Assert.False(nextSession.getCanShowRate());
        Assert.True(new PushRateConfiguration().getIsRatePushed());
    }

    [Theory]
    [InlineData(null, false, ePlayerStatType.churner)]
    [InlineData("{}", true, ePlayerStatType.noSpender)]
    [InlineData("{\"spendProbability\": 0.1, \"churnProbability\": 0.2}", true, ePlayerStatType.noSpender)]
    [InlineData("{\"spendProbability\": 0.1, \"churnProbability\": 0.6}", true, ePlayerStatType.churner)]
    [InlineData("{\"spendProbability\": 0.5, \"totalSpendNext28Days\": 3}", true, ePlayerStatType.lowNPSpenders)]
    [InlineData("{\"spendProbability\": 0.5, \"totalSpendNext28Days\": 12}", true, ePlayerStatType.highNPSpenders)]
    [InlineData("{\"spendProbability\": 0.5}", true, ePlayerStatType.highNPSpenders)]
    public void SpendingCategory_ComesFromThePlayGamesStats_AndIsReportedOnce(string stats, bool signedIn, ePlayerStatType expected)
    {
        ServicesDevice.NewDevice(signedIn, stats);
        ServicesDevice.Boot();

        Assert.True(Host.RunUntil(() => GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType() != ePlayerStatType.uncategorized, 20f));
        Assert.Equal(expected, GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType());
        Assert.Contains("setGPSSpender(" + (int)expected + ")", AndroidDevice.AnalyticsCalls);
        Assert.Single(AndroidDevice.AnalyticsCalls, c => c.StartsWith("saveEvent(event_iap, CategorizacionPlayerStat, "));
        Assert.Contains("saveEvent(event_iap, CategorizacionPlayerStat, " + expected + ", 0)", AndroidDevice.AnalyticsCalls);

        // Once per install: the next start sends no categorisation event.
        AndroidDevice.AnalyticsCalls.Clear();
        ServicesDevice.Boot();
        Host.Run(1f);
        Assert.DoesNotContain(AndroidDevice.AnalyticsCalls, c => c.Contains("CategorizacionPlayerStat"));
    }

    [Fact]
    public void Analytics_ScreensButtonsAndDimensions_ReachTheNativePlugins()
    {
        ServicesDevice.NewDevice(signedIn: false);
        ServicesDevice.Boot();

        Assert.Contains("saveEvent(event_screen, ChangeGui, UiPlay, 0)", AndroidDevice.AnalyticsCalls);
        Assert.Contains("enterScreen(UiPlay)", AndroidDevice.AnalyticsCalls);
        Assert.Contains("saveCustomDimension(" + (int)eCustomDimension.experiment_id + ", default)", AndroidDevice.AnalyticsCalls);

        AndroidDevice.AnalyticsCalls.Clear();
        ServicesDevice.Do("tap GuiManager.ChangeGui UiAchievements", "wait 20", "tap UIGenericPopUp.Accept", "wait 0.5", "key Escape");
        Assert.Contains("saveEvent(event_screen, ChangeGui, UiAchievements, 0)", AndroidDevice.AnalyticsCalls);
        Assert.Contains("backButtonPress()", AndroidDevice.AnalyticsCalls);
        Assert.Empty(Host.Exceptions);
    }
}
