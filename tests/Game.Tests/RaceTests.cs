using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// The endless games (one-way and two-way) started from mode selection: ridden, crashed, revived,
/// paused and ended; and the rules they rest on.
/// </summary>
public class RaceTests
{
    // ---- the player -----------------------------------------------------------------------------

    /// <summary>
    /// A player past the first-run tutorial and the controls tutorial who owns the first bike and
    /// rider (MyStore keeps them as "Store.Product.M0" / "D0"), with these coins and lives.
    /// </summary>
    static void NewPlayer(int coins = 0, int lives = 0)
    {
        World.NewDevice();
        PlayerPrefs.SetInt(Common.keyTutorialState, (int)MenuTutorial.eTutorialState.finished);
        PlayerPrefs.SetInt("TutorialShow", 1);
        PlayerPrefs.SetString("Store.Product.M0", "Stock=1");
        PlayerPrefs.SetString("Store.Product.D0", "Stock=1");
        PlayerPrefs.SetString("Store.Currency.coin1", "Stock=" + coins);
        PlayerPrefs.SetInt("Lives", lives);
        PlayerPrefs.Save();
        // The traffic comes from the engine's generator: one seed, one ride.
        UnityEngine.Random.InitState(2024);
    }

    /// <summary>
    /// Boots to the main menu, picks the mode on the mode screen (and a weather on its weather screen,
    /// a tap such as "goStorm") and plays: through the countdown.
    /// </summary>
    static void StartGame(bool twoWay, string weather = null)
    {
        World.Boot();
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 25f), "main menu");
        GuiManager.Instance.ChangeGui("UiModeSelection");
        Host.Run(0.5f);
        UiModeSelection modes = UnityEngine.Object.FindObjectOfType<UiModeSelection>();
        if (twoWay) modes.goTwoWay(); else modes.goOneWay();
        if (weather != null)
        {
            modes.goWeatherSelection();
            Assert.True(Host.RunUntil(() => World.OnShow("UiWeatherSelection"), 5f), "weather screen: " + GameConsole.Screens());
            new GameConsole(System.IO.TextReader.Null, System.IO.TextWriter.Null).Tap("UiWeatherSelection." + weather, null);
            Assert.True(Host.RunUntil(() => (World.OnShow("UiModeSelection") || World.OnShow("UiModeSelectionV2")) && !World.OnShow("UiWeatherSelection"), 2f), "back on the mode screen");
            modes = UnityEngine.Object.FindObjectOfType<UiModeSelection>();
        }
        modes.goPlay();
        Assert.True(Host.RunUntil(() => Game.Instance != null && Game.Instance.getGameState() == eGameState.play, 20f), "countdown");
        Assert.Equal(twoWay ? eGameMode.TwoWay : eGameMode.OneWay, Game.Instance.getGameMode());
    }


    static CarController Bike { get { return Game.Instance.getPlayerBikeController(); } }

    static eGameState State { get { return Game.Instance.getGameState(); } }

    static int Coins()
    {
        return (int)MyStore.Instance.FindCurrency(eCurrency.coin1).stock;
    }

    /// <summary>
    /// Rides on full throttle, as a player would, until the condition holds or the time runs out:
    /// steering round the traffic ahead (dodge), or at the nearest car ahead (crash).
    /// </summary>
    static bool Ride(Func<bool> until, float seconds, bool crash = false)
    {
        Input.SetAxis("Vertical", 1f);
        int frames = Mathf.RoundToInt(seconds / Host.FrameLength);
        for (int i = 0; i < frames; i++)
        {
            if (until()) break;
            if (State == eGameState.play) World.Steer(crash);
            Host.Frame();
        }
        Input.SetAxis("Horizontal", 0f);
        return until();
    }
    // ---- what the player does -----------------------------------------------------------------

    [Fact]
    public void OneWay_RideCrashDeclineTheRevive_GameOverShowsTheScore_AndTheCoinsArePaid()
    {
        NewPlayer(coins: 100);
        StartGame(false);

        Assert.True(Ride(() => Bike.Speedometer.KPH > 90f, 10f), "throttle");
        // The first checkpoint, 555 m out, before the 30 s run out: it adds 30 s more.
        Assert.True(Ride(() => ScoresManager.Instance.Checkpoints == 1, 30f), "first checkpoint");
        Assert.True(Game.Instance.Timer > 30f);
        Assert.True(Ride(() => Bike.Collided, 60f, crash: true), "crash into traffic");
        Assert.Equal(eGameState.showrevive, State);
        Assert.True(Host.RunUntil(() => World.OnShow("UiRevive"), 3f), "revive offer");
        Assert.Contains(Language.LanguageSettings.GetString("lbl_wrecked"), GameConsole.Screens());

        UnityEngine.Object.FindObjectOfType<UiRevive>().Close();
        Assert.Equal(eGameState.end, State);
        Assert.True(Host.RunUntil(() => World.OnShow("UiGameOver"), 5f), "game over");
        Host.Run(0.1f);

        int earned = ScoresManager.Instance.Coins.Total;
        Assert.True(ScoresManager.Instance.Distance > 100f);
        Assert.True(ScoresManager.Instance.Score.Total > 0f);
        Assert.Equal(100 + earned, Coins());
        string screen = GameConsole.Screens();
        Assert.Contains(Mathf.FloorToInt(ScoresManager.Instance.Score.Total).ToString("n0"), screen);
        Assert.Contains(Language.LanguageSettings.GetString("txtGameOver"), screen);

        // Restarting from the game over counts a game and pays nothing more.
        int played = Configuration.Instance.GetGamesPlayed();
        UnityEngine.Object.FindObjectOfType<UiGameOver>().goRestart();
        Assert.Equal(played + 1, Configuration.Instance.GetGamesPlayed());
        Assert.Equal(eGameState.countdown, State);
        Assert.True(Host.RunUntil(() => State == eGameState.play, 3f));
        Host.Run(1f);
        Assert.Equal(100 + earned, Coins());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void TwoWay_EscapePauses_ResumeCountsDownAndRidesOn_SurrenderEndsTheGame()
    {
        NewPlayer();
        StartGame(true);
        Ride(() => false, 3f);
        Assert.Equal(eGameState.play, State);

        Input.PressKey(KeyCode.Escape);
        Host.Frame();
        Host.Frame();
        Assert.Equal(eGameState.pause, State);
        Assert.True(World.OnShow("UiGameOptions"));
        Assert.False(World.OnShow("UiHudQuest"));
        float z = Bike.transform.position.z;
        float timer = Game.Instance.Timer;
        Host.Run(2f);
        Assert.Equal(z, Bike.transform.position.z, 1);
        Assert.Equal(timer, Game.Instance.Timer, 1);

        UnityEngine.Object.FindObjectOfType<UiGameOptions>().goBack();
        Assert.Equal(eGameState.countdown, State);
        Assert.True(World.OnShow("UiHudQuest") && World.OnShow("UiJoystick") && World.OnShow("UiCountDown"));
        Assert.True(Host.RunUntil(() => State == eGameState.play, 3f), "countdown after the pause");
        Assert.True(Ride(() => Bike.transform.position.z > z + 20f, 3f), "rides on");

        UnityEngine.Object.FindObjectOfType<UiHudQuest>().pressPause();
        Assert.Equal(eGameState.pause, State);
        UnityEngine.Object.FindObjectOfType<UiGameOptions>().goSurrender();
        Assert.True(Bike.Finish);
        // A surrendered bike brakes to a stop: the clock (or a car) ends the game, then the revive offer is declined.
        Assert.True(Host.RunUntil(() => World.OnShow("UiRevive"), 60f), "end of the clock");
        Assert.Equal(0f, Bike.Speedometer.KPH, 0);
        UnityEngine.Object.FindObjectOfType<UiRevive>().Close();
        Assert.True(Host.RunUntil(() => World.OnShow("UiGameOver"), 5f), "game over");
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Revive_WithALife_RespawnsWhereTheBikeCrashed_WithAFullClock()
    {
        NewPlayer(lives: 1);
        StartGame(false);
        Assert.True(Ride(() => Bike.Collided, 60f, crash: true), "crash into traffic");
        float crashZ = Bike.transform.position.z;
        Assert.True(Host.RunUntil(() => World.OnShow("UiRevive"), 3f), "revive offer");
        Assert.True(GameObject.Find("ReviveLives").activeSelf);

        UnityEngine.Object.FindObjectOfType<UiRevive>().GoReviveLives();
        Assert.Equal(0, Configuration.Instance.Bike.GetLives());
        Assert.Equal(eGameState.countdown, State);
        Assert.False(Bike.Collided);
        Assert.Equal(crashZ, Bike.transform.position.z, 1);
        Assert.Equal(30f, Game.Instance.Timer, 1);
        Assert.True(Host.RunUntil(() => State == eGameState.play, 3f), "countdown after the revive");
        Assert.True(Ride(() => Bike.transform.position.z > crashZ + 20f, 5f), "rides on");
        Assert.False(World.OnShow("UiRevive"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Weather_ChosenOnItsScreen_IsTheGamesWeather_WithItsBonusOnTheGameOver()
    {
        NewPlayer();
        StartGame(false, "goStorm");
        Assert.Equal(eWeather.storm, WeatherController.Instance.GetWeather());
        Assert.True(Ride(() => Bike.Collided, 60f, crash: true), "crash into traffic");
        Assert.True(Host.RunUntil(() => World.OnShow("UiRevive"), 3f), "revive offer");
        UnityEngine.Object.FindObjectOfType<UiRevive>().Close();
        Assert.True(Host.RunUntil(() => World.OnShow("UiGameOver"), 5f), "game over");
        Host.Run(0.1f);
        Assert.True(ScoresManager.Instance.Score.Weather > 0);
        Assert.Contains(Language.LanguageSettings.GetString("txtStormy") + " " + Language.LanguageSettings.GetString("txtDay"), GameConsole.Screens());

        // Random weather, chosen there, is drawn for each game.
        StartGame(false, "goRandom");
        Assert.True(Configuration.Instance.GetWeatherRandomMode());
        Assert.Empty(Host.Exceptions);
    }

    // ---- rules --------------------------------------------------------------------------------

    [Fact]
    public void Weather_RainAsDrawn_AndEachPresetOfTheInGameCycle_ShowsItsOwnParticles()
    {
        NewPlayer();
        // Rain, as a random draw leaves it stored.
        PlayerPrefs.SetInt("weather_mode", (int)eWeather.rain);
        StartGame(false);
        WeatherController weather = WeatherController.Instance;
        Assert.Equal(eWeather.rain, weather.GetWeather());
        string[] effects = { "_Rain", "_Tstorm", "_Fog", "_Snow" };
        Func<string> shown = () => string.Join(",", Array.FindAll(effects, e => ((GameObject)Inspector.Get(weather, e)).activeSelf));
        Assert.Equal("_Rain", shown());

        // The debug screen's weather button: storm, fog, snow, clear, and round to rain again.
        string[] cycle = { "_Tstorm", "_Fog", "_Snow", "", "_Rain" };
        foreach (string effect in cycle)
        {
            new GameConsole(System.IO.TextReader.Null, System.IO.TextWriter.Null).Tap("UiTestIngame.ChangeWeather", null);
            Assert.Equal(effect, shown());
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void RandomWeather_DrawsEveryPresetOutsideTheClearShare()
    {
        World.NewDevice();
        HashSet<eWeather> drawn = new HashSet<eWeather>();
        for (int i = 0; i < 200; i++) drawn.Add(Configuration.Instance.setRandomWeather(0));
        Assert.Contains(eWeather.storm, drawn);
        Assert.Contains(eWeather.fog, drawn);
        Assert.Contains(eWeather.snow, drawn);
        Assert.Equal(eWeather.cleared, Configuration.Instance.setRandomWeather(100));
    }

    [Fact]
    public void Checkpoint_AddsTheStartTime_AndEachGapIsHalfAgainTheLast()
    {
        NewPlayer();
        StartGame(false);
        Checkpoint checkpoint = Game.Instance.Checkpoint;
        // The start line at 55 only arms it: the first checkpoint is 500 further.
        Assert.True(Ride(() => checkpoint.NCheckpoint == 1, 10f));
        Assert.Equal(555f, checkpoint.transform.position.z, 1);

        float gap = 500f;
        for (int n = 1; n <= 2; n++)
        {
            // Brought to just ahead of the bike, so the test need not ride the whole gap.
            checkpoint.transform.position = Bike.transform.position + Vector3.forward * 2f;
            float timer = Game.Instance.Timer;
            Assert.True(Ride(() => checkpoint.NCheckpoint == n + 1, 1f), "passes checkpoint " + n);
            gap *= 1.5f;
            Assert.InRange(Game.Instance.Timer, timer + 30f - 0.5f, timer + 30f);
            Assert.Equal(gap, checkpoint.transform.position.z - checkpoint._lastPos, 1);
            Assert.Equal(n, ScoresManager.Instance.Checkpoints);
        }
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Traffic_IsLaidOutTheSameForTheSameSeed()
    {
        NewPlayer();
        StartGame(false);
        IACarSpawner spawner = UnityEngine.Object.FindObjectOfType<IACarSpawner>();

        List<string> first = RaceTraffic(spawner, 42);
        UnityEngine.Random.InitState(7);
        UnityEngine.Random.Range(0, 100);
        List<string> again = RaceTraffic(spawner, 42);
        List<string> other = RaceTraffic(spawner, 43);

        Assert.True(first.Count > 10);
        Assert.Equal(first, again);
        Assert.NotEqual(first, other);
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>The race layout of that seed (RaceDistance of traffic): each car's type, lane and place.</summary>
    static List<string> RaceTraffic(IACarSpawner spawner, int seed)
    {
        spawner.TrafficSeed = seed;
        spawner.Init(Bike, eGameMode.Race, eRaceMode.RaceIA, eBikeCategory.bronze);
        Host.Run(0.1f);
        List<string> cars = new List<string>();
        foreach (Transform car in GameObject.Find("IACarPool").transform)
        {
            IACarController controller = car.GetComponent<IACarController>();
            if (controller.IsDrunkDriver || !controller.IsActive) continue;
            Vector3 p = controller.CalculatePosition();
            cars.Add(controller.Type + " " + p.x.ToString("n2") + " " + p.z.ToString("n0"));
        }
        cars.Sort();
        return cars;
    }
}
