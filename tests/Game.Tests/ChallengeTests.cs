/*
 * End-to-end challenge-mode tests that run the game in a simulated host, mostly with one temporary
 * server folder per test and one data folder per player device. Each device folder holds a
 * facebook.json account and friend list, and the app is booted on one device at a time through the
 * GAME_DATA and GAME_SERVER environment variables. ChallengePlayers keeps a console and its output
 * writer, both replaced on each Boot, so Do needs a Boot first. Tests move through screens with
 * console taps, read private UI fields by reflection to check rows, badges and buttons, and in
 * places set up server state directly with ChallengeServer calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Language;
using UnityEngine;
using UnityEngine.UI.Extensions;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Communication;
using Xunit;

/// <summary>
/// Players on one challenge server: each has a data folder with its Facebook account, and the app
/// is started on one of them at a time.
/// </summary>
static class ChallengePlayers
{
    /// <summary>
    /// Shared by Boot and Do. Boot replaces both, so output from an earlier boot never counts
    /// against the next checks.
    /// </summary>
    static GameConsole s_console;
    static StringWriter s_out;

    /// <summary>A new server folder for the players made after it.</summary>
    public static string NewServer()
    {
        // The restart comes first so that nothing still running keeps the previous server.
        // GAME_SERVER is set for the process, so it holds for everything started after this call.
        World.Restart();
        string server = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(server);
        Environment.SetEnvironmentVariable("GAME_SERVER", server);
        return server;
    }

    /// <summary>A device signed in to Facebook as id/name, with these friends ("id:name").</summary>
    public static string NewPlayer(string id, string name, params string[] friends)
    {
        // A unique GUID folder under the temp path, as for servers, so devices never share data.
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        List<string> list = new List<string>();
        foreach (string friend in friends)
        {
            // Each friend must hold a colon, or parts[1] throws. For example, "1002:Bob" becomes
            // {"id": "1002", "name": "Bob"}.
            string[] parts = friend.Split(':');
            list.Add("{\"id\": \"" + parts[0] + "\", \"name\": \"" + parts[1] + "\"}");
        }
        // With no friends the array is empty, e.g. {"id": "1001", "name": "Ann", "friends": []}.
        File.WriteAllText(Path.Combine(dir, "facebook.json"), "{\"id\": \"" + id + "\", \"name\": \"" + name + "\", \"friends\": [" + string.Join(", ", list) + "]}");
        return dir;
    }

    /// <summary>Closes the app on the device in use and starts it on this one, to the main menu, past the first-run tutorial.</summary>
    public static void Boot(string device)
    {
        Use(device);
        World.Boot();
        // A fresh writer, so Do's empty-output check sees only this boot's console.
        s_out = new StringWriter();
        s_console = new GameConsole(new StringReader(string.Empty), s_out);
        // Runs frames for up to 30 seconds until the main menu shows. On failure the message lists
        // every exception the host logged.
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 30f), "the boot reaches the main menu: " + string.Join("\n", Host.Exceptions));
        // Set only once the menu is up, so later screens open without the tutorial.
        Configuration.Instance.SetTutorialState(MenuTutorial.eTutorialState.finished);
        Configuration.Instance.SetTutorialControlsShowed();
    }

    /// <summary>The app closed on the device in use and the data folder switched, with nothing started.</summary>
    public static void Use(string device)
    {
        // Prefs are saved while the old device is still in use. GAME_DATA changes only after the
        // restart, so nothing runs on the new folder until the next Boot.
        PlayerPrefs.Save();
        World.Restart();
        Environment.SetEnvironmentVariable("GAME_DATA", device);
    }

    /// <summary>Runs console commands; a tap that finds nothing to press, or that throws, fails the test.</summary>
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Only the first exception logged during this line is kept.
            string thrown = null;
            Action<LogType, string> log = (type, text) => { if (type == LogType.Exception && thrown == null) thrown = text; };
            // The handler is attached just around this line's Execute, so logs from other lines
            // are not caught.
            Host.LogReceived += log;
            s_console.Execute(line);
            Host.LogReceived -= log;
            // The console writes to s_out only when a command goes wrong, so any text at all fails
            // the test. The text is never cleared, but the first failure stops the loop.
            Assert.True(s_out.ToString().Length == 0, line + ": " + s_out);
            Assert.True(thrown == null, line + ": " + thrown);
        }
    }


    /// <summary>
    /// Returns the Screens() line that starts with "[gui]", trimmed, or null if that GUI is not
    /// shown. Callers expect its texts joined by " | ", e.g. "[UiGenericPopUp] title | desc".
    /// </summary>
    public static string Screen(string gui)
    {
        foreach (string line in GameConsole.Screens().Split('\n'))
            if (line.StartsWith("[" + gui + "]")) return line.Trim();
        return null;
    }

    /// <summary>From the main menu: the garage, the mode selection, the challenge mode and Play; answers the loaded lobby.</summary>
    public static UIChallenge OpenLobby()
    {
        // Garage first, then next to the mode screen, with a wait after each so the transitions
        // finish.
        Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goNext", "wait 1");
        Assert.True(World.OnShow("UiModeSelectionV2"), GameConsole.Screens());
        Do("tap UiModeSelection.goChallenge", "wait 0.2", "tap UiModeSelection.goPlay");
        return WaitLobby();
    }

    public static UIChallenge WaitLobby()
    {
        // Waits up to 30 s until the lobby holds its list and the loading screen is gone.
        Assert.True(Host.RunUntil(() => Rows() != null && !World.OnShow("UiLoading"), 30f), GameConsole.Screens() + string.Join("\n", Host.Exceptions));
        // Dismisses the popup that may open over the lobby, such as its first-visit tutorial.
        if (World.OnShow("UiGenericPopUp")) Do("tap UIGenericPopUp.Accept", "wait 0.2");
        return UnityEngine.Object.FindObjectOfType<UIChallenge>();
    }

    /// <summary>The lobby's rows, in the order shown; null while it loads.</summary>
    public static List<ChallengePlayerData> Rows()
    {
        UIChallenge lobby = UnityEngine.Object.FindObjectOfType<UIChallenge>();
        // Reads the private _playerList by reflection. It is null when there is no lobby object.
        return lobby == null ? null : (List<ChallengePlayerData>)Inspector.Get(lobby, "_playerList");
    }

    public static ChallengePlayerData Row(string name)
    {
        // Returns the first row with that name, or null. The lobby must be loaded, since a null
        // Rows() would throw here.
        return Rows().Find(r => r.name == name);
    }

    /// <summary>The race's game over, once it shows its texts.</summary>
    public static string GameOver()
    {
        // The "|" appears only once the game over shows texts after its title. The line is read
        // again after the wait.
        Assert.True(Host.RunUntil(() => (Screen("UiGameOverMultiplayer") ?? "").Contains("|"), 10f), GameConsole.Screens());
        return Screen("UiGameOverMultiplayer");
    }

    public static float Coins { get { return MyStore.Instance.FindCurrency(eCurrency.coin1).stock; } }

    /// <summary>From the lobby's row: the race, through the countdown.</summary>
    public static void StartRace(string row, string method)
    {
        ButtonChallengeObj button = null;
        // Matches the row by its private _name text. If several match, the last one wins.
        foreach (ButtonChallengeObj b in UnityEngine.Object.FindObjectsOfType<ButtonChallengeObj>())
            if (((UnityEngine.UI.Text)Inspector.Get(b, "_name")).text == row) button = b;
        Assert.NotNull(button);
        // The race's traffic seed comes from the engine's generator: one seed, one race.
        UnityEngine.Random.InitState(7);
        // A public method of the button, by name: "ChallengeOnClick" sends a challenge, and
        // "PlayOnClick" answers one.
        typeof(ButtonChallengeObj).GetMethod(method).Invoke(button, null);
        // Returns only once the game is in play, which is after the countdown.
        Assert.True(Host.RunUntil(() => Game.Instance != null && Game.Instance.getGameState() == eGameState.play, 30f), "countdown: " + GameConsole.Screens() + string.Join("\n", Host.Exceptions));
    }

    /// <summary>Rides on full throttle round the traffic ahead until the race ends.</summary>
    public static void RideToTheEnd(float seconds)
    {
        Input.SetAxis("Vertical", 1f);
        // The time becomes a frame count; with a frame length of 0.02 s, 120 s is 6000 frames. The
        // loop also stops as soon as the game leaves play.
        int frames = Mathf.RoundToInt(seconds / Host.FrameLength);
        for (int i = 0; i < frames && Game.Instance.getGameState() == eGameState.play; i++)
        {
            // Steering is set before each frame runs.
            World.Steer();
            Host.Frame();
        }
        // Input is released so held axes don't carry into menus or the next race.
        Input.SetAxis("Vertical", 0f);
        Input.SetAxis("Horizontal", 0f);
    }

    /// <summary>The server as the player of that Facebook id sees it (the current data folder must be set).</summary>
    public static ChallengeServer ServerAs(string facebookId)
    {
        ChallengeServer server = new ChallengeServer();
        // The id must authenticate, or the test fails here.
        Assert.True(server.Authenticate(facebookId));
        return server;
    }

    public static string CustomData(eBike p1Bike, float p1Time, eBike p2Bike = eBike.Vespa, float p2Time = 0f)
    {
        // Builds match_version 1 data. Callers keep the second player's defaults for a challenge
        // that player has not raced yet.
        return new ChallengeCustomDataSerializer().Serialize(new ChallengeCustomData { p1_bike = p1Bike, p1_time = p1Time, p2_bike = p2Bike, p2_time = p2Time, match_version = 1f });
    }
}

/// <summary>
/// xUnit makes a new instance for each test, so each test gets its own LocalWebServer, disposed
/// when the test ends.
/// </summary>
public class ChallengeTests : IDisposable
{
    /// <summary>
    /// "id:name" strings, in the form NewPlayer takes for friends.
    /// </summary>
    const string Ann = "1001:Ann", Bob = "1002:Bob";

    // The game's connectivity check answers, from this machine.
    readonly LocalWebServer _web = new LocalWebServer();

    public void Dispose()
    {
        _web.Dispose();
    }

    /// <summary>Ann and Bob, Facebook friends on one server, who have each opened the lobby once; Ann's app is open.</summary>
    static void AnnAndBobMet(out string annDevice, out string bobDevice)
    {
        // Bob opens his lobby first, so both are known to the server. Ann boots last and stays
        // open.
        ChallengePlayers.NewServer();
        annDevice = ChallengePlayers.NewPlayer("1001", "Ann", Bob);
        bobDevice = ChallengePlayers.NewPlayer("1002", "Bob", Ann);
        ChallengePlayers.Boot(bobDevice);
        ChallengePlayers.OpenLobby();
        ChallengePlayers.Boot(annDevice);
        ChallengePlayers.OpenLobby();
    }

    // ---- what the player does ---------------------------------------------------------------

    [Fact]
    public void Lobby_ListsTheFacebookFriends_WithTheirServerRecord_AndSignsThePlayerIn()
    {
        ChallengePlayers.NewServer();
        string annDevice = ChallengePlayers.NewPlayer("1001", "Ann", Bob);
        string bobDevice = ChallengePlayers.NewPlayer("1002", "Bob", Ann);

        ChallengePlayers.Boot(bobDevice);
        // Booting alone does not sign in; opening the lobby does.
        Assert.False(FacebookManagerRTTM.Instance.isPlayerLogged);
        ChallengePlayers.OpenLobby();
        Assert.True(FacebookManagerRTTM.Instance.isPlayerLogged);
        Assert.Equal("Bob", Configuration.Instance.GetPlayerName());

        ChallengePlayers.Boot(annDevice);
        ChallengePlayers.OpenLobby();
        // Ann's only row is Bob, a real friend, offered as one to challenge.
        ChallengePlayerData bob = Assert.Single(ChallengePlayers.Rows());
        Assert.Equal("1002", bob.fbid);
        Assert.Equal(eChallegeState.send, bob.state);
        Assert.False(bob.isRandomPlayer);
        Assert.Contains("Bob", ChallengePlayers.Screen("UiChallenge"));
        // The 240-pixel picture is shown whole.
        Assert.Equal(240, bob.avatar.width);
        Assert.Empty(Host.Exceptions);

        // The next start is signed in already, and the server holds this device's messaging token.
        ChallengePlayers.Boot(annDevice);
        Assert.True(FacebookManagerRTTM.Instance.isPlayerLogged);
        // The token this device stored must match what the server keeps under
        // firebase_messaging_token for Ann.
        string token = PlayerPrefs.GetString("FirebaseToken");
        Assert.StartsWith("token-", token);
        Assert.Equal(token, ChallengePlayers.ServerAs("1001").GetPlayerByFacebookId("1001").PlayerIdCollection.Ids["firebase_messaging_token"]);
    }

    [Fact]
    public void Send_AnnWinsARaceAgainstBob_HisLobbyHasItToPlay()
    {
        string annDevice, bobDevice;
        AnnAndBobMet(out annDevice, out bobDevice);
        List<string> logged = new List<string>();
        // Collects every log line from here on, including the messaging log checked after the
        // race.
        Action<LogType, string> log = (type, text) => logged.Add(text);
        Host.LogReceived += log;

        ChallengePlayers.StartRace("Bob", "ChallengeOnClick");
        Assert.Equal(eRaceMode.RaceFBChallenge, Configuration.Instance.getRaceMode());
        ChallengePlayers.RideToTheEnd(120f);
        // The race must end as a win. The message carries the game state and any exceptions.
        Assert.True(Game.Instance.getFinishRace() && Game.Instance.getWinRace(), "won: " + Game.Instance.getGameState() + " " + string.Join("\n", Host.Exceptions));
        float time = Game.Instance.getFinishRaceTime();
        // Two more seconds so the send and its notification complete.
        Host.Run(2f);
        Host.LogReceived -= log;
        Assert.Contains(logged, l => l.StartsWith("FirebaseMessaging: sent to token-") && l.Contains("NotificationType=NotificationChallenged"));
        // The sender's game over says the challenge is sent, with no win or loss.
        Assert.StartsWith("[UiGameOverMultiplayer] " + LanguageSettings.GetString("txtChallengeSended"), ChallengePlayers.GameOver());
        Assert.DoesNotContain(LanguageSettings.GetString("txtYouWon"), ChallengePlayers.GameOver());

        ChallengePlayers.Boot(bobDevice);
        // The badge in mode selection counts it.
        ChallengePlayers.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goNext", "wait 1");
        UiModeSelection_NotificationsCount badge = UnityEngine.Object.FindObjectOfType<UiModeSelection_NotificationsCount>();
        // The badge container must be shown with a count of one pending challenge.
        Assert.True(((GameObject)Inspector.Get(badge, "_challengesCountContainer")).activeSelf);
        Assert.Equal("1", ((UnityEngine.UI.Text)Inspector.Get(badge, "_challengesCount")).text);
        ChallengePlayers.Do("tap UiModeSelection.goChallenge", "wait 0.2", "tap UiModeSelection.goPlay");
        ChallengePlayers.WaitLobby();
        ChallengePlayerData ann = ChallengePlayers.Row("Ann");
        Assert.Equal(eChallegeState.play, ann.state);
        Assert.Equal(Configuration.Instance.Bike.GetBike(), ann.bike);
        // Ann's ride time is stored as p1_time in the challenge data Bob receives.
        Assert.Equal(time, new ChallengeCustomDataSerializer().Deserialize(ann.challenge.CustomData).p1_time);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Play_BobRacesAnnsGhost_TheResultGoesBackToAnnsHistory()
    {
        string annDevice, bobDevice;
        AnnAndBobMet(out annDevice, out bobDevice);
        ChallengePlayers.StartRace("Bob", "ChallengeOnClick");
        ChallengePlayers.RideToTheEnd(120f);
        float annTime = Game.Instance.getFinishRaceTime();
        // Lets Ann's send complete before her app closes.
        Host.Run(2f);

        ChallengePlayers.Boot(bobDevice);
        ChallengePlayers.OpenLobby();
        List<string> logged = new List<string>();
        Action<LogType, string> log = (type, text) => logged.Add(text);
        Host.LogReceived += log;
        ChallengePlayers.StartRace("Ann", "PlayOnClick");
        Assert.Equal(eGameMode.Race, Configuration.Instance.getGameMode());
        Assert.True(Main.Instance.GhostBikeManager.PlayChallenge);
        // Bob's race runs against Ann's ghost.
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<GhostBikeController>());
        // Bob brakes a second at the start, so his ride is not Ann's to the frame.
        Input.SetAxis("Vertical", -1f);
        Host.Run(1f);
        ChallengePlayers.RideToTheEnd(120f);
        Assert.True(Game.Instance.getFinishRace(), "finished: " + string.Join("\n", Host.Exceptions));
        float bobTime = Game.Instance.getFinishRaceTime();
        bool bobWon = Game.Instance.getWinRace();
        // Bob wins exactly when his time is lower. For example, 61.3 s against 60.0 s is a loss.
        Assert.Equal(bobTime < annTime, bobWon);
        Host.Run(2f);
        Assert.StartsWith("[UiGameOverMultiplayer] " + LanguageSettings.GetString(bobWon ? "txtYouWon" : "txtYouLose"), ChallengePlayers.GameOver());
        Host.LogReceived -= log;
        Assert.Contains(logged, l => l.StartsWith("FirebaseMessaging: sent to token-") && l.Contains("NotificationType=NotificationChallengeFinished"));

        // Ann's history holds both times; the badge counts what she can claim.
        ChallengePlayers.Boot(annDevice);
        UIChallenge lobby = ChallengePlayers.OpenLobby();
        // After the answer, Bob is again a friend Ann can challenge.
        Assert.Equal(eChallegeState.send, ChallengePlayers.Row("Bob").state);
        // Ann's wins and losses against Bob.
        Assert.Equal(bobWon ? 0 : 1, ChallengePlayers.Row("Bob").win);
        Assert.Equal(bobWon ? 1 : 0, ChallengePlayers.Row("Bob").loss);
        // The claim counter shows only when Ann won and has a reward to claim.
        Assert.Equal(!bobWon, ((GameObject)Inspector.Get(lobby, "_countContainer")).activeSelf);
        ChallengePlayers.Do("tap UIChallenge.GoHistorial", "wait 0.5");
        string history = ChallengePlayers.Screen("UiChallengeHistorial");
        // Both times appear in the history, formatted to two decimals.
        Assert.Contains(annTime.ToString("n2"), history);
        Assert.Contains(bobTime.ToString("n2"), history);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void History_ClaimsTheRewardOfAWonChallenge_Once()
    {
        string annDevice, bobDevice;
        AnnAndBobMet(out annDevice, out bobDevice);

        // Ann's run of 60 s, which Bob raced in 70 s.
        Challenge sent = ChallengePlayers.ServerAs("1001").StartChallenge("1002", ChallengePlayers.CustomData(eBike.Vespa, 60f), "run");
        // The same challenge gets Bob's 70 s added, and Bob finishes it, so Ann has won.
        sent.CustomData = ChallengePlayers.CustomData(eBike.Vespa, 60f, eBike.Vespa, 70f);
        Assert.True(ChallengePlayers.ServerAs("1002").FinishChallenge(sent, false));

        ChallengePlayers.Boot(annDevice);
        float coins = ChallengePlayers.Coins;
        UIChallenge lobby = ChallengePlayers.OpenLobby();
        // One reward to claim.
        Assert.Equal("1", ((UnityEngine.UI.Text)Inspector.Get(lobby, "_countText")).text);
        ChallengePlayers.Do("tap UIChallenge.GoHistorial", "wait 0.5");
        // The front history item is the challenge just finished.
        ButtonChallengeHistorial item = (ButtonChallengeHistorial)GameConsole.Front("ButtonChallengeHistorial");
        Assert.True(((GameObject)Inspector.Get(item, "_buttonClaim")).activeSelf);
        Assert.Contains("Bob", ChallengePlayers.Screen("UiChallengeHistorial"));

        ChallengePlayers.Do("tap ButtonChallengeHistorial.ClaimOnClick", "wait 0.5");
        // The reward is measured, not assumed, and must be positive.
        float reward = ChallengePlayers.Coins - coins;
        Assert.True(reward > 0);
        Assert.False(((GameObject)Inspector.Get(item, "_buttonClaim")).activeSelf);
        Assert.True(((GameObject)Inspector.Get(item, "_buttonShare")).activeSelf);
        // A second claim is refused by the server: it pays nothing, and the button comes back.
        ChallengePlayers.Do("tap ButtonChallengeHistorial.ClaimOnClick", "wait 0.5");
        // A second claim leaves the coins at the first total.
        Assert.Equal(coins + reward, ChallengePlayers.Coins);
        Assert.True(((GameObject)Inspector.Get(item, "_buttonClaim")).activeSelf);

        // On the next visit the result is there, with nothing more to claim.
        ChallengePlayers.Boot(annDevice);
        // The coins from the claim persist across a restart.
        Assert.Equal(coins + reward, ChallengePlayers.Coins);
        lobby = ChallengePlayers.OpenLobby();
        Assert.False(((GameObject)Inspector.Get(lobby, "_countContainer")).activeSelf);
        ChallengePlayers.Do("tap UIChallenge.GoHistorial", "wait 0.5");
        item = (ButtonChallengeHistorial)GameConsole.Front("ButtonChallengeHistorial");
        Assert.False(((GameObject)Inspector.Get(item, "_buttonClaim")).activeSelf);
        Assert.True(((GameObject)Inspector.Get(item, "_buttonShare")).activeSelf);
    }

    /// <summary>The link Ann's tap shares.</summary>
    static string SharedLink(string tap)
    {
        // Collects the lines logged while the tap runs and picks the share line for Ann.
        string shared = World.Logged(() => ChallengePlayers.Do(tap)).Find(l => l.StartsWith("Facebook: Ann (1001) would share link "));
        Assert.NotNull(shared);
        // Keeps the text after the prefix up to the first space, which is the link itself.
        return shared.Substring("Facebook: Ann (1001) would share link ".Length).Split(' ')[0];
    }

    [Fact]
    public void Invite_TheLinkAnnSharesMakesHerAFriendInTheLobbyOfWhoOpensIt()
    {
        ChallengePlayers.NewServer();
        // Ann has no Facebook friends, so Cid can reach her lobby only through the link.
        string annDevice = ChallengePlayers.NewPlayer("1001", "Ann");
        string cidDevice = ChallengePlayers.NewPlayer("1003", "Cid");
        ChallengePlayers.Boot(annDevice);
        ChallengePlayers.OpenLobby();
        CidOpensTheLink(annDevice, cidDevice, SharedLink("tap UIChallenge.GoInvite"));
    }

    [Fact]
    public void Invite_FromTheModeScreensPopup_MakesAFriendToo()
    {
        ChallengePlayers.NewServer();
        string annDevice = ChallengePlayers.NewPlayer("1001", "Ann");
        string cidDevice = ChallengePlayers.NewPlayer("1003", "Cid");
        ChallengePlayers.Boot(annDevice);
        ChallengePlayers.OpenLobby();
        // After three quick matches, the mode screen asks a player signed in to invite friends.
        ChallengePlayers.Boot(annDevice);
        // Three quick matches are what bring the invite popup up.
        for (int i = 0; i < 3; i++) Configuration.Instance.AddQuickMatchPlayed();
        ChallengePlayers.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goNext", "wait 1");
        Assert.Contains(LanguageSettings.GetString("txtInviteToChallengeTitle"), ChallengePlayers.Screen("UiGenericPopUp"));
        CidOpensTheLink(annDevice, cidDevice, SharedLink("tap UIGenericPopUp.Accept"));
    }

    /// <summary>Cid opens the app by Ann's link, before he has signed in to Facebook: she is his friend, and he hers.</summary>
    static void CidOpensTheLink(string annDevice, string cidDevice, string link)
    {
        // Switches to Cid with nothing running, so the link file is in place before his app
        // starts.
        ChallengePlayers.Use(cidDevice);
        // The link is handed to the app through firebase.json.
        File.WriteAllText(Path.Combine(cidDevice, "firebase.json"), "{\"link\": \"" + link + "\"}");
        ChallengePlayers.Boot(cidDevice);
        Assert.True(Configuration.Instance.OpenFromDynamicLink);
        ChallengePlayers.OpenLobby();
        ChallengePlayerData ann = ChallengePlayers.Row("Ann");
        Assert.NotNull(ann);
        // Ann comes in as a new friend made by the link, not as a random player.
        Assert.True(ann.newBxFriend);
        Assert.False(ann.isRandomPlayer);
        Assert.Equal(eChallegeState.send, ann.state);
        // The pending link ids are emptied once they are used.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("dynamiclink_ids"));
        Assert.Empty(Host.Exceptions);

        // Both are friends on the server: Cid is in Ann's lobby too.
        ChallengePlayers.Boot(annDevice);
        ChallengePlayers.OpenLobby();
        // The friendship holds both ways on the server, so Cid is in Ann's lobby as a friend too.
        Assert.Equal(eChallegeState.send, ChallengePlayers.Row("Cid").state);
        Assert.False(ChallengePlayers.Row("Cid").isRandomPlayer);
    }

    [Fact]
    public void LoginTile_LogsIn_PaysItsRewardOnce_AndOpensTheLobby()
    {
        ChallengePlayers.NewServer();
        string annDevice = ChallengePlayers.NewPlayer("1001", "Ann", Bob);
        ChallengePlayers.Boot(annDevice);
        float coins = ChallengePlayers.Coins;
        ChallengePlayers.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goNext", "wait 1");
        UiModeSelection modes = UnityEngine.Object.FindObjectOfType<UiModeSelection>();
        // The login reward tile is private; it is read to check whether it shows.
        GameObject loginTile = ((Component)Inspector.Get(modes, "_buttonLoginReward")).gameObject;
        Assert.True(loginTile.activeSelf);

        ChallengePlayers.Do("tap UiModeSelection.goLoginReward", "wait 1");
        Assert.True(FacebookManagerRTTM.Instance.isPlayerLogged);
        // Coins rise by exactly the login reward.
        Assert.Equal(coins + ScoresManager.Instance.GetLoginReward(), ChallengePlayers.Coins);
        Assert.False(loginTile.activeSelf);
        // Once signed in, the challenge tile replaces the login tile.
        Assert.True(((Component)Inspector.Get(modes, "_buttonChallenge")).gameObject.activeSelf);
        ChallengePlayers.Do("tap UiModeSelection.goPlay");
        Assert.NotNull(ChallengePlayers.WaitLobby());

        // The next start shows the challenge tile: the reward is paid once.
        ChallengePlayers.Boot(annDevice);
        ChallengePlayers.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goNext", "wait 1");
        Assert.False(((Component)Inspector.Get(UnityEngine.Object.FindObjectOfType<UiModeSelection>(), "_buttonLoginReward")).gameObject.activeSelf);
        // No second payment after a restart.
        Assert.Equal(coins + ScoresManager.Instance.GetLoginReward(), ChallengePlayers.Coins);
    }

    [Fact]
    public void ServerRefusing_TheLobbyShowsTheServerPopup_AndGoesBack()
    {
        string server = ChallengePlayers.NewServer();
        string annDevice = ChallengePlayers.NewPlayer("1001", "Ann", Bob);
        // Tells the local server to refuse requests.
        File.WriteAllText(Path.Combine(server, "server.json"), "{\"refuse\": true}");
        ChallengePlayers.Boot(annDevice);
        // All taps in one Do, ending with a two-second wait, so the refusal has time to arrive.
        ChallengePlayers.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goNext", "wait 1",
            "tap UiModeSelection.goChallenge", "wait 0.2", "tap UiModeSelection.goPlay", "wait 2");
        Assert.True(World.OnShow("UiChallenge"));
        // The lobby's first-visit tutorial is in front.
        ChallengePlayers.Do("tap UIGenericPopUp.Accept", "wait 0.2");
        // The expected popup line, title and text joined by " | ".
        string serverPopup = "[UiGenericPopUp] " + LanguageSettings.GetString("txtServerErrorTitle") + " | " + LanguageSettings.GetString("txtServerErrorDesc");
        Assert.Equal(serverPopup, ChallengePlayers.Screen("UiGenericPopUp"));
        // Left open past the check's timeout, it is the only answer: no timeout popup comes over it.
        ChallengePlayers.Do("wait " + (Main.Instance.ChallengesWebService.Timeout + 1f));
        Assert.Equal(serverPopup, ChallengePlayers.Screen("UiGenericPopUp"));
        // Accepting the popup leaves the lobby and returns to mode selection.
        ChallengePlayers.Do("tap UIGenericPopUp.Accept", "wait 2");
        Assert.False(World.OnShow("UiChallenge"));
        Assert.True(World.OnShow("UiModeSelectionV2"));
        Assert.Empty(Host.Exceptions);
    }

    // ---- rules ------------------------------------------------------------------------------

    [Fact]
    public void Rows_TakeTheirStateFromTheChallenges_AndSortPlaySendSent()
    {
        ChallengePlayers.NewServer();
        string annDevice = ChallengePlayers.NewPlayer("1001", "Ann", Bob, "1003:Cid", "1004:Dan");
        // Selects Ann's folder without starting the app, so ChallengeServer works on that device.
        ChallengePlayers.Use(annDevice);
        foreach (string id in new[] { "1002", "1003", "1004" })
        {
            // Authenticating each friend gives them a record on the server before challenges are
            // made.
            ChallengePlayers.ServerAs(id);
        }
        // Ann challenged Dan; Cid challenged Ann.
        ChallengePlayers.ServerAs("1001").StartChallenge("1004", ChallengePlayers.CustomData(eBike.Vespa, 60f), "run");
        ChallengePlayers.ServerAs("1003").StartChallenge("1001", ChallengePlayers.CustomData(eBike.YamahaR1, 55f), "run");

        ChallengePlayers.Boot(annDevice);
        ChallengePlayers.OpenLobby();
        List<ChallengePlayerData> rows = ChallengePlayers.Rows();
        // Rows come from challenges. Cid's challenge to Ann puts him first, Bob without a
        // challenge next, and Dan, already challenged by Ann, last.
        Assert.Equal(new[] { "Cid", "Bob", "Dan" }, rows.ConvertAll(r => r.name).ToArray());
        Assert.Equal(new[] { eChallegeState.play, eChallegeState.send, eChallegeState.sent }, rows.ConvertAll(r => r.state).ToArray());
        // The row's bike comes from the challenger's custom data.
        Assert.Equal(eBike.YamahaR1, rows[0].bike);
        Assert.NotNull(rows[0].challenge);
    }

    [Fact]
    public void Sort_GivesOneOrderWhateverTheOrderRowsCameIn()
    {
        // A bare device is enough, since DataSort is called directly on a new controller.
        World.NewDevice();
        GameObject go = new GameObject("lobby");
        UIChallengesController controller = go.AddComponent<UIChallengesController>();
        // Six states, with duplicates of play and finished, to check a stable order.
        eChallegeState[] states = { eChallegeState.finished, eChallegeState.sent, eChallegeState.play, eChallegeState.send, eChallegeState.finished, eChallegeState.play };
        string expected = null;
        for (int shift = 0; shift < states.Length; shift++)
        {
            List<ChallengePlayerData> rows = new List<ChallengePlayerData>();
            for (int i = 0; i < states.Length; i++)
            {
                // Each shift rotates the input. At shift 2 the list starts with states[2], play,
                // and then wraps round to states[0] and states[1].
                int k = (i + shift) % states.Length;
                // The name keeps the original index. Index 1 (sent) is marked random, and index 3
                // (send) a new friend.
                rows.Add(new ChallengePlayerData { name = k.ToString(), state = states[k], isRandomPlayer = k == 1, newBxFriend = k == 3 });
            }
            Inspector.Set(controller, "_ChallengesDataList", rows);
            // Calls the private DataSort. The order is read back from rows, so DataSort must
            // reorder that same list.
            typeof(UIChallengesController).GetMethod("DataSort", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(controller, null);
            // Labels such as "sent/random" or "send/new".
            string order = string.Join(",", rows.ConvertAll(r => r.state + (r.isRandomPlayer ? "/random" : "") + (r.newBxFriend ? "/new" : "")));
            // The first rotation's order becomes the expectation, and each later rotation must
            // give the same order.
            if (expected == null) expected = order;
            Assert.Equal(expected, order);
        }
        // The new friend's send row comes first, the random player's sent row last, with play
        // ahead of finished.
        Assert.Equal("send/new,play,play,finished,finished,sent/random", expected);
    }
}
