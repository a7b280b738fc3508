using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// Races against the AI and against ghosts, started from mode selection; the player's run recorded
/// by the game and its three text formats; and the rules they rest on (which ghost a category and
/// its times pick, the times history, the AI rival's rubber band).
/// </summary>
public class GhostRaceTests
{
    // ---- the player ---------------------------------------------------------------------------

    /// <summary>A player past the tutorials who owns the first rider and this bike, riding it.</summary>
    static void NewPlayer(eBike bike)
    {
        World.NewDevice();
        PlayerPrefs.SetInt(Common.keyTutorialState, (int)MenuTutorial.eTutorialState.finished);
        PlayerPrefs.SetInt("TutorialShow", 1);
        PlayerPrefs.SetString("Store.Product.M0", "Stock=1");
        PlayerPrefs.SetString("Store.Product.M" + (int)bike, "Stock=1");
        PlayerPrefs.SetString("Store.Product.D0", "Stock=1");
        PlayerPrefs.Save();
        UnityEngine.Random.InitState(2024);
        World.Boot();
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 25f), "main menu");
        Configuration.Instance.Bike.SetCar(bike);
    }

    /// <summary>The mode screen (V2 while challenge mode is on), as the garage's next button opens it.</summary>
    static UiModeSelection ModeSelection()
    {
        GuiManager.Instance.ChangeGui(Main.Instance.GhostBikeManager.GetChallengeModeActive() ? "UiModeSelectionV2" : "UiModeSelection");
        Host.Run(0.5f);
        return UnityEngine.Object.FindObjectOfType<UiModeSelection>();
    }


    static string Screen(string gui)
    {
        foreach (string line in GameConsole.Screens().Split('\n'))
            if (line.StartsWith("[" + gui + "]")) return line.Trim();
        return string.Empty;
    }

    static void WaitForPlay()
    {
        Assert.True(Host.RunUntil(() => Game.Instance != null && Game.Instance.getGameState() == eGameState.play, 30f),
            "countdown: " + GameConsole.Screens() + string.Join("\n", Host.Exceptions));
    }

    static CarController Player { get { return Game.Instance.getPlayerBikeController(); } }

    static CarController Rival { get { return Game.Instance.getOpponentBikeController(); } }

    static bool RivalFinished { get { return (bool)Inspector.Get(Game.Instance, "_finishRaceOpponent"); } }

    static float RivalTime { get { return (float)Inspector.Get(Game.Instance, "_finishRaceTimeOpponent"); } }

    /// <summary>Full throttle round the traffic ahead while the race runs, for at most that long.</summary>
    static void Ride(float seconds, Func<bool> until = null)
    {
        Input.SetAxis("Vertical", 1f);
        int frames = Mathf.RoundToInt(seconds / Host.FrameLength);
        for (int i = 0; i < frames && Game.Instance.getGameState() == eGameState.play && (until == null || !until()); i++)
        {
            World.Steer();
            Host.Frame();
        }
        Input.SetAxis("Vertical", 0f);
        Input.SetAxis("Horizontal", 0f);
    }

    /// <summary>The shipped runs of a category, as the game reads them.</summary>
    static List<GhostBike> Shipped(eBikeCategory category)
    {
        List<GhostBike> runs = new List<GhostBike>();
        for (int i = 0; ; i++)
        {
            TextAsset file = Resources.Load<TextAsset>("GhostFiles/ghostData" + i);
            if (file == null) break;
            GhostBike ghost = Main.Instance.GhostBikeManager.GhostBikeParser.Deserialize(file.text);
            if (ghost.Category == category) runs.Add(ghost);
        }
        return runs;
    }

    // ---- what the player does -----------------------------------------------------------------

    /// <summary>Mode selection, race vs AI, the level on the difficulty screen (its reward shown), play, and the race ridden to the finish.</summary>
    static void RaceTheAI(eBike bike, string level, eIALevel expected, Func<ScoresManager, int> baseScore)
    {
        NewPlayer(bike);
        UiModeSelection modes = ModeSelection();
        modes.goOneOnOne();
        modes.goPlay();
        Assert.True(Host.RunUntil(() => World.OnShow("UiDifficultySelection"), 5f), "difficulty screen");
        Host.Run(0.3f);
        UiDifficultySelection difficulty = UnityEngine.Object.FindObjectOfType<UiDifficultySelection>();
        float reward = baseScore(ScoresManager.Instance) * ScoresManager.Instance.CoeficienteScoreCoins;
        Assert.True(reward > 0f);
        Assert.Equal(reward.ToString("n0"), ((Text)Inspector.Get(difficulty, "Reward" + level)).text);
        typeof(UiDifficultySelection).GetMethod("go" + level).Invoke(difficulty, null);
        difficulty.goPlay();
        WaitForPlay();

        Assert.Equal(eRaceMode.RaceIA, Game.Instance.getRaceMode());
        Assert.Equal(expected, Configuration.Instance.getIALevel());
        Assert.Equal(expected, Game.Instance._IARaceLevel);
        // The AI rival, of the level's category: not a ghost.
        Assert.NotNull(Rival.GetComponent<CarRaceIA>());
        Assert.Null(Rival.GetComponent<GhostBikeController>());
        Assert.Equal((eBikeCategory)(int)expected, Rival.BikeCategory);

        Ride(200f);
        Assert.True(Game.Instance.getFinishRace(), "finished: " + string.Join("\n", Host.Exceptions));
        Assert.True(Host.RunUntil(() => World.OnShow("UiGameOver"), 5f), "game over");
        Host.Run(0.1f);
    }

    [Fact]
    public void AiRace_AtTheChosenLevel_IsWonOrLostByTheFinish_WithTheLevelsReward()
    {
        // A scooter against the Extreme rival: the rival's finish is seen first, and the race is lost.
        RaceTheAI(eBike.Vespa, "Extreme", eIALevel.Extreme, s => s.BaseScoreWinRaceExtreme);
        Assert.True(RivalFinished);
        Assert.True(RivalTime < Game.Instance.getFinishRaceTime());
        Assert.False(Game.Instance.getWinRace());
        Assert.Equal(0, ScoresManager.Instance.Coins.WinRace);
        Assert.StartsWith("[UiGameOver] " + Language.LanguageSettings.GetString("txtYouLose") + " |", Screen("UiGameOver"));
        Assert.Empty(Host.Exceptions);

        // The fastest bike against the Easy rival: won, and the Easy reward is paid.
        RaceTheAI(eBike.LotusC01, "Easy", eIALevel.Easy, s => s.BaseScoreWinRaceBasic);
        Assert.True(!RivalFinished || Game.Instance.getFinishRaceTime() < RivalTime);
        Assert.True(Game.Instance.getWinRace());
        Assert.Equal(Mathf.FloorToInt(Mathf.FloorToInt(ScoresManager.Instance.BaseScoreWinRaceBasic) * ScoresManager.Instance.CoeficienteScoreCoins), ScoresManager.Instance.Coins.WinRace);
        Assert.True(ScoresManager.Instance.Coins.WinRace > 0);
        Assert.StartsWith("[UiGameOver] " + Language.LanguageSettings.GetString("txtYouWon") + " |", Screen("UiGameOver"));
        Assert.Equal(ScoresManager.Instance.Coins.Total, (int)MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void QuickMatch_PicksAShippedGhostOfTheCategory_ShowsTheOpponent_ReplaysIt_AndKeepsTheTime()
    {
        NewPlayer(eBike.Vespa);
        // Four races on initial bikes at 80..83 s: the quick match looks for a run of about that time.
        for (int n = 0; n < 4; n++) Main.Instance.GhostBikeManager.TestUpdateTimes(83f - n, eBikeCategory.initial);
        UiModeSelection modes = ModeSelection();
        modes.goRaceVsGhost();
        // With the connectivity check unanswered, the game says there is no connection.
        modes.goPlay();
        Host.Run(0.5f);
        Assert.Contains(Language.LanguageSettings.GetString("txtNoInternetTitle"), Screen("UiGenericPopUp"));
        Assert.False(World.OnShow("UiSearchingPlayers"));
        UnityEngine.Object.FindObjectOfType<UIGenericPopUp>().Accept();
        Host.Run(0.5f);

        using LocalWebServer web = new LocalWebServer();
        modes.goPlay();
        Assert.True(Host.RunUntil(() => World.OnShow("UiSearchingPlayers"), 5f), "searching players");
        Host.Frame();
        Assert.Contains(Language.LanguageSettings.GetString("txtSearching"), Screen("UiSearchingPlayers"));
        Assert.True(Host.RunUntil(() => Screen("UiSearchingPlayers").Contains(Language.LanguageSettings.GetString("txtOpponentFound").ToUpper()), 10f), "opponent found");
        string searching = Screen("UiSearchingPlayers");
        WaitForPlay();

        Assert.Equal(eRaceMode.RaceGhostLocal, Game.Instance.getRaceMode());
        GhostBikeController replay = Rival.GetComponent<GhostBikeController>();
        Assert.NotNull(replay);
        Assert.Null(Rival.GetComponent<CarRaceIA>());
        GhostBike ghost = replay.GetGhostBike();
        Assert.Contains(ghost.PlayerName, searching);
        Assert.False(string.IsNullOrEmpty(ghost.PlayerName));
        // The shipped run of the player's category near those times (79.12 s, by night), raced in
        // its traffic and its light.
        Assert.Equal(eBikeCategory.initial, ghost.Category);
        GhostBike shipped = Shipped(eBikeCategory.initial).Find(g => g.Time == ghost.Time);
        Assert.NotNull(shipped);
        Assert.Equal(79.12f, shipped.Time, 2);
        Assert.Equal(shipped.TrafficSeed, ghost.TrafficSeed);
        Assert.Equal(shipped.States.Count, ghost.States.Count);
        Assert.Equal(ghost.TrafficSeed, UnityEngine.Object.FindObjectOfType<IACarSpawner>().TrafficSeed);
        Assert.True(ghost.Night);
        Assert.True(WeatherController.Instance.GetNight());
        Assert.Equal(ghost.Bike, Rival.getCarType());

        // The ghost rides where its run was at the race's time.
        Ride(10f);
        float t = Game.Instance.Timer;
        int i = ghost.States.FindLastIndex(s => s.time <= t);
        sGhostState a = ghost.States[i], b = ghost.States[i + 1];
        float z = Mathf.Lerp(a.position.z, b.position.z, (t - a.time) / (b.time - a.time));
        Assert.True(z > 50f);
        Assert.Equal(z, Rival.transform.position.z, 0);

        Ride(200f);
        Assert.True(Game.Instance.getFinishRace(), "finished: " + string.Join("\n", Host.Exceptions));
        float time = Game.Instance.getFinishRaceTime();
        // A scooter is slower than that run: the ghost's finish is seen, and the race is lost.
        Assert.True(RivalFinished);
        Assert.InRange(RivalTime, shipped.Time - 0.5f, shipped.Time + 0.5f);
        Assert.True(time > RivalTime);
        Assert.False(Game.Instance.getWinRace());
        Assert.True(Host.RunUntil(() => World.OnShow("UiGameOverMultiplayer"), 5f), "game over");
        Host.Run(0.1f);
        Assert.StartsWith("[UiGameOverMultiplayer] " + Language.LanguageSettings.GetString("txtYouLose") + " |", Screen("UiGameOverMultiplayer"));
        // The time heads the history; the best stays.
        Assert.Equal(time, PlayerPrefs.GetFloat("player_time_0_0"));
        Assert.Equal(80f, PlayerPrefs.GetFloat("player_time_0_1"));
        Assert.Equal(80f, PlayerPrefs.GetFloat("player_best_time_0"));
        Assert.Equal(5, PlayerPrefs.GetInt("player_times_saved_0"));
        Assert.Equal(1, Configuration.Instance.getQuickMatchPlayed());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RecordedRun_SavedByTheGame_ReadsBackEqualInAllThreeFormats()
    {
        NewPlayer(eBike.YamahaR1);
        // The debug screen's record switch, then its single race.
        Configuration.Instance.setNightMode(true);
        GuiManager.Instance.AddGui("UiTest");
        Host.Frame();
        UiTest debug = UnityEngine.Object.FindObjectOfType<UiTest>();
        debug.RecordGhostBike();
        Assert.True(Main.Instance.GhostBikeManager.RecordGhostBike);
        debug.PlayGhostBike();
        WaitForPlay();
        Assert.Equal(eRaceMode.RaceSingleRace, Game.Instance.getRaceMode());
        GhostBikeRecorder recorder = Player.GetComponent<GhostBikeRecorder>();
        Assert.NotNull(recorder);
        // The rival is there, hidden: it never finishes, so the finish is a win.
        Assert.False(Rival.gameObject.activeSelf);

        Ride(200f);
        Assert.True(Game.Instance.getFinishRace() && Game.Instance.getWinRace(), "won: " + string.Join("\n", Host.Exceptions));
        string file = Path.Combine(Application.persistentDataPath, "ghostData0.txt");
        Assert.True(Host.RunUntil(() => File.Exists(file), 3f), "saved");
        Assert.Equal(1, PlayerPrefs.GetInt("ghost_file_number"));
        GhostBike recorded = (GhostBike)Inspector.Get(recorder, "_ghost");

        // The file is the JSON format (match version 1): it reads back as the run, to its hundredths.
        GhostBikeSerializerAbstract json = Main.Instance.GhostBikeManager.GhostBikeParser;
        Assert.IsType<GhostBikeSerializer_JSon>(json);
        Assert.Equal(1f, json.GetMatchVersion());
        GhostBike saved = json.Deserialize(File.ReadAllText(file));
        AssertSameRun(recorded, saved, 0f, 0.0101f);
        Assert.Equal(Game.Instance.getFinishRaceTime(), saved.Time);
        Assert.Equal(eBike.YamahaR1, saved.Bike);
        Assert.Equal(eBikeCategory.silver, saved.Category);
        Assert.True(saved.Night);
        Assert.Equal(WeatherController.Instance.GetWeather(), saved.Weather);
        Assert.True(saved.States.Count > 100);
        Assert.True(saved.States[saved.States.Count - 1].position.z > 3055f);

        // And each of the three formats writes it and reads it back the same.
        GameObject holder = new GameObject("Serializers");
        foreach (GhostBikeSerializerAbstract format in new GhostBikeSerializerAbstract[] {
            holder.AddComponent<GhostBikeSerializer_JSon>(), holder.AddComponent<GhostBikeSerializer_LSon>(), holder.AddComponent<GhostBikeSerializer_SimpleFormat>() })
        {
            string text = format.Serialize(saved);
            float timePrecision = format is GhostBikeSerializer_JSon ? 0f : 0.005f;
            AssertSameRun(saved, format.Deserialize(text), timePrecision, 0.0101f);
            // A phone set to decimal commas reads the same file, and writes one that this one reads.
            World.InCulture("de-DE", () =>
            {
                AssertSameRun(saved, format.Deserialize(text), timePrecision, 0.0101f);
                text = format.Serialize(saved);
            });
            AssertSameRun(saved, format.Deserialize(text), timePrecision, 0.0101f);
        }
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Equal to the precision of the format: the header time and colour to timePrecision, the states to statePrecision.</summary>
    static void AssertSameRun(GhostBike expected, GhostBike actual, float timePrecision, float statePrecision)
    {
        Assert.InRange(actual.Time, expected.Time - timePrecision, expected.Time + timePrecision);
        Assert.Equal(expected.Bike, actual.Bike);
        Assert.Equal(expected.Category, actual.Category);
        Assert.Equal(expected.Driver, actual.Driver);
        // A name or country not set is written empty.
        Assert.Equal(expected.PlayerName ?? string.Empty, actual.PlayerName);
        Assert.Equal(expected.Country ?? string.Empty, actual.Country);
        Assert.Equal(expected.TrafficSeed, actual.TrafficSeed);
        Assert.Equal(expected.Weather, actual.Weather);
        Assert.Equal(expected.Night, actual.Night);
        Assert.InRange(actual.Color.r, expected.Color.r - 0.005f, expected.Color.r + 0.005f);
        Assert.InRange(actual.Color.g, expected.Color.g - 0.005f, expected.Color.g + 0.005f);
        Assert.InRange(actual.Color.b, expected.Color.b - 0.005f, expected.Color.b + 0.005f);
        Assert.Equal(expected.States.Count, actual.States.Count);
        for (int i = 0; i < expected.States.Count; i++)
        {
            sGhostState e = expected.States[i], a = actual.States[i];
            // The formats keep the road plane: x and z, the lean (rotation z) and the time.
            foreach (float[] pair in new[] {
                new[] { e.position.x, a.position.x }, new[] { e.position.z, a.position.z }, new[] { e.rotation.z, a.rotation.z },
                new[] { e.velocity.x, a.velocity.x }, new[] { e.velocity.z, a.velocity.z }, new[] { e.time, a.time } })
                Assert.InRange(pair[1], pair[0] - statePrecision, pair[0] + statePrecision);
        }
    }

    // ---- rules --------------------------------------------------------------------------------

    [Fact]
    public void GhostFiles_ACategoryPicksAmongItsOwnRuns_ByThePlayersTimes_WideningUntilOneFits()
    {
        NewPlayer(eBike.Vespa);
        GhostBikeFilesList files = UnityEngine.Object.FindObjectOfType<GhostBikeFilesList>();
        GhostBikeManager manager = Main.Instance.GhostBikeManager;

        // Every listed run is a shipped file with the listed time and category; each category has some.
        Assert.Equal(8, files.GetFileCount());
        foreach (eBikeCategory category in Enum.GetValues(typeof(eBikeCategory)))
        {
            List<GhostBike> runs = Shipped(category);
            Assert.Equal(2, runs.Count);
            float worst = Mathf.Max(runs[0].Time, runs[1].Time);
            Assert.Equal(worst, files.GetWorstTime(category), 1);
        }
        for (int id = 0; id < files.GetFileCount(); id++)
            Assert.NotNull(files.GetFile(id));

        // Within the first five of the category.
        for (int n = 0; n < 20; n++)
            foreach (eBikeCategory category in Enum.GetValues(typeof(eBikeCategory)))
                Assert.Equal(category, manager.GhostBikeParser.Deserialize(files.GetFile(category, 5).text).Category);

        // By times: best - range < time < average + range (the initial runs take 79.12 s and 111.99 s).
        Assert.Equal(79.12f, Pick(files, 80f, 78f, 4f).Time, 2);
        Assert.Equal(111.99f, Pick(files, 112f, 110f, 4f).Time, 2);
        // Nothing within (87, 91): the window widens by 2 until 79.12 fits (range 9), before 111.99 would.
        Assert.Equal(79.12f, Pick(files, 90f, 88f, 1f).Time, 2);

        // The manager: three saved times or fewer pick any; from four on, a player at about 80 s
        // gets the 79 s run and one at about 112 s the 112 s run (margin 10 for initial).
        for (int n = 0; n < 4; n++) manager.TestUpdateTimes(80f + n, eBikeCategory.initial);
        GhostBike ghost = manager.GetGhostBikeLocal(eBikeCategory.initial, true);
        Assert.Equal(79.12f, ghost.Time, 2);
        Assert.False(string.IsNullOrEmpty(ghost.Country));
        Assert.False(string.IsNullOrEmpty(ghost.PlayerName));
        // Kept until asked to change.
        Assert.Same(ghost, manager.GetGhostBikeLocal(eBikeCategory.gold, false));
        for (int n = 0; n < 10; n++) manager.TestUpdateTimes(112f + n * 0.1f, eBikeCategory.initial);
        Assert.Equal(111.99f, manager.GetGhostBikeLocal(eBikeCategory.initial, true).Time, 2);
        Assert.Empty(Host.Exceptions);
    }

    static GhostBike Pick(GhostBikeFilesList files, float average, float best, float range)
    {
        return Main.Instance.GhostBikeManager.GhostBikeParser.Deserialize(files.GetFile(eBikeCategory.initial, average, best, range).text);
    }

    [Fact]
    public void Times_KeepTheLastTenNewestFirst_AndTheBest()
    {
        NewPlayer(eBike.Vespa);
        GhostBikeManager manager = Main.Instance.GhostBikeManager;
        float[] times = { 70f, 65f, 68f, 90f, 64f, 66f, 67f, 71f, 72f, 73f, 74f, 75f };
        foreach (float time in times) manager.TestUpdateTimes(time, eBikeCategory.silver);

        for (int slot = 0; slot < 10; slot++)
            Assert.Equal(times[times.Length - 1 - slot], PlayerPrefs.GetFloat("player_time_2_" + slot));
        Assert.Equal(0f, PlayerPrefs.GetFloat("player_time_2_10"));
        Assert.Equal(64f, PlayerPrefs.GetFloat("player_best_time_2"));
        Assert.Equal(12, PlayerPrefs.GetInt("player_times_saved_2"));
        // Other categories are apart.
        Assert.Equal(0f, PlayerPrefs.GetFloat("player_best_time_3"));

        // The first time is the best whatever it is.
        manager.TestUpdateTimes(99f, eBikeCategory.gold);
        Assert.Equal(99f, PlayerPrefs.GetFloat("player_best_time_3"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RubberBand_TheRivalAheadSlowsAndBehindSpeedsUp_ByHalfTheGap_AtMost70()
    {
        NewPlayer(eBike.Vespa);
        Configuration.Instance.setGameMode(eGameMode.Race);
        Configuration.Instance.setRaceMode(eRaceMode.RaceIA);
        Configuration.Instance.setIALevel(eIALevel.Normal);
        GuiManager.Instance.LoadScene(eScenes.SceneInGame);
        WaitForPlay();
        CarRaceIA rival = Rival.GetComponent<CarRaceIA>();
        float top = Rival.MaxKPH;

        // The player moves on within the frame the gap is read in: a few tenths of a metre.
        Assert.InRange(Hold(rival, 80f), top - 41f, top - 39f);
        Assert.Equal(top - 70f, Hold(rival, 300f));
        Assert.InRange(Hold(rival, -60f), top + 29f, top + 31f);
        Assert.Equal(top + 70f, Hold(rival, -400f));
        // Within 15 m the last limit stays.
        Assert.Equal(top + 70f, Hold(rival, 10f));
        Assert.InRange(Rival.Engine.GetMaxKPH(), top + 69.5f, top + 70.5f);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Keeps the rival this far ahead of the player (negative: behind) past a rubber-band update; answers its speed limit.</summary>
    static float Hold(CarRaceIA rival, float gap)
    {
        for (int i = 0; i < 60; i++)
        {
            Vector3 p = rival.transform.position;
            rival.transform.position = new Vector3(p.x, p.y, Player.transform.position.z + gap);
            Host.Frame();
        }
        return (float)Inspector.Get(rival, "_velocity");
    }
}
