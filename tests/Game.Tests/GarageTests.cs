/*
 * Drives the garage and rider screens through console commands as a player would, and checks
 * coins, stock, the chosen bike or rider and upgrade levels, both when a purchase succeeds and
 * survives a second boot and when too few coins leave everything unchanged behind a not-enough
 * popup. MenuDevice holds the console of the latest boot, so Boot must come before Do, Screen or
 * GarageBike. NewDevice gives each test an empty save, while a Boot without NewDevice reuses the
 * same saved data.
 */
using System;
using System.IO;
using AlbeTix.Store;
using Language;
using UnityEngine;
using Xunit;

/// <summary>The menu as a player drives it: a device booted to the main menu, and the console's commands.</summary>
static class MenuDevice
{
    /// <summary>
    /// Replaced on every Boot; Do always runs commands on the latest one.
    /// </summary>
    static GameConsole s_console;
    /// <summary>
    /// Receives the console's replies; it is only renewed by Boot, so Do's check covers everything
    /// said since the boot.
    /// </summary>
    static StringWriter s_out;
    /// <summary>
    /// Shared by all boots; the log handler writes each exception's text here.
    /// </summary>
    static readonly StringWriter s_errors = new StringWriter();
    /// <summary>
    /// Keeps the log handler from being added again on later boots, which would write each
    /// exception once per boot so far.
    /// </summary>
    static bool s_listening;

    /// <summary>
    /// A new device. The app on the last one is closed first, so what it writes on closing goes to its
    /// own data folder.
    /// </summary>
    public static void NewDevice()
    {
        World.Restart();
        World.NewDevice();
    }

    /// <summary>Boots the current device to the main menu.</summary>
    public static void Boot()
    {
        if (!s_listening)
        {
            s_listening = true;
            // Only exceptions are kept; other log types are ignored.
            Host.LogReceived += (type, text) => { if (type == LogType.Exception) s_errors.WriteLine(text); };
        }
        World.Boot();
        s_out = new StringWriter();
        // The console's input is an empty reader; commands reach it through Execute in Do.
        s_console = new GameConsole(new StringReader(string.Empty), s_out);
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 30f), "the boot reaches the main menu: " + string.Join("\n", Host.Exceptions));
    }

    /// <summary>
    /// Runs console commands (tap, wait...); a tap that finds nothing to press, or that the game answers
    /// with an exception, fails the test.
    /// </summary>
    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            // Clearing first ties any logged exception to the command that raised it.
            s_errors.GetStringBuilder().Clear();
            s_console.Execute(line);
            string said = s_out.ToString() + s_errors.ToString();
            // Success is silence: any console reply or exception fails with the command and its
            // text in the message.
            Assert.True(said.Length == 0, line + ": " + said);
        }
    }


    /// <summary>The texts of the screen of that name, as `screen` prints them.</summary>
    public static string Screen(string gui)
    {
        // The first line that starts with the bracketed screen name is returned trimmed; null when
        // that screen is not listed.
        foreach (string line in GameConsole.Screens().Split('\n'))
            if (line.StartsWith("[" + gui + "]")) return line.Trim();
        return null;
    }

    public static float Coins { get { return MyStore.Instance.FindCurrency(eCurrency.coin1).stock; } }

    /// <summary>A player past the first-run tutorial, with these coins.</summary>
    public static void ReturningPlayer(float coins)
    {
        // With the tutorial finished the garage's buttons are not held to the first-run steps; on
        // a new device the balance then equals the coins given.
        Configuration.Instance.SetTutorialState(MenuTutorial.eTutorialState.finished);
        MyStore.Instance.GiveCoins(coins, eCurrency.coin1);
    }

    /// <summary>The bike on show in the garage's scroll.</summary>
    public static eBike GarageBike { get { return Configuration.Instance.Bike.LastViewedBike; } }
}

public class GarageTests
{
    [Fact]
    public void Garage_BuysABike_AnUpgradeAndAPaint_AndASecondStartKeepsThem()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(20000);
        // Opens the garage; the wait lets the screen come up before the next tap.
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");

