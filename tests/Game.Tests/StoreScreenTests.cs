/*
 * Drives the running game's store through its screens and console taps and checks what each
 * purchase path grants. Each test starts from BootToMenu, which puts the previous device away,
 * gives a new data folder and boots until the menu shows. OpenStore then goes from the menu to the
 * garage and the store, and waits until the pack buttons exist. Purchases go through a
 * ButtonStoreObj or a UiPushIap offer. A paid answer is set up first with
 * UnityIAPPurchaser.SetNextPurchasePaid; without it the purchase answers unpaid and shows the
 * error popup. Every screen test ends by checking that Host.Exceptions is empty.
 */
using System.Collections.Generic;
using System.IO;
using AlbeTix.Store;
using UnityEngine;
using UnityIAP;
using Xunit;

public class StoreScreenTests
{

    /// <summary>
    /// A new GameConsole is built for each tap, with null reader and writer, so no console text is
    /// kept; only the tap's effect on the game matters. arg stays null for targets that take none.
    /// </summary>
    static void Tap(string target, string arg = null)
    {
        new GameConsole(TextReader.Null, TextWriter.Null).Tap(target, arg);
    }

    /// <summary>The packs the open store lists, by pack.</summary>
    static Dictionary<eStoreId, ButtonStoreObj> Packs()
    {
        // Keyed by ItemType, so two buttons for the same pack collapse into one entry and Count
        // counts packs, not buttons; the result is empty when no store is open.
        Dictionary<eStoreId, ButtonStoreObj> packs = new Dictionary<eStoreId, ButtonStoreObj>();
        foreach (ButtonStoreObj b in Object.FindObjectsOfType<ButtonStoreObj>()) packs[b.ItemType] = b;
        return packs;
    }

    static float Coins()
    {
        // Returns the coin1 stock as a float; tests compare it before and after for exact
        // equality, so any grant must be exact.
        return MyStore.Instance.FindCurrency(eCurrency.coin1).stock;
    }

    static void BootToMenu()
    {
        // The last test's device is put away first, so what it still holds is saved to its own
        // data folder and not the new one's.
        World.Restart();
        World.NewDevice();
        World.Boot();
        // The first boot is given a budget of 25, against 5 for the screen changes after it.
        Assert.True(Host.RunUntil(() => World.OnShow("UiPlay"), 25f));
    }

    /// <summary>A fresh device booted to the menu, then the garage, then its store button.</summary>
    static void OpenStore()
    {
        BootToMenu();
        // Switches to the garage by calling GuiManager.ChangeGui with the screen name, not through
        // a menu button.
        Tap("GuiManager.ChangeGui", "UiMotoSelection");
        Assert.True(Host.RunUntil(() => World.OnShow("UiMotoSelection"), 5f));
        Tap("UiMotoSelection.goStore");
        // The store counts as open only once it also has pack buttons, so Packs() in the tests
        // below is never empty.
        Assert.True(Host.RunUntil(() => World.OnShow("UiStore") && Packs().Count > 0, 5f));
    }

