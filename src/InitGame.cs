/*
 * Starts the game by loading the menu scene in the background with activation held back, then runs
 * a chain of callbacks before the scene is shown. A loadgame message starts a Google Play Services
 * login, or skips it if the player cancelled before. Next comes a player stats request, then a
 * coroutine that waits, loads a test banner and hands onAdLoadClosed to the ad wrapper's OnLoaded.
 * onAdLoadClosed releases the scene, sets up starter packs and handles the notification that
 * opened the app.
 */
using System.Collections;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InitGame : MonoBehaviour {
	private AsyncOperation _loadSceneOperation;

	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		GameMessenger.AddListener(GameMessageType.loadgame,onLoadGame);
	    GooglePlayServicesHandler.Instance.InitGPS();
        BxWrapper.Instance.SetAdsEnabled(false);
	    Configuration.Instance.Bike.LastViewedBike = Configuration.Instance.Bike.GetBike();
		Configuration.Instance.LastDriverViewed = Configuration.Instance.getDriverType();
		Time.timeScale = 1;
		// With allowSceneActivation false, Unity loads the menu scene but does not switch to it;
		// the operation is kept so that onAdLoadClosed can set the flag to true later.
		_loadSceneOperation = SceneManager.LoadSceneAsync(eScenes.SceneMenu.ToString());
		_loadSceneOperation.allowSceneActivation = false;
	}

	private void onLoadGame()
	{
		// The listener is removed first, so the chain runs only once even if loadgame is sent
		// again.
		GameMessenger.RemoveListener(GameMessageType.loadgame,onLoadGame);
		LoginGPS();
		FindObjectOfType<MusicController>().setMenuMusic();
	}

	public void LoginGPS()
	{
		if(!Configuration.Instance.Gps.getGPSLoginCanceled())
		{
			GooglePlayServicesHandler.Instance.Login(logincallback);
		}
		else
		{
			// The callback is called directly so that a login cancelled earlier still continues
			// the startup chain; logincallback does not read the bool it is given.
			logincallback (true);
		}
	}

	private void logincallback(bool p) {
	    GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType(GetPlayerStatTypecallback);
	}

    private void GetPlayerStatTypecallback(ePlayerStatType p)
    {
		StartCoroutine(iLoadMainMenu());
	}

	IEnumerator iLoadMainMenu()
	{
		yield return new WaitForSeconds(2);
		BxWrapper.Instance.LoadBanner(BxBannerType.Test);
		while(!BxWrapper.Instance.IsBannerLoadCompleted(BxBannerType.Test)){ // esperar a que haga la carga del banner o falle la carga.
			yield return null;
		}
		BxWrapper.Instance.OnLoaded(onAdLoadClosed);
	}

    public void onAdLoadClosed()
    {
		Configuration.Instance.Pushiap.InitStarterPacks();
		_loadSceneOperation.allowSceneActivation = true;
		Configuration.Instance.Gps.CheckSegmentID();
		CheckGameOpenedFromNotification();
		string notificationType = MessagingManager.Instance.GetOpenedFromNotification("NotificationType");
		// Both challenge notification types pick UiChallenge as the first GUI; other types only
		// log the analytics event.
		if(notificationType != null && notificationType != string.Empty){
			Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_notification, "InitGame",eAnalyticsEvent.event_notification.ToString(),"OpenFromNotification", "Notification Challenge", 0);
			if (FacebookManagerRTTM.Instance.isPlayerLogged)
			{
				switch (notificationType)
				{
					case "NotificationChallenged":
						GuiManager.Instance.FirstGui = "UiChallenge";
						break;
					case "NotificationChallengeFinished":
						GuiManager.Instance.FirstGui = "UiChallenge";
						break;
					default:
						break;
				}
			}
			else
			{
				// If the player is not logged in, a login is requested and the first screen is
				// chosen only in its callback; a login that does not end logged in leaves FirstGui
				// unchanged.
				FacebookManagerRTTM.Instance.Login((ILoginResult callback) => {
						if (FacebookManagerRTTM.Instance.isPlayerLogged)
						{
							switch (notificationType)
							{
								case "NotificationChallenged":
									GuiManager.Instance.FirstGui = "UiChallenge";
									break;
								case "NotificationChallengeFinished":
									GuiManager.Instance.FirstGui = "UiChallenge";
									break;
								default:
									break;
							}
						}
						else
						{
							//No se ha logueado
						}
				});
			}

		}
    }


	void CheckGameOpenedFromNotification()
	{
		string open = NotificationsAdapter.GetInstance().GameOpenedFromNotification(); // Se lee la clave e indicara de que notificacion provione
		// A null or unknown key falls to default and sends nothing; the three known keys send the
		// same event with the key as its label.
		switch (open)
		{
			case "NotificationInactivity":
					Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_notification, "InitGame",eAnalyticsEvent.event_notification.ToString(),"OpenFromNotification",open, 0);
                    break;
			case "NotificationDailyGift":
					Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_notification, "InitGame",eAnalyticsEvent.event_notification.ToString(),"OpenFromNotification",open, 0);
                    break;
			case "NotificationStarterPack":
					Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_notification, "InitGame",eAnalyticsEvent.event_notification.ToString(),"OpenFromNotification",open, 0);
                    break;
			default:
					break;
		}
	}
}
