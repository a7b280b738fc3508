/*
 * Boots fresh devices and checks that each reaches the main menu: one signed in through
 * playgames.json with the menu's play text shown, one with no account whose coins survive a second
 * boot on the same data folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class BootTests
{

    [Fact]
    public void Boot_ReachesTheMainMenu_InTheDeviceLanguage_SignedInByTheSettingsFile()
    {
        string data = World.NewDevice();
        // Written before World.Boot so the boot finds this account and signs it in.
        File.WriteAllText(Path.Combine(data, "playgames.json"), "{\"signedIn\": true, \"userName\": \"Ann\", \"id\": \"g1\"}");
        World.Boot();
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 10f));
        Assert.True(Social.localUser.authenticated);
        Assert.Contains(Language.LanguageSettings.GetString("txtPlay"), GameConsole.Screens());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Boot_WithNoAccount_StillReachesTheMenu_AndASecondBootKeepsWhatTheFirstSaved()
    {
        World.NewDevice();
        World.Boot();
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 25f));
        Assert.False(Social.localUser.authenticated);
        MyStore.Instance.GiveCoins(1234, eCurrency.coin1);
        // Lets the game run briefly before rebooting, which must then still show the 1234 coins.
        Host.Run(0.1f);

        World.Boot();
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 25f));
        Assert.Equal(1234, MyStore.Instance.FindCurrency(eCurrency.coin1).stock);
    }
}
