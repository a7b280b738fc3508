/*
 * Runs the revive offer shown when a run ends. It shows the distance to the checkpoint and the
 * checkpoint bonus, picks which revive buttons to show, and counts down a timer that closes the
 * offer when it runs out. Buying lives, spending a life or watching a rewarded video each pause or
 * end that flow, and their callbacks either revive the player or bring the offer back. The _active
 * flag guards the three button handlers and Close, so once Close runs no button acts.
 */
using System;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;

public class UiRevive : MonoBehaviour
{
	[SerializeField]
	private GameObject _VideoButton;

	[SerializeField]
	private GameObject _ReviveLivesButton;

	[SerializeField]
	private GameObject _BuyLivesButton;

	[SerializeField]
	private Text _distance;

	[SerializeField]
	private StringLanguageSettings _reviveCost;

	[SerializeField]
	private StringLanguageSettings _reviveBonus;

	[SerializeField]
	private StringLanguageSettings _revivePackQuantity;

	[SerializeField]
	private Text _txtRevivesPrice;

	private Action _callback;

	private bool _active = true;

	private float _timer;

	private float _totalTime;

	private bool _timerActive;

	[SerializeField]
	private Image _imageTimer;

	private void Start()
	{
		InitTimer();
		// Distance is the z gap to the checkpoint scaled by 0.001, so a gap of 2400 shows "2.4
		// Kmts". Anything under 0.1, including a negative gap, is shown as 0.1.
		float distanceKm = (Game.Instance.Checkpoint.transform.position.z - Game.Instance.getPlayerBike().transform.position.z) * 0.001f;
		if (distanceKm < 0.1f)
		{
			distanceKm = 0.1f;
		}
		_distance.text = distanceKm.ToString("n1") + " Kmts";
		// Bonus is multiplier times (checkpoints + 1) times 100; for example 0.5 with 3
		// checkpoints gives 200.
		_reviveBonus.SetAttribute((ScoresManager.Instance.BaseScoreMultiplierCheckpoint * (ScoresManager.Instance.Checkpoints + 1) * 100f).ToString("n0"));
		_reviveCost.SetIdString("txtUseRevives", 1);
		_revivePackQuantity.SetIdString("txtQuantityPackLives", PushiapManager.Instance.GetRevivePackLives());
		_txtRevivesPrice.text = MyStore.Instance.FindProduct(eStoreId.Revives).LocalizedPriceString;
		setButtons();
		_active = true;
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(base.gameObject))
		{
			Close();
		}
		UpdateTimer();
	}

	private void InitTimer()
	{
		// Countdown length comes from an integer property, with 5 as the fallback. The total is
		// kept so the fill image can show the fraction left.
		_timer = BxWrapper.Instance.GetIntProperty("ReviveUiTime", 5);
		_totalTime = _timer;
		_timerActive = true;
	}

	private void UpdateTimer()
	{
		if (_timerActive)
		{
			_timer -= Time.deltaTime;
			// Fill drains from 1 to 0; with a 5 second total it reads 0.6 after 2 seconds.
			_imageTimer.fillAmount = _timer / _totalTime;
			if (_timer < 0f)
			{
				Close();
			}
		}
	}

	/// <summary>
	/// With at least one life, only the spend-a-life button shows. With none, the video shows when
	/// an ad is ready and the setting allows it. The buy button shows while it has been pushed
	/// fewer than 5 times, or always when there is no video.
	/// </summary>
	private void setButtons()
	{
		int lives = Configuration.Instance.Bike.GetLives();
		bool hasLives = lives >= 1;
		bool showVideo = BxWrapper.Instance.IsRewardedAdAvailableToShow() && Configuration.Instance.Pushiap.GetShowRewardedRevives();
		bool showBuyLives = Configuration.Instance.Pushiap.RevivesPushedTimes < 5;
		if (hasLives)
		{
			showBuyLives = false;
			showVideo = false;
		}
		else if (!showVideo)
		{
			showBuyLives = true;
		}
		_BuyLivesButton.SetActive(showBuyLives);
		_ReviveLivesButton.SetActive(hasLives);
		_VideoButton.SetActive(showVideo);
		// Every showing of the buy button counts toward that limit, including reruns after a
		// purchase attempt.
		if (showBuyLives)
		{
			Configuration.Instance.Pushiap.RevivesPushedTimes++;
		}
		// When only one of the buy and video buttons remains, it is moved to x = 0 to centre it.
		if (!showVideo)
		{
			Vector3 localPosition = _BuyLivesButton.transform.localPosition;
			localPosition.x = 0f;
			_BuyLivesButton.transform.localPosition = localPosition;
		}
		else
		{
			Configuration.Instance.Pushiap.ResetReviveRewardedPlayedTimes();
		}
		if (!showBuyLives)
		{
			Vector3 videoLocalPosition = _VideoButton.transform.localPosition;
			videoLocalPosition.x = 0f;
			_VideoButton.transform.localPosition = videoLocalPosition;
		}
	}

	public void GoBuyReviveLives()
	{
		if (_active)
		{
			_ReviveLivesButton.SetActive(value: false);
			_BuyLivesButton.SetActive(value: false);
			_VideoButton.SetActive(value: false);
			// The timer stops so the countdown cannot close the screen while the purchase is
			// pending.
			_timerActive = false;
			MyStore.Instance.BuyIAPProduct(eStoreId.Revives, buyCallback);
			NortaVoController.Instance.ButtonPress("BuyReviveLives");
		}
	}

	private void buyCallback(bool p)
	{
		if (p)
		{
			Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_iap, "UiRevive", eAnalyticsEvent.event_iap.ToString(), "Buy " + eStoreId.Revives, GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType().ToString());
			// On success the pack's lives are added, so the setButtons call below then shows the
			// spend-a-life button.
			Configuration.Instance.Bike.SetLives(Configuration.Instance.Bike.GetLives() + PushiapManager.Instance.GetRevivePackLives());
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtBuySucces"), Language.LanguageSettings.GetString("txtBuyDescription"), popupCallback);
		}
		else
		{
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtError"), Language.LanguageSettings.GetString("txtErrorDescription"), popupCallback);
		}
		setButtons();
	}

	private void popupCallback(bool p)
	{
		_active = true;
		// Closing either purchase popup restarts the countdown from its full length.
		InitTimer();
	}

	public void GoReviveLives()
	{
		if (_active)
		{
			_ReviveLivesButton.SetActive(value: false);
			_VideoButton.SetActive(value: false);
			Configuration.Instance.Bike.SetLives(Configuration.Instance.Bike.GetLives() - 1);
			Revive();
			NortaVoController.Instance.LevelRevive("Lives");
			NortaVoController.Instance.ButtonPress("ReviveLives");
		}
	}

	public void GoReviveVideo()
	{
		if (_active)
		{
			_ReviveLivesButton.SetActive(value: false);
			_VideoButton.SetActive(value: false);
			// The timer stops while the ad plays; onAdRewardedClosed decides what follows.
			_timerActive = false;
			Adunion4Unity.Instance.ShowVideoAd("14");
			AdVedioCallBack.Instance.SetCallback(onAdRewardedClosed);
		}
	}

	private void Revive()
	{
		GuiManager.Instance.DestroyGui(base.gameObject);
		Game.Instance.setRevive();
	}

	public void Close()
	{
		if (_active)
		{
			// Cleared first, so a timer expiry or Escape arriving afterwards cannot end the game
			// twice.
			_active = false;
			Game.Instance.setGameState(eGameState.end);
			GuiManager.Instance.DestroyGui(base.gameObject);
			if (_callback != null)
			{
				_callback();
			}
			NortaVoController.Instance.ButtonPress("closeRevive");
			NortaVoController.Instance.LevelDie(Game.Instance.getGameMode().ToString());
		}
	}

	public void onAdRewardedClosed(bool value)
	{
		if (value)
		{
			Revive();
			Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_reward, "UiRevive", eAnalyticsEvent.event_reward.ToString(), "WatchReward", "RewardAd", 1);
			Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_reward, eCustomDimension.rewarded_viewed, "1");
		}
		else
		{
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtPackRewarded"), Language.LanguageSettings.GetString("txtRewardedError"), RewardedAdPopupCallback);
		}
	}

	public void RewardedAdPopupCallback(bool value)
	{
		// After a failed ad the countdown resumes from the time left, not from full length, and
		// only the video button returns.
		_active = true;
		_timerActive = true;
		_VideoButton.SetActive(value: true);
	}
}
