/*
 * Schedules three local notifications (daily gift, starter pack and inactivity) through
 * NotificationsAdapter, each only when its name is in a remote property list. Start loads that
 * list, turns the adapter's services off while the game runs, and sets the inactivity reminder.
 * Each setter removes the old notification and then reschedules it with a delay in milliseconds.
 * Focus and pause changes turn the services on when the game leaves the foreground.
 */
using UnityEngine;
using System.Collections.Generic;
using Language;

public class NotificationSchedduler : MonoBehaviour {
	/// <summary>
	/// Millisecond units: MINUTE is 60,000 and HOUR is 3,600,000.
	/// </summary>
	const int MINUTE = 60 * 1000; 
	const int HOUR = 60*MINUTE;

	const int INACTIVITY_NOTIFICATION_DAYS = 3;

	const int NOTIFICATION_COLOR = 0xAAAAAA;

	[SerializeField]
	private bool _debug;

	private static NotificationSchedduler _instance;

	public static NotificationSchedduler instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<NotificationSchedduler>();
			}
			return _instance;
		}
	}

	private List<string> activeNotifications;
	private bool initialized;

	void Awake () {
	}


	public void Start()
	{
		activeNotifications = new List<string>();
		// The default enables all three; names are split on ',' without trimming, so entries must
		// not contain spaces.
		activeNotifications.AddRange ( BxWrapper.Instance.GetStringProperty ("notificationsCategoriesActive", "NotificationInactivity,NotificationStarterPack,NotificationDailyGift").Split(','));

		NotificationsAdapter.GetInstance().setNotificationsServicesActive(false);
		initialized = true;
		UpdateInactivityNotification ();
	}

	public void SetDailyGiftNotification (int hours) {
		if (activeNotifications.Contains ("NotificationDailyGift")) {
			if (_debug) {
				Debug.Log ("SetDailyGiftNotification hours " + hours);
			}
			NotificationsAdapter.GetInstance ().removeNotification ("NotificationDailyGift");
			// Passes true, high priority 2 and 0 repeats, per the adapter's parameter notes; 24
			// hours gives a delay of 86,400,000 ms.
			NotificationsAdapter.GetInstance ().updateNotification ("NotificationDailyGift", LanguageSettings.GetString ("notificationTitleDailyGift"), LanguageSettings.GetString ("notificationMessageDailyGift"), string.Empty,
				true, HOUR * hours, 2, 0, 0, "ico_inactivity_notification", "snd_notificacion", null, NOTIFICATION_COLOR);
		}
	}

	public void SetStarterPackNotification (int hours, int durationHours) {
		if (activeNotifications.Contains ("NotificationStarterPack")) {
			if (_debug) {
				Debug.Log ("SetStarterPackNotification hours " + hours);
			}
			NotificationsAdapter.GetInstance ().removeNotification ("NotificationStarterPack");
			NotificationsAdapter.GetInstance ().updateNotification ("NotificationStarterPack", LanguageSettings.GetString ("notificationTitleStarterPack"), string.Format(LanguageSettings.GetString ("notificationMessageStarterPack"), durationHours), string.Empty,
				true, HOUR * hours, 2, 0, 0, "ico_inactivity_notification", "snd_notificacion", null, NOTIFICATION_COLOR);
		}
	}

	public void UpdateInactivityNotification () {
		// initialized keeps this from running before Start has built the list.
		// BxWrapper.GetIntProperty returns its default, so days is 3.
		if (initialized && activeNotifications.Contains ("NotificationInactivity")) {
			int days = BxWrapper.Instance.GetIntProperty ("InactivityNotificationDays", INACTIVITY_NOTIFICATION_DAYS);

			if (_debug) {
				Debug.Log ("UpdateInactivityNotification days " + days);
			}
			NotificationsAdapter.GetInstance ().removeNotification ("NotificationInactivity");
			// HOUR * 24 * days is int arithmetic: 3 days is 259,200,000 ms, and an int holds at
			// most about 24.8 days.
			NotificationsAdapter.GetInstance ().updateNotification ("NotificationInactivity", LanguageSettings.GetString ("notificationTitleInactivity"), LanguageSettings.GetString ("notificationMessageInactivity"), string.Empty,
				false, HOUR * 24 * days, 2, 0, 0, "ico_inactivity_notification", "snd_notificacion", null, NOTIFICATION_COLOR);
		}
	}

	public void RemoveStarterPackNotification () {
		NotificationsAdapter.GetInstance().removeNotification ("NotificationStarterPack");
	}



	void OnApplicationFocus(bool focus)
	{
		// Services are on while the game is unfocused and off while it has focus.
		NotificationsAdapter.GetInstance().setNotificationsServicesActive(!focus);
	}

	void OnApplicationPause(bool pause)
	{
		NotificationsAdapter.GetInstance().setNotificationsServicesActive(pause);
	}


	void OnDestroy()
	{
		NotificationsAdapter.GetInstance().setNotificationsServicesActive(true);
	}


}
