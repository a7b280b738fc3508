/*
 * Walks a new device through the first-run tutorial with MenuDevice commands: the garage with its
 * free bike, the rider screen with its free rider, and mode selection, where the state becomes
 * finished. It then checks that a later boot keeps the tutorial finished. The second test stops
 * partway and checks that the tutorial resumes at bikeSelection without granting another free bike
 * or rider.
 */
using Language;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Read through LanguageSettings so the checks follow the current language's label.
    /// </summary>
    static string Play { get { return LanguageSettings.GetString("txtPlay"); } }

    [Fact]
    public void FirstRun_GoesBikeRiderMode_WithTheFreeBikeAndRider_AndEndsAtModeSelection()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        Assert.Equal(MenuTutorial.eTutorialState.NEW, Configuration.Instance.GetTutorialState());
        // Coins start at 0 and are still 0 at mode selection, so neither free grant cost or gave
        // coins.
        Assert.Equal(0, MenuDevice.Coins);

        // The garage: the tutorial gives one free bike and one free rider, and says so.
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.Equal(MenuTutorial.eTutorialState.bikeSelection, Configuration.Instance.GetTutorialState());
        Assert.Equal(1, Configuration.Instance.Bike.GetFreeBikes());
        Assert.Equal(1, Configuration.Instance.Bike.GetFreeDrivers());
        // The popup must show txtGetFree formatted with the count 1.
        Assert.Contains(string.Format(LanguageSettings.GetString("txtGetFree"), 1), MenuDevice.Screen("UiGenericPopUp"));
        MenuDevice.Do("tap UIGenericPopUp.Accept", "wait 0.2");
        // No way back and no Play while the tutorial runs.
        MenuDevice.Do("key Escape", "wait 1");
        // Escape leaves the garage on show.
        Assert.True(World.OnShow("UiMotoSelection"));
        Assert.DoesNotContain(Play, MenuDevice.Screen("UiMotoSelection"));

        // Taken before the tap, so the stock check below refers to the bike that was on show.
        eBike bike = MenuDevice.GarageBike;
        MenuDevice.Do("tap UiMotoSelection.goGetFreeBike", "tap UIGenericPopUp.Accept", "wait 0.5");
        Assert.Equal(1, MyStore.Instance.FindCar(bike).stock);
        // Taking the free bike uses up the one free bike, from 1 to 0.
        Assert.Equal(0, Configuration.Instance.Bike.GetFreeBikes());
        Assert.Contains(LanguageSettings.GetString("txtCharacter"), MenuDevice.Screen("UiMotoSelection"));
        Assert.DoesNotContain(Play, MenuDevice.Screen("UiMotoSelection"));

        // Next leads to the rider, while the tutorial runs.
        MenuDevice.Do("tap UiMotoSelection.goNext", "wait 1");
        Assert.True(World.OnShow("UiCharacterSelection"));
        Assert.Equal(bike, Configuration.Instance.Bike.GetBike());
        Assert.Equal(MenuTutorial.eTutorialState.characterSelection, Configuration.Instance.GetTutorialState());
        // The free driver is the one last viewed, so the check below and the later selection check
        // use it.
        eDriver rider = Configuration.Instance.LastDriverViewed;
        MenuDevice.Do("tap UiCharacterSelection.goGetFreeDriver", "tap UIGenericPopUp.Accept", "wait 0.5");
        Assert.Equal(1, MyStore.Instance.FindDriver(rider).stock);
        Assert.Equal(0, Configuration.Instance.Bike.GetFreeDrivers());
        // Play appears once both free items are taken.
        Assert.Contains(Play, MenuDevice.Screen("UiCharacterSelection"));

        // Then the mode, where the tutorial ends.
        MenuDevice.Do("tap UiCharacterSelection.goNext", "wait 1");
        // Either mode screen is accepted.
        Assert.True(World.OnShow("UiModeSelection") || World.OnShow("UiModeSelectionV2"));
        Assert.Equal(MenuTutorial.eTutorialState.finished, Configuration.Instance.GetTutorialState());
        Assert.Equal(rider, Configuration.Instance.getDriverType());
        Assert.Equal(0, MenuDevice.Coins);

        // Back in the garage, Play and Back are there.
        MenuDevice.Do("tap UiModeSelection.goBack", "wait 1");
        Assert.True(World.OnShow("UiMotoSelection"));
        Assert.Contains(Play, MenuDevice.Screen("UiMotoSelection"));
        Assert.Empty(Host.Exceptions);

        // The next start keeps it done.
        MenuDevice.Boot();
        Assert.Equal(MenuTutorial.eTutorialState.finished, Configuration.Instance.GetTutorialState());
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        // On the second visit there is no free-offer popup.
        Assert.False(World.OnShow("UiGenericPopUp"));
        Assert.Contains(Play, MenuDevice.Screen("UiMotoSelection"));
    }

    [Fact]
    public void Tutorial_LeftHalfway_GoesOnFromItsStep_WithoutAnotherFreeBike()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        // The popup is accepted, but the free bike is not taken.
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1", "tap UIGenericPopUp.Accept", "wait 0.2");
        Assert.Equal(1, Configuration.Instance.Bike.GetFreeBikes());

        // A second Boot with no NewDevice in between; the tutorial must resume at bikeSelection.
        MenuDevice.Boot();
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.Equal(MenuTutorial.eTutorialState.bikeSelection, Configuration.Instance.GetTutorialState());
        // Still 1, not 2: resuming does not grant another free bike.
        Assert.Equal(1, Configuration.Instance.Bike.GetFreeBikes());
        Assert.Equal(1, Configuration.Instance.Bike.GetFreeDrivers());
        Assert.DoesNotContain(Play, MenuDevice.Screen("UiMotoSelection"));
        Assert.Empty(Host.Exceptions);
    }
}