        // The second bike of the scroll, bought with coins.
        MenuDevice.Do("tap HorizontalScrollSnap.NextScreen", "wait 0.5");
        // The bike on the scroll's second screen, read from the last viewed bike.
        eBike bike = MenuDevice.GarageBike;
        ProductCar car = MyStore.Instance.FindCar(bike);
        Assert.Equal(0, car.stock);
        MenuDevice.Do("tap UiMotoSelection.goBuyMoto", "wait 0.2");
        // Buying first shows a confirmation popup; coins are only taken on Accept.
        Assert.Contains(LanguageSettings.GetString("txtUnlock"), MenuDevice.Screen("UiGenericPopUp"));
        MenuDevice.Do("tap UIGenericPopUp.Accept", "wait 0.5");
        // The expected balance is tracked by hand: with a price of 5000 it becomes 15000, then
        // each upgrade and paint is taken off.
        float coins = 20000 - car.Price.Quantity;
        Assert.Equal(coins, MenuDevice.Coins);
        Assert.Equal(1, car.stock);
        // Buying the bike also makes it the chosen one.
        Assert.Equal(bike, Configuration.Instance.Bike.GetBike());

        // Its first speed upgrade.
        ProductAccesory speed = MyStore.Instance.FindAccesory(bike, eAccesory.Speed, 1);
        MenuDevice.Do("tap UiMotoSelection.goBuyUpgradeSpeed", "wait 0.5");
        coins -= speed.Price.Quantity;
        Assert.Equal(coins, MenuDevice.Coins);
        // GetAccesory answers the level owned, 1 after the first speed upgrade.
        Assert.Equal(1, Configuration.Instance.Bike.GetAccesory(bike, eAccesory.Speed));

        // A swatch other than the bike's colour, picked on the screen: its paint's Buy shows, then it is bought.
        UiMotoColors picker = (UiMotoColors)GameConsole.Front("UiMotoColors");
        // Color3 must differ from the bike's colour so that picking it needs a paint purchase,
        // which the BuyPaint button shows.
        ButtonColor swatch = picker.transform.Find("Color3").GetComponent<ButtonColor>();
        Assert.NotEqual(Configuration.Instance.Bike.GetCarColorRGB(bike), swatch.PaintColor);
        MenuDevice.Do("tap UiMotoColors.selectButton Color3");
        Assert.True(picker.transform.Find("BuyPaint").gameObject.activeSelf);
        ProductAccesory paint = MyStore.Instance.FindAccesory(bike, eAccesory.Paint, 0);
        MenuDevice.Do("tap UiMotoColors.buyPaint", "wait 0.5");
        coins -= paint.Price.Quantity;
        Assert.Equal(coins, MenuDevice.Coins);
        Assert.True(paint.IsBought());
        Assert.Equal(swatch.PaintColor, Configuration.Instance.Bike.GetCarColorRGB(bike));
        // The garage shows the balance in the same "n0" format of the current culture.
        Assert.Contains(coins.ToString("n0"), MenuDevice.Screen("UiMotoSelection"));
        // Kept as a value for the checks after the second boot.
        Color painted = swatch.PaintColor;
        Assert.Empty(Host.Exceptions);

        // The next start.
        MenuDevice.Boot();
        Assert.Equal(coins, MenuDevice.Coins);
        Assert.Equal(1, MyStore.Instance.FindCar(bike).stock);
        Assert.Equal(bike, Configuration.Instance.Bike.GetBike());
        Assert.Equal(1, Configuration.Instance.Bike.GetAccesory(bike, eAccesory.Speed));
        Assert.True(MyStore.Instance.FindAccesory(bike, eAccesory.Paint, 0).IsBought());
        Assert.Equal(painted, Configuration.Instance.Bike.GetCarColorRGB(bike));

