/*
 * Tests the daily gift on a menu device: GiftDue backdates the next gift time and sets the gift
 * day in PlayerPrefs, opening the garage then shows and pays the gift, and StoredNextTime reads
 * back the new due time. NextDue computes the expected next time so the stored value can be
 * bounded. Other tests call DailyGiftManager directly to check the five-day cycle and the day-five
 * bike.
 */
using System;
using UnityEngine;
using Xunit;

public class DailyGiftTests
{
    /// <summary>A player whose next gift was due yesterday, on gift day index.</summary>
    static void GiftDue(int index)
    {
        // The stored time has minute precision, in the same format StoredNextTime parses.
        PlayerPrefs.SetString("DailyGiftNextTime", DateTime.Now.AddDays(-1).ToString("yyyyMMddHHmm"));
        PlayerPrefs.SetInt("DailyGiftIndex", index);
        PlayerPrefs.Save();
    }

    /// <summary>When the gift after one given now falls due: tomorrow, not before 10 o'clock.</summary>
    static DateTime NextDue(DateTime now)
    {
        // Before 10 o'clock the time moves up to that hour's count; 07:30 becomes 10:30, then a
        // day later. At 15:00 it stays 15:00, then a day later.
        DateTime next = now.Hour < 10 ? now.AddHours(10 - now.Hour) : now;
        return next.AddDays(1);
    }

    static DateTime StoredNextTime()
    {
        // Throws if nothing is stored, since the default is empty.
        return DateTime.ParseExact(PlayerPrefs.GetString("DailyGiftNextTime", ""), "yyyyMMddHHmm", null);
    }

    [Fact]
    public void DueGift_ShowsOnTheGarage_GivesItsCoins_AndTheNextIsDueTomorrow()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(0);
        GiftDue(0);
        DateTime before = DateTime.Now;

        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");

        Assert.True(World.OnShow("UiDailyGift"));
        Assert.Contains(1500.ToString("n0"), MenuDevice.Screen("UiDailyGift"));
        Assert.Equal(1500, MenuDevice.Coins);
        // Giving the first day's gift moves the index on to day2.
        Assert.Equal((int)eDailyGift.day2, PlayerPrefs.GetInt("DailyGiftIndex", -1));
        DateTime next = StoredNextTime();
        // The stored value is cut to the minute, so the lower bound allows one minute before the
        // test began.
        Assert.InRange(next, NextDue(before).AddMinutes(-1), NextDue(DateTime.Now));

        MenuDevice.Do("tap UiDailyGift.goBack", "wait 0.2");
        Assert.False(World.OnShow("UiDailyGift"));
        Assert.Empty(Host.Exceptions);

        // Not again until it is due; the next start keeps the coins and the day.
        MenuDevice.Boot();
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.False(World.OnShow("UiDailyGift"));
        Assert.Equal(1500, MenuDevice.Coins);
        Assert.Equal((int)eDailyGift.day2, PlayerPrefs.GetInt("DailyGiftIndex", -1));
        Assert.Equal(next, StoredNextTime());
    }

    [Fact]
    public void NewPlayer_GetsNoGift_UntilAGameIsPlayedInTheSession()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(0);
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.False(World.OnShow("UiDailyGift"));

        // One game in this session is what allows the gift.
        Configuration.Instance.GamesPlayedSession++;
        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.True(World.OnShow("UiDailyGift"));
        Assert.Equal(1500, MenuDevice.Coins);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void GiftDays_CycleOneToFive_WithTheirCoins()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        DailyGiftManager gifts = DailyGiftManager.Instance;
        int[] coins = { 1500, 3000, 6000, 10000, 60000 };
        for (int day = 0; day < 5; day++)
        {
            Assert.Equal((eDailyGift)day, gifts.GetGift());
            Assert.Equal(coins[day], gifts.GetGiftCoins((eDailyGift)day));
            // Each call moves on one day. After the fifth, the cycle returns to day1.
            gifts.SetNextGift();
        }
        Assert.Equal(eDailyGift.day1, gifts.GetGift());
    }

    [Fact]
    public void DayFive_GivesTheCheapestBikeNotOwned_FromThirteenThousand_AndNoCoins()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        MenuDevice.ReturningPlayer(0);
        eBike expected = eBike.Vespa;
        int cheapest = int.MaxValue;
        // Finds the cheapest bike priced at least 13000. With equal prices the first found is
        // kept, because the comparison is strict.
        foreach (GameObject prefab in PrefabsList.Instance.getBikes())
        {
            int price = prefab.GetComponent<CarAccesories>().Price.Quantity;
            if (price >= 13000 && price < cheapest)
            {
                cheapest = price;
                expected = prefab.GetComponent<CarController>().getCarType();
            }
        }
        // At least one bike must qualify.
        Assert.NotEqual(int.MaxValue, cheapest);
        // Owned already: the gift is the next one up.
        MyStore.Instance.GiveCar(expected);
        eBike owned = expected;
        cheapest = int.MaxValue;
        foreach (GameObject prefab in PrefabsList.Instance.getBikes())
        {
            int price = prefab.GetComponent<CarAccesories>().Price.Quantity;
            eBike type = prefab.GetComponent<CarController>().getCarType();
            // The same search with the owned bike skipped.
            if (price >= 13000 && price < cheapest && type != owned)
            {
                cheapest = price;
                expected = type;
            }
        }
        GiftDue((int)eDailyGift.day5);

        MenuDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");

        Assert.True(World.OnShow("UiDailyGift"));
        Assert.Equal(1, MyStore.Instance.FindCar(expected).stock);
        // Day five pays the bike, not coins.
        Assert.Equal(0, MenuDevice.Coins);
        // After day five the index wraps back to day1.
        Assert.Equal((int)eDailyGift.day1, PlayerPrefs.GetInt("DailyGiftIndex", -1));
        // The bike panel instead of the coins.
        Assert.DoesNotContain(60000.ToString("n0"), MenuDevice.Screen("UiDailyGift"));
        Assert.Empty(Host.Exceptions);
    }
}
