/*
 * Decides when to offer IAP pushes, starter packs, rewarded revives and coin multipliers.
 * Deadlines are stored in PlayerPrefs as strings through Configuration's Time helpers, while
 * _lastPushedTime and _lastPartidasPushed exist only in this instance. Remote integer properties
 * read from BxWrapper set the thresholds and switches. Most Get methods only answer whether to
 * show something, and the Set methods record a push or purchase and move the deadlines and the
 * starter pack notification.
 */
using System;
using UnityEngine;

public class PushIapConfiguration
{
    /// <summary>
    /// Starts far in the past, so the first spender check in GetShowPushIap passes.
    /// </summary>
    private DateTime _lastPushedTime = new DateTime(2000, 1, 1); 
    private int _lastPartidasPushed;
    private int _revivesPushedTimes;

    private DateTime getNextTimePushIap()
    {
        string nextTimeString = PlayerPrefs.GetString("NextPushIapTime", string.Empty);
        DateTime nextTime = Configuration.Instance.Time.DateTimeParse(nextTimeString);
        return nextTime;
    }

    void setNextTimePushIap(int hours)
    {
        string aux = Configuration.Instance.Time.DateTimeUnParse(DateTime.Now.AddHours(hours));
        PlayerPrefs.SetString("NextPushIapTime", aux);
    }

    public DateTime GetNextTimeStarterPack(){
        string nextTimeString = PlayerPrefs.GetString("NextStarterPackTime", string.Empty);
        DateTime nextTime = Configuration.Instance.Time.DateTimeParse(nextTimeString);
        return nextTime;
    }

    void SetNextTimeStarterPack(int hours)
    {
        string aux = Configuration.Instance.Time.DateTimeUnParse(DateTime.Now.AddHours(hours));
        PlayerPrefs.SetString("NextStarterPackTime", aux);
    }

    void SetNextTimeStarterPackNotification(int hours)
    {
        if (PlayerPrefs.GetInt("StarterPushedTimes", 0) < 2)
        {
            NotificationSchedduler.instance.SetStarterPackNotification(hours,24);
        } else {
            NotificationSchedduler.instance.RemoveStarterPackNotification();
        }
    }

    public DateTime GetStoreStarterPackLimitTime()
    {
        string nextTimeString = PlayerPrefs.GetString("StoreStarterPackLimitTime", string.Empty);
        DateTime nextTime = Configuration.Instance.Time.DateTimeParse(nextTimeString);
        return nextTime;
    }

    void SetStoreStarterPackLimitTime(int hours)
    {
        string aux = Configuration.Instance.Time.DateTimeUnParse(DateTime.Now.AddHours(hours));
        PlayerPrefs.SetString("StoreStarterPackLimitTime", aux);
    }
    public bool GetShowPushIap(bool spender = false)
    {
        bool value = false;
        int seconds = BxWrapper.Instance.GetIntProperty("spender_push_iap_seconds",90);
        if(spender)
        {
            // On the spender path, the result is true once more than the configured seconds have
            // passed since the last push, and the time is reset here, so asking also uses up the
            // slot; with 90 seconds, a push at T allows the next one after T+90 s.
            if (_lastPushedTime + new TimeSpan(0, 0, seconds) < System.DateTime.Now)
            {
                value = true;
                _lastPushedTime = System.DateTime.Now;
            }
        } else {
            // The non-spender path needs at least two games since the last push (for example, 5
            // played with 3 at the last push gives 2 > 1) and the 12-hour deadline set by
            // SetPushIapShowed to have passed; nothing is recorded here.
            if (((Configuration.Instance.GamesPlayedSession - _lastPartidasPushed) > 1) && (getNextTimePushIap() < System.DateTime.Now))
            {
                value = true;
            }
        }

        return value;
    }

    public void SetPushIapShowed()
    {
        _lastPushedTime = System.DateTime.Now;
        setNextTimePushIap(12);
        _lastPartidasPushed = Configuration.Instance.GamesPlayedSession;
    }