        // The garage opens on the chosen bike, and Play keeps it.
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.Equal(bike, MenuDevice.GarageBike);
        // The garage's next button is Play; it must keep the bike chosen.
        MenuDevice.Do("tap UiMotoSelection.goNext", "wait 1");
        Assert.Equal(bike, Configuration.Instance.Bike.GetBike());
    }

    [Fact]
    public void Garage_WithTooFewCoins_ChangesNothing_AndShowsTheNotEnoughPopup()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(100);
        // 100 coins is expected to be below the price of the second bike.
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap HorizontalScrollSnap.NextScreen", "wait 0.5");
        eBike bike = MenuDevice.GarageBike;
        // The value saved under key "C", with -1 when it is absent, must be the same after the
        // failed purchase.
        int chosen = PlayerPrefs.GetInt("C", -1);

        MenuDevice.Do("tap UiMotoSelection.goBuyMoto", "wait 0.2");

        Assert.Contains(LanguageSettings.GetString("txtNotEnought"), MenuDevice.Screen("UiGenericPopUp"));
        Assert.Equal(100, MenuDevice.Coins);
        Assert.Equal(0, MyStore.Instance.FindCar(bike).stock);
        Assert.Equal(chosen, PlayerPrefs.GetInt("C", -1));

        // The popup's accept leads to the store.
        MenuDevice.Do("tap UIGenericPopUp.Accept", "wait 1");
        Assert.True(World.OnShow("UiStore"));
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Upgrade_WithTooFewCoins_ChangesNothing_AndShowsTheNotEnoughPopup()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(0);
        eBike bike = MenuDevice.GarageBike;
        // Owning the bike on show makes the nitro button an upgrade purchase and not a bike
        // purchase.
        MyStore.Instance.GiveCar(bike);
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.Equal(bike, MenuDevice.GarageBike);

        MenuDevice.Do("tap UiMotoSelection.goBuyUpgradeNitro", "wait 0.2");

        Assert.Contains(LanguageSettings.GetString("txtNotEnought"), MenuDevice.Screen("UiGenericPopUp"));
        Assert.Equal(0, Configuration.Instance.Bike.GetAccesory(bike, eAccesory.Nitro));
        // The level 1 nitro product must stay unowned.
        Assert.Equal(0, MyStore.Instance.FindAccesory(bike, eAccesory.Nitro, 1).stock);
        Assert.Equal(0, MenuDevice.Coins);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Rider_BoughtWithCoins_IsTheRiderChosen_AndNextLeadsToModeSelection()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(20000);
        // The rider screen is reached from the garage.
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goCharacter", "wait 1");
        Assert.True(World.OnShow("UiCharacterSelection"));

        MenuDevice.Do("tap HorizontalScrollSnap.NextScreen", "wait 0.5");
        eDriver rider = Configuration.Instance.LastDriverViewed;
        ProductDriver driver = MyStore.Instance.FindDriver(rider);
        Assert.Equal(0, driver.stock);
        // The rider's price shows on screen in plain number form.
        Assert.Contains(driver.Price.Quantity.ToString(), MenuDevice.Screen("UiCharacterSelection"));
        MenuDevice.Do("tap UiCharacterSelection.goBuyDriver", "wait 0.2", "tap UIGenericPopUp.Accept", "wait 0.5");
        Assert.Equal(20000 - driver.Price.Quantity, MenuDevice.Coins);
        Assert.Equal(1, driver.stock);
        // Buying the rider also makes it the chosen one.
        Assert.Equal(rider, Configuration.Instance.getDriverType());

        MenuDevice.Do("tap UiCharacterSelection.goNext", "wait 1");
        Assert.True(World.OnShow("UiModeSelection") || World.OnShow("UiModeSelectionV2"));
        // The Next button stores 1 under CharacterSelected.
        Assert.Equal(1, PlayerPrefs.GetInt("CharacterSelected", 0));
        Assert.Empty(Host.Exceptions);

        // A second boot on the same saved data must keep the rider chosen and owned.
        MenuDevice.Boot();
        Assert.Equal(rider, Configuration.Instance.getDriverType());
        Assert.Equal(1, MyStore.Instance.FindDriver(rider).stock);

        // The rider screen opens on the chosen rider, and Next keeps it.
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goCharacter", "wait 1");
        Assert.Equal(rider, Configuration.Instance.LastDriverViewed);
        MenuDevice.Do("tap UiCharacterSelection.goNext", "wait 1");
        Assert.Equal(rider, Configuration.Instance.getDriverType());
    }

    [Fact]
    public void Rider_WithTooFewCoins_ChangesNothing_AndShowsTheNotEnoughPopup()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(100);
        eDriver before = Configuration.Instance.getDriverType();
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UiMotoSelection.goCharacter", "wait 1",
            "tap HorizontalScrollSnap.NextScreen", "wait 0.5");
        eDriver rider = Configuration.Instance.LastDriverViewed;

        // Both Buy and Accept are tapped; the checks below expect the not-enough popup on screen
        // afterwards.
        MenuDevice.Do("tap UiCharacterSelection.goBuyDriver", "wait 0.2", "tap UIGenericPopUp.Accept", "wait 0.2");

        Assert.Contains(LanguageSettings.GetString("txtNotEnought"), MenuDevice.Screen("UiGenericPopUp"));
        Assert.Equal(100, MenuDevice.Coins);
        Assert.Equal(0, MyStore.Instance.FindDriver(rider).stock);
        Assert.Equal(before, Configuration.Instance.getDriverType());
        Assert.Empty(Host.Exceptions);
    }
}
