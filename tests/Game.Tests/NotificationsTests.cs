using System;
using System.IO;
using UnityEngine;
using Xunit;

public class NotificationsTests
{
    const long Hour = 3600000L;

    /// <summary>A player past the first-run tutorial whose next daily gift falls due at that time.</summary>
    static void ReturningPlayer(DateTime giftDue)
    {
        Configuration.Instance.SetTutorialState(MenuTutorial.eTutorialState.finished);
        PlayerPrefs.SetString("DailyGiftNextTime", giftDue.ToString("yyyyMMddHHmm"));
        PlayerPrefs.SetInt("DailyGiftIndex", 0);
        PlayerPrefs.Save();
    }

    [Fact]
    public void TheStart_SchedulesTheInactivityNotification_AndTheServiceRunsOnlyInTheBackground()
    {
        ServicesDevice.NewDevice(signedIn: false);
        ServicesDevice.Boot();

        object[] inactivity = AndroidDevice.Notifications["NotificationInactivity"];
        Assert.Equal(Language.LanguageSettings.GetString("notificationTitleInactivity"), inactivity[1]);
        Assert.Equal(false, inactivity[4]);
        Assert.Equal(3 * 24 * Hour, Convert.ToInt64(inactivity[5]));
        Assert.False(AndroidDevice.NotificationsServiceActive);

        Host.ApplicationPause(true);
        Assert.True(AndroidDevice.NotificationsServiceActive);
        Host.ApplicationPause(false);
        Assert.False(AndroidDevice.NotificationsServiceActive);
    }

    [Fact]
    public void TheDailyGift_WhenCollected_SchedulesItsNotificationForTheNextGift()
    {
        ServicesDevice.NewDevice(signedIn: false);
        ServicesDevice.Boot();
        ReturningPlayer(DateTime.Now.AddDays(-1));
        Assert.False(AndroidDevice.Notifications.ContainsKey("NotificationDailyGift"));

        ServicesDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.True(World.OnShow("UiDailyGift"));

        object[] gift = AndroidDevice.Notifications["NotificationDailyGift"];
        Assert.Equal(Language.LanguageSettings.GetString("notificationTitleDailyGift"), gift[1]);
        Assert.Equal(Language.LanguageSettings.GetString("notificationMessageDailyGift"), gift[2]);
        Assert.Equal(true, gift[4]);
        // The next gift is due tomorrow (not before 10 o'clock): the whole hours left, plus one.
        DateTime next = DateTime.ParseExact(PlayerPrefs.GetString("DailyGiftNextTime", ""), "yyyyMMddHHmm", null);
        Assert.Equal(((int)(next - DateTime.Now).TotalHours + 1) * Hour, Convert.ToInt64(gift[5]), new HourTolerance());
        Assert.InRange(Convert.ToInt64(gift[5]), 24 * Hour, 35 * Hour);
        Assert.Empty(Host.Exceptions);
    }

    [Fact]
    public void OpenedFromTheDailyGiftNotification_TheGarageShowsTheGift()
    {
        string data = ServicesDevice.NewDevice(signedIn: false);
        File.WriteAllText(Path.Combine(data, "device.json"), "{\"extras\": {\"openedFromNotification\": \"NotificationDailyGift\"}}");
        ServicesDevice.Boot();
        // Not due for another two hours, but the player came from its notification.
        ReturningPlayer(DateTime.Now.AddHours(2));

        // The tap on the notification brings the app back to the front.
        Host.ApplicationPause(true);
        Host.ApplicationPause(false);
        Assert.Equal("NotificationDailyGift", NotificationsAdapter.GetInstance().GameOpenedFromNotification());

        ServicesDevice.Do("tap GuiManager.ChangeGui UiMotoSelection", "wait 1");
        Assert.True(World.OnShow("UiDailyGift"));
        Assert.Empty(Host.Exceptions);
    }

    /// <summary>Equal within an hour: the clock may turn an hour between the two readings.</summary>
    sealed class HourTolerance : System.Collections.Generic.IEqualityComparer<long>
    {
        public bool Equals(long x, long y) { return Math.Abs(x - y) <= Hour; }
        public int GetHashCode(long obj) { return 0; }
    }
}
