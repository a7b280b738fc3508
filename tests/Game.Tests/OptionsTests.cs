/*
 * Drives the options screen and the cloud save the way the console does. Each tap goes through
 * GameConsole.Tap and must print nothing, and results are read from printed screen lines, from
 * live objects or from MyStore and Configuration. NewDevice closes the previous app before making
 * a fresh device, and Boot waits for the main menu. A second Boot on the same device is therefore
 * how each test checks what is kept across starts. Two devices given the same folder through
 * SignInFile share one cloud, so what one saves the other can load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlbeTix.Store;
using GooglePlayGames.BasicApi.SavedGame;
using Language;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// The options screen (sound, music, controls, language) and the cloud save and load through Play
/// Games saved games, driven from the menu as the console does.
/// </summary>
public class OptionsTests
{
    static void Tap(string target, string arg = null)
    {
        // Any text the console writes back for the tap fails the test and becomes its message; a
        // silent tap is the only success.
        StringWriter said = new StringWriter();
        new GameConsole(TextReader.Null, said).Tap(target, arg);
        Assert.True(said.ToString().Length == 0, target + ": " + said);
    }


    /// <summary>The texts of the screen of that name, as `screen` prints them.</summary>
    static string Screen(string gui)
    {
        // The closing bracket in the prefix stops a screen name from matching a longer name that
        // starts with it. The first matching line wins, and null means no such screen is printed.
        foreach (string line in GameConsole.Screens().Split('\n'))
            if (line.StartsWith("[" + gui + "]")) return line.Trim();
        return null;
    }

    /// <summary>A new device; the app on the last one is closed first, so what it writes on closing stays there.</summary>
    static string NewDevice()
    {
        World.Restart();
        return World.NewDevice();
    }

    static void Boot()
    {
        World.Boot();
        // Waits up to 30 seconds of host time for the main menu; on timeout the message lists
        // every exception the host collected.
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 30f), "the boot reaches the main menu: " + string.Join("\n", Host.Exceptions));
    }

    /// <summary>A Play Games account on this device whose cloud lives in that folder.</summary>
    static void SignInFile(string data, string cloudFolder)
    {
        // The folder goes through the JSON serializer so a temp path's backslashes are escaped;
        // the other fields are fixed values.
        File.WriteAllText(Path.Combine(data, "playgames.json"),
            "{\"signedIn\": true, \"userName\": \"Ann\", \"id\": \"g1\", \"cloudFolder\": " + System.Text.Json.JsonSerializer.Serialize(cloudFolder) + "}");
    }

    static UiGameOptions OpenOptions()
    {
        Tap("GuiManager.ChangeGui", "UiGameOptions");
        // The half second lets the new screen appear before it is fetched by name; the cast fails
        // if that screen is not found as UiGameOptions.
        Host.Run(0.5f);
        return (UiGameOptions)GameConsole.Front("UiGameOptions");
    }

    static bool Shown(UiGameOptions options, string field)
    {
        // Reads a non-public field by name and checks the object's own active flag, which is what
        // the screen toggles on each button pair.
        return ((GameObject)Inspector.Get(options, field)).activeSelf;
    }

    /// <summary>
    /// Looked up on each read, so after a Boot it finds the music source of the new start.
    /// </summary>
    static AudioSource Music { get { return GameObject.Find("MusicSource").GetComponent<AudioSource>(); } }

    // ---- what the player does ---------------------------------------------------------------

    [Fact]
    public void SoundAndMusic_SwitchFromTheOptions_AndStaySwitchedAcrossStarts()
    {
        NewDevice();
        Boot();
        UiGameOptions options = OpenOptions();
        Assert.True(Shown(options, "_btnSoundEnabled") && Shown(options, "_btnMusicEnabled"));

        // Each tap toggles, so from the default state one tap turns it off: both volumes drop to
        // zero and the enabled and disabled buttons swap.
        Tap("UiGameOptions.changeSound");
        Tap("UiGameOptions.changeMusic");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, Music.volume);
        Assert.True(Shown(options, "_btnSoundDisabled") && !Shown(options, "_btnSoundEnabled"));
        Assert.True(Shown(options, "_btnMusicDisabled") && !Shown(options, "_btnMusicEnabled"));

        // Same device, new start: the zero volumes here come only from what was stored.
        Boot();
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0f, Music.volume);
        options = OpenOptions();
        Assert.True(Shown(options, "_btnSoundDisabled") && Shown(options, "_btnMusicDisabled"));

        // The second pair of taps turns both back on, and after the next start both volumes are
        // back at one.
        Tap("UiGameOptions.changeSound");
        Tap("UiGameOptions.changeMusic");
        Boot();
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1f, Music.volume);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Language_CyclesThroughTheSeven_AndTheMenuUnderneathFollows_AndIsKeptAcrossStarts()
    {
        NewDevice();
        Boot();
        var cycle = new List<SystemLanguage> { SystemLanguage.English, SystemLanguage.Spanish, SystemLanguage.Portuguese,
            SystemLanguage.Russian, SystemLanguage.Italian, SystemLanguage.French, SystemLanguage.German };
        // The options over the menu, so the menu's own labels must follow without being rebuilt.
        Tap("GuiManager.AddGui", "UiGameOptions");
        Host.Run(0.5f);
        // Max(0, ...) starts from English when the current language is not in the list. With at =
        // 0 the taps give Spanish through German, and at i = 7, (0 + 7) % 7 = 0 is English again.
        int at = Math.Max(0, cycle.IndexOf(LanguageSettings.currenLanguage));
        var seen = new HashSet<string>();
        for (int i = 1; i <= 7; i++)
        {
            Tap("UiGameOptions.changeLenguage");
            SystemLanguage expected = cycle[(at + i) % 7];
            Assert.Equal(expected, LanguageSettings.currenLanguage);
            // The menu under the options is read from the printed screen, so its four labels must
            // already be in the new language.
            string menu = Screen("UiPlay");
            Assert.Equal("[UiPlay] " + string.Join(" | ", LanguageSettings.GetString("txtPlay"),
                LanguageSettings.GetString("txtOptions"), LanguageSettings.GetString("txtAchievements"), LanguageSettings.GetString("txtLeaderboard")), menu);
            Assert.StartsWith("[UiGameOptions] " + LanguageSettings.GetString("txtOptions"), Screen("UiGameOptions"));
            seen.Add(menu);
        }
        // Seven different menu lines show that no two languages printed the same labels.
        Assert.Equal(7, seen.Count);

        // One tap past the full cycle picks the language after the starting one, and the Boot
        // below must keep it.
        Tap("UiGameOptions.changeLenguage");
        SystemLanguage chosen = LanguageSettings.currenLanguage;
        Boot();
        Assert.Equal(chosen, LanguageSettings.currenLanguage);
        Assert.Contains(LanguageSettings.GetString("txtPlay"), Screen("UiPlay"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CloudSave_ThenLoadOnAFreshDevice_BringsBackCoinsBikesUpgradesAndSettings()
    {
        // A new folder for each run, so no earlier run's save can be loaded here.
        string cloud = Path.Combine(Path.GetTempPath(), "game-tests", "cloud-" + Guid.NewGuid().ToString("N"));
        string first = NewDevice();
        SignInFile(first, cloud);
        Boot();
        Assert.True(Social.localUser.authenticated);
        MyStore.Instance.GiveCoins(4321, eCurrency.coin1);
        MyStore.Instance.GiveCar(eBike.HusqvarnaNuda);
        MyStore.Instance.GiveAccesory(eBike.HusqvarnaNuda, eAccesory.Speed, 1);
        MyStore.Instance.GiveDriver(eDriver.DriverFemale1);
        Configuration.Instance.Bike.SetCar(eBike.HusqvarnaNuda);
        Configuration.Instance.Bike.SetAccesory(eBike.HusqvarnaNuda, eAccesory.Speed, 1);
        Configuration.Instance.Bike.SetCarColorRGB(eBike.HusqvarnaNuda, new Color(0.25f, 0.5f, 0.75f));
        Configuration.Instance.Bike.SetLives(3);
        Configuration.Instance.SetTutorialState(MenuTutorial.eTutorialState.finished);
        // This device's own choices, which the other device must not take.
        LanguageSettings.SetLanguage(SystemLanguage.German);
        Configuration.Instance.setControls(eControls.Buttons);

        OpenOptions();
        Tap("UiGameOptions.SaveGame");
        // Saved on a phone set to decimal commas, loaded below on one set to points.
        World.InCulture("de-DE", () => Tap("UIGenericPopUp.Accept"));
        Host.Run(0.5f);
        Assert.StartsWith("[UiGenericPopUp] " + LanguageSettings.GetString("txtSavedSucces"), Screen("UiGenericPopUp"));
        // The save and played times are read right after saving so the second device's loaded
        // values can be compared exactly.
        DateTime saved = Configuration.Instance.Time.getGPSLastSaveTime();
        Assert.True(saved > DateTime.Now.AddMinutes(-2));
        TimeSpan played = Configuration.Instance.Time.getTotalPlayedTime();
        // Closing the result popup returns to the options, which now show the last-save label.
        Tap("UIGenericPopUp.Accept");
        Assert.Contains(LanguageSettings.GetString("txtLastSave"), Screen("UiGameOptions"));

        string second = NewDevice();
        SignInFile(second, cloud);
        Boot();
        // The second device starts with no coins, so the 4321 checked later can only come from the
        // load.
        Assert.Equal(0, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
        SystemLanguage language = LanguageSettings.currenLanguage;
        Assert.NotEqual(SystemLanguage.German, language);
        // Sound is turned off before loading; the check further down that it is still off shows
        // the load leaves this device's sound alone.
        Configuration.Instance.changeSound();
        OpenOptions();
        Tap("UiGameOptions.OpenSavedGame");
        // Accepts the confirmation popup; the half second lets the load finish and the result
        // popup appear.
        Tap("UIGenericPopUp.Accept");
        Host.Run(0.5f);
        Assert.StartsWith("[UiGenericPopUp] " + LanguageSettings.GetString("txtLoadedSucces"), Screen("UiGenericPopUp"));
        // The waiting screen must be gone once the result is shown.
        Assert.False(World.OnShow("UiWaiting"));

        Assert.Equal(4321, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
        Assert.Equal(1, MyStore.Instance.FindCar(eBike.HusqvarnaNuda).stock);
        Assert.Equal(1, MyStore.Instance.FindAccesory(eBike.HusqvarnaNuda, eAccesory.Speed, 1).stock);
        Assert.Equal(1, MyStore.Instance.FindDriver(eDriver.DriverFemale1).stock);
        Assert.Equal(eBike.HusqvarnaNuda, Configuration.Instance.Bike.GetBike());
        Assert.Equal(1, Configuration.Instance.Bike.GetAccesory(eBike.HusqvarnaNuda, eAccesory.Speed));
        // The save ran under de-DE, so this fractional value shows a float written with decimal
        // commas reads back correctly.
        Assert.Equal(0.5f, Configuration.Instance.Bike.GetCarColorRGB(eBike.HusqvarnaNuda).g);
        Assert.Equal(3, Configuration.Instance.Bike.GetLives());
        Assert.Equal(MenuTutorial.eTutorialState.finished, Configuration.Instance.GetTutorialState());
        Assert.Equal(saved, Configuration.Instance.Time.getGPSLastSaveTime());
        Assert.Equal(played, Configuration.Instance.Time.getTotalPlayedTime());
        // The device keeps its own language, controls and sound.
        Assert.Equal(language, LanguageSettings.currenLanguage);
        // Tilt, not the Buttons chosen on the first device, so the controls were not loaded.
        Assert.Equal(eControls.Tilt, Configuration.Instance.getControls());
        Assert.False(Configuration.Instance.getSound());

        // What was loaded is this device's own from now on.
        Boot();
        // After another start the loaded coins and bike are still there, so the load was written
        // to this device.
        Assert.Equal(4321, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
        Assert.Equal(1, MyStore.Instance.FindCar(eBike.HusqvarnaNuda).stock);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void ControlsChoice_IsSavedOnLeavingTheOptions_AndKeptAcrossStarts()
    {
        NewDevice();
        Boot();
        UiGameOptions options = OpenOptions();
        // Tilt's on button is shown at first, and changeControls2 swaps the pair.
        Assert.True(Shown(options, "_btnInput1On") && !Shown(options, "_btnInput2On"));
        Tap("UiGameOptions.changeControls2");
        Assert.True(Shown(options, "_btnInput2On") && !Shown(options, "_btnInput1On"));
        Tap("UiGameOptions.goBack");
        Host.Run(0.5f);
        Assert.True(World.OnShow("UiPlay"));
        // Checked only after goBack and the wait, because the choice is stored on leaving the
        // options.
        Assert.Equal(eControls.Buttons, Configuration.Instance.getControls());

        Boot();
        Assert.Equal(eControls.Buttons, Configuration.Instance.getControls());
        options = OpenOptions();
        Assert.True(Shown(options, "_btnInput2On") && Shown(options, "_btnInput1Off"));
        Tap("UiGameOptions.changeControls1");
        Tap("UiGameOptions.goBack");
        // goBack stores Tilt again, read here with no wait after the tap.
        Assert.Equal(eControls.Tilt, Configuration.Instance.getControls());
        Assert.Empty(Host.Exceptions);
    }

    // ---- rules ------------------------------------------------------------------------------

    [Fact]
    public void SaveBlob_ConfigurationAndStoreParts_RoundTrip_WithoutWhatAnEarlierSaveHeld()
    {
        NewDevice();
        Boot();
        MyStore.Instance.GiveCoins(500, eCurrency.coin1);
        MyStore.Instance.GiveCar(eBike.YamahaR1);
        Configuration.Instance.Bike.SetCar(eBike.YamahaR1);
        Configuration.Instance.Bike.SetAccesory(eBike.YamahaR1, eAccesory.Nitro, 2);
        // This earlier save holds the 500 coins that the next save must not repeat.
        MyStore.Instance.getByteSave();
        // Spent to nothing after a first save: the next save must not bring the coins back.
        MyStore.Instance.FindCurrency(eCurrency.coin1).stock = 0;
        byte[] store = MyStore.Instance.getByteSave();
        byte[] config = Configuration.Instance.getByteSave();

        // The changes after this Reset give the load something to undo. The second Reset empties
        // the store again, so setByte loads the blob into an empty store.
        MyStore.Instance.Reset();
        Configuration.Instance.Bike.SetCar(eBike.Vespa);
        Configuration.Instance.Bike.SetAccesory(eBike.YamahaR1, eAccesory.Nitro, 0);
        MyStore.Instance.GiveCoins(77, eCurrency.coin2);

        MyStore.Instance.Reset();
        MyStore.Instance.setByte(store);
        Configuration.Instance.setByteSave(config);
        // coin1 stays at zero and the 77 coin2 given after the save are gone.
        Assert.Equal(0, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
        Assert.Equal(0, MyStore.Instance.FindCurrency(eCurrency.coin2).stock);
        Assert.Equal(1, MyStore.Instance.FindCar(eBike.YamahaR1).stock);
        Assert.Equal(eBike.YamahaR1, Configuration.Instance.Bike.GetBike());
        Assert.Equal(2, Configuration.Instance.Bike.GetAccesory(eBike.YamahaR1, eAccesory.Nitro));

        // The serializer's bytes read back to the same entries.
        StoreInventorySerializer serializer = new GameObject("s").AddComponent<StoreInventorySerializer>();
        serializer.DeserializeFromByteArray(store);
        // The bytes hold a single product entry and, with every coin at zero, no currency entry.
        Assert.Equal(new[] { "M11" }, serializer.products.Keys);
        Assert.Empty(serializer.currencies);
        ConfigurationSerializer keys = new ConfigurationSerializer();
        keys.DeserializeFromByteArray(config);
        Assert.Equal("i11", keys.configurationkeys[Common.keyCar]);
        Assert.Equal("i2", keys.configurationkeys["C11_4"]);
    }

    [Fact]
    public void Timeout_AnOperationStartedAfterAnother_StillGetsTheFullFifteenSeconds()
    {
        NewDevice();
        Boot();
        // No playgames.json was written for this device, so it is signed out.
        Assert.False(Social.localUser.authenticated);
        GooglePlayServicesSavedGames saved = GooglePlayServicesHandler.Instance.SavedGames;
        // Signed out, a load is never answered by the cloud: only the timeout answers.
        bool? first = null, second = null;
        // The first load starts at 0 s and the second at 5 s. At 17 s the second is still
        // unanswered, 12 s after it began; by 21 s it has failed on its own 15 s, answered at 20
        // s. The first callback is never called.
        saved.LoadSavedGame(ok => first = ok);
        Host.Run(5f);
        saved.LoadSavedGame(ok => second = ok);
        Host.Run(12f);
        Assert.Null(second);
        Host.Run(4f);
        Assert.False(second.Value);
        Assert.Null(first);
    }
}