    public bool GetPushStarterPack(bool spender = false)
    {
        bool value = false;
        int starterPushedTimes = PlayerPrefs.GetInt("StarterPushedTimes",0);
        bool isStarter1Bought = MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought();
        bool isStarter2Bought = MyStore.Instance.FindProduct(eStoreId.StarterPack2).IsBought();

        // Nothing is offered once both starter packs are bought.
        if (!isStarter1Bought || !isStarter2Bought)
        {
            if (spender)
            {
                value = GetStoreStarterPackLimitTime() > System.DateTime.Now;
            }
            else
            {
                // The first offer needs either two games since the last push or a passed starter
                // deadline, and the second offer needs a passed deadline; once StarterPushedTimes
                // reaches 2, non-spenders get false.
                if (starterPushedTimes == 0)
                {
                    if (((Configuration.Instance.GamesPlayedSession - _lastPartidasPushed) > 1) || (GetNextTimeStarterPack() < System.DateTime.Now))
                    {
                        value = true;
                    }
                }
                if ((starterPushedTimes == 1) && (GetNextTimeStarterPack() < System.DateTime.Now))
                {
                    value = true;
                }
            }
        }
        return value;
    }

    public void SetStarterPackPushed()
    {
        bool isStarter1Bought = MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought();
        bool isStarter2Bought = MyStore.Instance.FindProduct(eStoreId.StarterPack2).IsBought();
        if (isStarter1Bought && isStarter2Bought)
        {
            NotificationSchedduler.instance.RemoveStarterPackNotification();
        } else {
            SetNextTimeStarterPack(72);
            // This runs before the counter below is raised, so the check sees the old count: a
            // push at count 1 still schedules the notification, and a push at count 2 removes it.
            SetNextTimeStarterPackNotification(72);
            SetStoreStarterPackLimitTime(24);
        }
        PlayerPrefs.SetInt("StarterPushedTimes", PlayerPrefs.GetInt("StarterPushedTimes",0) + 1);
        // A starter pack push also delays the general IAP push by 12 hours and resets its game
        // count.
        setNextTimePushIap(12);
        _lastPartidasPushed = Configuration.Instance.GamesPlayedSession;
    }

    public void SetIapBought()
    {
        bool isStarter1Bought = MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought();
        bool isStarter2Bought = MyStore.Instance.FindProduct(eStoreId.StarterPack2).IsBought();
        if (isStarter1Bought && isStarter2Bought)
        {
            NotificationSchedduler.instance.RemoveStarterPackNotification();
        } else {
            // After a purchase with a pack still unbought, the next offer moves to 48 hours from
            // now; the store limit time is left unchanged.
            SetNextTimeStarterPack(48);
            SetNextTimeStarterPackNotification(48);
        }
    }

    public void InitStarterPacks()
    {
        // Timers are set only when the stored next time reads back as DateTime.MinValue, so
        // calling this on every launch does not move existing deadlines.
        if(GetNextTimeStarterPack() == DateTime.MinValue)
        {
            SetNextTimeStarterPack(48);
            SetNextTimeStarterPackNotification(48);
            SetStoreStarterPackLimitTime(72);
        }
    }

    public int RevivesPushedTimes{
        get {return _revivesPushedTimes;}
        set {_revivesPushedTimes = value;}
    }

    public bool GetShowRewardedRevives()
    {
        int playedTimes = BxWrapper.Instance.GetIntProperty("revive_show_rewarded_playedtimes",1);
        bool value = false;
        // The threshold comes from the remote property, with 1 as fallback; a threshold of 2 needs
        // two recorded plays, 0 is met at once, and any value below 0 turns rewarded revives off.
        if (PlayerPrefs.GetInt("revive_show_rewarded_playedtimes",0) >= playedTimes && playedTimes > -1)
        {
            value = true;
        }

        return value;
    }

    public void AddReviveRewardedPlayedTimes()
    {
        PlayerPrefs.SetInt("revive_show_rewarded_playedtimes",
            PlayerPrefs.GetInt("revive_show_rewarded_playedtimes", 0) + 1);
    }

    public void ResetReviveRewardedPlayedTimes()
    {
        PlayerPrefs.SetInt("revive_show_rewarded_playedtimes",0);
    }

    public bool GetShowMultiplicadorCoins()
    {
       // Only a property value of exactly 1 enables this; 1 is also passed as the fallback.
       return ((BxWrapper.Instance.GetIntProperty("show_multiplicador_coins", 1) == 1));
    }

    public bool GetShowRewardedCoinsX2()
    {
        return ((BxWrapper.Instance.GetIntProperty("show_rewarded_coins_x2", 1) == 1));
    }
}