    [Fact]
    public void Store_OpensFromTheGarage_WithItsPacksAndPrices()
    {
        OpenStore();
        Dictionary<eStoreId, ButtonStoreObj> packs = Packs();
        // Each of these seven packs must have its own button; the starter packs and RemoveAds are
        // bought through the offer screen in PaidOffers_GrantTheirPacks instead.
        foreach (eStoreId id in new[] { eStoreId.PackRewarded, eStoreId.PackCoins1, eStoreId.PackCoins2, eStoreId.PackCoins3, eStoreId.PackCoins4, eStoreId.Revives, eStoreId.MultiplicadorCoins })
            Assert.True(packs.ContainsKey(id), id + " listed");
        string screen = GameConsole.Screens();
        Assert.Contains(Language.LanguageSettings.GetString("txtPackCoins1"), screen);
        // Checks that the literal text appears somewhere in the combined screen text.
        Assert.Contains("15000", screen);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void CoinPack_Bought_AnswersUnpaid_ShowsTheError_AndGrantsNothing()
    {
        OpenStore();
        float before = Coins();
        // A pack that is not the first of the rows, tapped by the name it shows.
        Tap("ButtonStoreObj[" + Language.LanguageSettings.GetString("txtPackCoins2") + "].Buy");
        // Gives the purchase time to answer before the checks.
        Host.Run(0.1f);
        // No SetNextPurchasePaid was set, so the purchase answers unpaid and the coins stay
        // exactly as they were.
        Assert.Equal(before, Coins());
        Assert.False(MyStore.Instance.FindProduct(eStoreId.PackCoins2).IsBought());
        Assert.True(World.OnShow("UiGenericPopUp"));
        Assert.Contains(Language.LanguageSettings.GetString("txtError"), GameConsole.Screens());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void VideoPack_GrantsItsCoins()
    {
        OpenStore();
        float before = Coins();
        // Calls WatchVideo on the button directly rather than through a console tap.
        Packs()[eStoreId.PackRewarded].WatchVideo();
        Host.Run(0.1f);
        // The expected grant comes from PushiapManager.GetPackCoins, so the test follows the
        // configured amount rather than a fixed number.
        Assert.Equal(before + PushiapManager.Instance.GetPackCoins(eStoreId.PackRewarded), Coins());
        Assert.Contains(Language.LanguageSettings.GetString("txtRewardedOK"), GameConsole.Screens());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void Back_ReturnsToTheGarage()
    {
        OpenStore();
        Tap("UiStore.goBack");
        Assert.True(Host.RunUntil(() => World.OnShow("UiMotoSelection") && !World.OnShow("UiStore"), 5f));
        // Leaving the store must destroy its pack buttons as well as hide the screen.
        Assert.Empty(Object.FindObjectsOfType<ButtonStoreObj>());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PaidPurchase_GrantsExactlyItsPack()
    {
        OpenStore();
        float before = Coins();
        int lives = Configuration.Instance.Bike.GetLives();
        // The string matches the name of eStoreId.PackCoins2, the same form the Buy helper passes
        // with id.ToString().
        UnityIAPPurchaser.SetNextPurchasePaid("PackCoins2");
        Packs()[eStoreId.PackCoins2].Buy();
        Host.Run(0.1f);
        Assert.Equal(before + PushiapManager.Instance.GetPackCoins(eStoreId.PackCoins2), Coins());
        // A coin pack must leave the lives count unchanged.
        Assert.Equal(lives, Configuration.Instance.Bike.GetLives());
        Assert.True(MyStore.Instance.FindProduct(eStoreId.PackCoins2).IsBought());
        // Only the pack that was bought is marked, not its neighbour.
        Assert.False(MyStore.Instance.FindProduct(eStoreId.PackCoins1).IsBought());
        Assert.True(MyStore.Instance.GetIapBought());
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void PaidOffers_GrantTheirPacks()
    {
        BootToMenu();
        int bikes = Configuration.Instance.Bike.GetFreeBikes();
        int drivers = Configuration.Instance.Bike.GetFreeDrivers();
        float coins = Coins();
        int lives = Configuration.Instance.Bike.GetLives();

        // Paid: each grants exactly its pack.
        Buy(eStoreId.StarterPack1);
        // StarterPack1 grants one free bike, one free driver and its configured coins.
        Assert.Equal(bikes + 1, Configuration.Instance.Bike.GetFreeBikes());
        Assert.Equal(drivers + 1, Configuration.Instance.Bike.GetFreeDrivers());
        Assert.Equal(coins + PushiapManager.Instance.GetPackCoins(eStoreId.StarterPack1), Coins());
        Assert.True(MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought());
        Assert.False(MyStore.Instance.FindProduct(eStoreId.StarterPack2).IsBought());

        Buy(eStoreId.RemoveAds);
        // RemoveAds must switch ads off both in BxWrapper and in the saved Configuration.
        Assert.False(BxWrapper.Instance.IsAdsEnabled());
        Assert.False(Configuration.Instance.GetAdsEnabled());

        Buy(eStoreId.Revives);
        // Revives adds the count from GetRevivePackLives.
        Assert.Equal(lives + PushiapManager.Instance.GetRevivePackLives(), Configuration.Instance.Bike.GetLives());

        Buy(eStoreId.MultiplicadorCoins);
        Assert.True(MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins).IsBought());
        // Coins are still at the StarterPack1 level, so none of RemoveAds, Revives or
        // MultiplicadorCoins added coins.
        Assert.Equal(coins + PushiapManager.Instance.GetPackCoins(eStoreId.StarterPack1), Coins());
        Assert.Empty(Host.Exceptions);
    }

    static void Buy(eStoreId id)
    {
        // Opens a fresh UiPushIap offer for the pack, marks the next purchase paid under the
        // pack's enum name, buys and lets it answer. It then destroys all screens and runs again,
        // so the next call starts with no offer left over.
        UiPushIap offer = GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>();
        offer.SetPack(id);
        UnityIAPPurchaser.SetNextPurchasePaid(id.ToString());
        offer.Buy();
        Host.Run(0.1f);
        GuiManager.Instance.DestroyAllGui();
        Host.Run(0.1f);
    }

    [Fact]
    public void PushiapManager_PushesByPlayerType()
    {
        BootToMenu();
        GooglePlayServicesPlayerStats stats = GooglePlayServicesHandler.Instance.PlayerStats;
        PushiapManager push = PushiapManager.Instance;

        // Spenders rotate through the starter packs and the coin packs, while the store's starter
        // window (72 h from the first start) is open.
        stats.SetPlayerStatType(ePlayerStatType.lowNPSpenders);
        List<eStoreId> rotation = new List<eStoreId>();
        for (int i = 0; i < 7; i++) rotation.Add(push.GetPackToPush());
        // Seven calls run through six packs and wrap back to StarterPack1, so each call moves one
        // step along the rotation.
        Assert.Equal(new[] { eStoreId.StarterPack1, eStoreId.StarterPack2, eStoreId.PackCoins1, eStoreId.PackCoins2, eStoreId.PackCoins3, eStoreId.PackCoins4, eStoreId.StarterPack1 }, rotation);
        stats.SetPlayerStatType(ePlayerStatType.highNPSpenders);
        // The eighth call gives StarterPack2, so the rotation keeps its place when the spender
        // type changes.
        Assert.Equal(eStoreId.StarterPack2, push.GetPackToPush());

        // Others get the first coin pack until two games in the session call for a starter pack,
        // the second one once the first is bought.
        stats.SetPlayerStatType(ePlayerStatType.churner);
        Assert.Equal(eStoreId.PackCoins1, push.GetPackToPush());
        stats.SetPlayerStatType(ePlayerStatType.noSpender);
        Assert.Equal(eStoreId.PackCoins1, push.GetPackToPush());
        // Two games in the session switch the push from the first coin pack to a starter pack.
        Configuration.Instance.GamesPlayedSession = 2;
        Assert.Equal(eStoreId.StarterPack1, push.GetPackToPush());
        // With StarterPack1's stock at 1, the push moves on to StarterPack2.
        MyStore.Instance.FindProduct(eStoreId.StarterPack1).stock = 1;
        Assert.Equal(eStoreId.StarterPack2, push.GetPackToPush());
    }
}
