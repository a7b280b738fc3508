/*
 * Fills one store entry with localized text, an icon, a quantity and a price for a store item,
 * then runs the purchase, starter-pack dialog or rewarded-video flow when its buttons are pressed.
 * createButton must run first, because it sets ItemType, the cached coin amount, the starter-pack
 * flag and the countdown end that Update, Buy and the callbacks read later. While a purchase or
 * starter-pack dialog is open, the UiStore found in the scene is set inactive, and Buy and
 * WatchVideo do nothing until a callback sets it active again. A successful purchase or watched
 * video grants coins or lives, sends an analytics event, refreshes the store and opens a pop-up.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Language;

public class ButtonStoreObj : MonoBehaviour
{
	[SerializeField]

	private Text _text;

	[SerializeField]

	private Text _quantity;

	[SerializeField]

	private Text _price;

	[SerializeField]

	private Text _buy;

	[SerializeField]

	private Text _watch;

	[SerializeField]

	private Image _icon;

	[SerializeField]

	private Image _removeAdsIcon;

	[SerializeField]

	private Image _x2Icon;

	/// <summary>
	/// Indexed by the integer value of the item type in createButton, so its order must match
	/// eStoreId for every type that is shown with _icon.
	/// </summary>
	[SerializeField]

	private Sprite[] _iconList;

	[SerializeField]

	private GameObject _quantityContainer;

	[SerializeField]

	private Sprite _quantityYellow;

	[SerializeField]

	private Sprite _quantityRed;

	[SerializeField]

	private GameObject _offerNotice;

	[SerializeField]

	private GameObject _button;

	[SerializeField]

	private GameObject _buttonVideo;

	/// <summary>
	/// Overwritten by createButton, so the serialized value only matters before that call.
	/// </summary>
	[SerializeField]

	private int _index;

	private eStoreId _itemType;

	private UiStore _uiStore;

	private bool _isStarterPack;

	/// <summary>
	/// Set only for starter packs; Update counts down to this moment.
	/// </summary>
	private DateTime _finishTime;

	private DateTime _initTime;

	/// <summary>
	/// Pack coin amount cached in createButton and granted later by buyCallback and
	/// onAdRewardedClosed.
	/// </summary>
	private int _coins;

	private bool _viewingVideoReward;

	public eStoreId ItemType
	{
		get
		{
			return _itemType;
		}
		set
		{
			_itemType = value;
		}
	}

	/// <summary>
	/// Looks the store up on every call rather than using _uiStore; if no UiStore exists, nothing
	/// happens.
	/// </summary>
	private void ActiveStore(bool active)
	{
		UiStore uiStore = UnityEngine.Object.FindObjectOfType<UiStore>();
		if (uiStore != null)
		{
			uiStore.Active = active;
		}
	}

	/// <summary>
	/// Defaults to true when no UiStore is found, so Buy and WatchVideo still work without a store
	/// in the scene.
	/// </summary>
	private bool IsStoreActive()
	{
		bool result = true;
		UiStore uiStore = UnityEngine.Object.FindObjectOfType<UiStore>();
		if (uiStore != null)
		{
			result = uiStore.Active;
		}
		return result;
	}

	private void RefreshStore()
	{
		UiStore uiStore = UnityEngine.Object.FindObjectOfType<UiStore>();
		if (uiStore != null)
		{
			uiStore.Refresh();
		}
	}

	public void createButton(string pName, eStoreId pItemType, UiStore pUiStore, int pIndex)
	{
		_button.SetActive(true);
		_buttonVideo.SetActive(false);
		_offerNotice.SetActive(false);
		ItemType = pItemType;
		// Remove-ads entries show no quantity; the x2 multiplier branch below hides it as well.
		_quantityContainer.SetActive(ItemType != eStoreId.RemoveAds);
		_quantityContainer.GetComponent<Image>().sprite = _quantityYellow;
		_coins = PushiapManager.Instance.GetPackCoins(pItemType);
		if (ItemType != eStoreId.RemoveAds)
		{
			if (ItemType != eStoreId.MultiplicadorCoins)
			{
				_icon.sprite = _iconList[(int)ItemType];
				_icon.gameObject.SetActive(true);
				_removeAdsIcon.gameObject.SetActive(false);
			}
			else
			{
				_icon.gameObject.SetActive(false);
				_removeAdsIcon.gameObject.SetActive(false);
				_x2Icon.gameObject.SetActive(true);
				_quantityContainer.SetActive(false);
			}
		}
		else
		{
			_icon.gameObject.SetActive(false);
			_removeAdsIcon.gameObject.SetActive(true);
		}
		// Default label; starter packs replace it with more-info text, because Buy opens a dialog
		// for them instead of buying directly.
		_buy.text = LanguageSettings.GetString("txtBuy");
		ProductIAP product = MyStore.Instance.FindProduct(ItemType);
		switch (ItemType)
		{
		// The rewarded pack swaps the buy button for the video button, which is shown only if an
		// ad is ready when createButton runs and is not checked again afterwards.
		case eStoreId.PackRewarded:
			_text.text = LanguageSettings.GetString("txtPackRewarded");
			_watch.text = LanguageSettings.GetString("txtWatchRewarded");
			_button.SetActive(false);
			if (BxWrapper.Instance.IsRewardedAdAvailableToShow())
			{
				_buttonVideo.SetActive(true);
			}
			break;
		case eStoreId.PackCoins1:
			_text.text = LanguageSettings.GetString("txtPackCoins1");
			_buy.text = LanguageSettings.GetString("txtBuy");
			break;
		case eStoreId.PackCoins2:
			_text.text = LanguageSettings.GetString("txtPackCoins2");
			_buy.text = LanguageSettings.GetString("txtBuy");
			break;
		case eStoreId.PackCoins3:
			_text.text = LanguageSettings.GetString("txtPackCoins3");
			_buy.text = LanguageSettings.GetString("txtBuy");
			break;
		case eStoreId.PackCoins4:
			_text.text = LanguageSettings.GetString("txtPackCoins4");
			_buy.text = LanguageSettings.GetString("txtBuy");
			break;
		case eStoreId.StarterPack1:
			_text.text = LanguageSettings.GetString("txtStarter1");
			_buy.text = LanguageSettings.GetString("txtMoreInfo");
			break;
		case eStoreId.StarterPack2:
			_text.text = LanguageSettings.GetString("txtStarter2");
			_buy.text = LanguageSettings.GetString("txtMoreInfo");
			break;
		case eStoreId.RemoveAds:
			_text.text = LanguageSettings.GetString("txtRemoveAds");
			_buy.text = LanguageSettings.GetString("txtBuy");
			break;
		case eStoreId.Revives:
			_text.text = LanguageSettings.GetString("txtRevivesItem");
			_buy.text = LanguageSettings.GetString("txtBuy");
			break;
		case eStoreId.MultiplicadorCoins:
			_text.text = LanguageSettings.GetString("txtCoinsx2Desc").ToUpper();
			_buy.text = LanguageSettings.GetString("txtBuy");
			break;
		}
		// Revives puts the pack's lives into a localized template; every other type shows the coin
		// count, which Update overwrites every frame for starter packs.
		if (ItemType == eStoreId.Revives)
		{
			_quantity.text = string.Format(LanguageSettings.GetString("txtQuantityPackLives"), PushiapManager.Instance.GetRevivePackLives());
		}
		else
		{
			_quantity.text = _coins.ToString();
		}
		// An item type whose numeric value is zero gets no price text; every other type asks
		// Adunion4Unity for a price by its integer value.
		if (pItemType != 0)
		{
			_price.text = Adunion4Unity.Instance.getPrice((int)pItemType);
		}
		else
		{
			_price.text = string.Empty;
		}
		_index = pIndex;
		// For starter packs, the flag makes Update replace the quantity with a countdown and makes
		// Buy open UiPushIap instead of the store purchase.
		if (ItemType == eStoreId.StarterPack1 || ItemType == eStoreId.StarterPack2)
		{
			_isStarterPack = true;
			_quantityContainer.GetComponent<Image>().sprite = _quantityRed;
			_finishTime = Configuration.Instance.Pushiap.GetStoreStarterPackLimitTime();
			_offerNotice.SetActive(true);
		}
		_uiStore = pUiStore;
	}

	/// <summary>
	/// With 1 day 3 h 20 m left the text is "1d 3h 20m "; with less than a day it is "3h 20m ";
	/// once the time has passed it reads "0h 0m " rather than negative parts.
	/// </summary>
	private void Update()
	{
		if (_isStarterPack)
		{
			TimeSpan timeSpan = _finishTime - DateTime.Now;
			string text = string.Empty;
			text = ((timeSpan.Days <= 0) ? (timeSpan.Hours + "h " + timeSpan.Minutes + "m ") : (timeSpan.Days + "d " + timeSpan.Hours + "h " + timeSpan.Minutes + "m "));
			if (timeSpan.TotalMinutes <= 0.0)
			{
				text = "0h 0m ";
			}
			_quantity.text = text;
		}
	}

	/// <summary>
	/// The store is deactivated before the purchase or dialog opens, so further taps do nothing
	/// until a callback reactivates it.
	/// </summary>
	public void Buy()
	{
		if (IsStoreActive())
		{
			ActiveStore(active: false);
			if (_isStarterPack)
			{
				GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>().SetPack(ItemType, PushStarterCallback);
			}
			else
			{
				MyStore.Instance.BuyIAPProduct(ItemType, buyCallback);
			}
		}
	}

	/// <summary>
	/// Unlike Buy, this does not deactivate the store; the reward is handled in onAdRewardedClosed,
	/// which is registered right after the ad is requested.
	/// </summary>
	public void WatchVideo()
	{
		if (IsStoreActive())
		{
			Adunion4Unity.Instance.ShowVideoAd("14");
			AdVedioCallBack.Instance.SetCallback(onAdRewardedClosed);
		}
	}

	/// <summary>
	/// Reactivates the store in both cases; only success moves on to the UiMotoSelection screen.
	/// </summary>
	private void PushStarterCallback(bool p)
	{
		ActiveStore(active: true);
		if (p)
		{
			GuiManager.Instance.ChangeGui("UiMotoSelection");
		}
	}

	/// <summary>
	/// Reactivates the store first, whatever the result. On success, Revives adds the pack's lives
	/// to the current lives, while every other type grants the cached _coins as coin1.
	/// </summary>
	private void buyCallback(bool p)
	{
		ActiveStore(active: true);
		if (p)
		{
			Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_iap, "UiStore", eAnalyticsEvent.event_iap.ToString(), "Buy " + ItemType, GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType().ToString());
			_button.SetActive(true);
			if (ItemType == eStoreId.Revives)
			{
				Configuration.Instance.Bike.SetLives(Configuration.Instance.Bike.GetLives() + PushiapManager.Instance.GetRevivePackLives());
			}
			else
			{
				MyStore.Instance.GiveCoins(_coins, eCurrency.coin1);
			}
			RefreshStore();
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtBuySucces"), LanguageSettings.GetString("txtBuyDescription"), null);
		}
		else
		{
			_button.SetActive(true);
			Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_iap, "UiStore", eAnalyticsEvent.event_iap.ToString(), "Cancel/Error Buy " + ItemType, GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType().ToString());
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtErrorDescription"), null);
		}
	}

	/// <summary>
	/// On success, grants the cached coins and reports the reward. In both cases the store stays
	/// inactive until the pop-up closes and RewardedAdPopupCallback runs.
	/// </summary>
	public void onAdRewardedClosed(bool value)
	{
		_viewingVideoReward = false;
		if (value)
		{
			MyStore.Instance.GiveCoins(_coins, eCurrency.coin1);
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtPackRewarded"), LanguageSettings.GetString("txtRewardedOK"), RewardedAdPopupCallback);
			Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_reward, "UiStore", eAnalyticsEvent.event_reward.ToString(), "WatchReward", "RewardAd", 1);
			Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_reward, eCustomDimension.rewarded_viewed, "1");
		}
		else
		{
			GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtPackRewarded"), LanguageSettings.GetString("txtRewardedError"), RewardedAdPopupCallback);
		}
	}

	/// <summary>
	/// Ignores its argument; closing the pop-up always reactivates and refreshes the store.
	/// </summary>
	public void RewardedAdPopupCallback(bool _bool)
	{
		ActiveStore(active: true);
		RefreshStore();
	}
}
