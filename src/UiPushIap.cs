using System;
using UnityEngine;
using UnityEngine.UI;
using Language;

/// <summary>
/// The pack offer popup (prefab "UiPushIap"), pushed after races and from the pause menu, or opened
/// by the x2 button of the game over screen. A starter pack shows through StarterPackLabels, Remove
/// Ads through PushRemoveAdsLabels, and every other pack on the pack panel with its coins or lives.
/// Buy pays through MyStore.BuyIAPProduct; the rewarded pack plays a video instead. The callback
/// gets true once the pack is granted and false when the popup is closed without it.
/// </summary>
public class UiPushIap : MonoBehaviour
{
    [SerializeField] private StarterPackLabels _starterPackLabels;
    [SerializeField] private PushRemoveAdsLabels _removeAdsLabels;
    [SerializeField] private GameObject _packPanel;
    [SerializeField] private Text _title;
    [SerializeField] private Text _quantity;
    [SerializeField] private Text _price;
    [SerializeField] private GameObject _btnBuy;
    [SerializeField] private GameObject _btnWatch;

    private eStoreId _pack;
    private Action<bool> _callback;
    private bool _reloadBack;
    /// <summary>
    /// Cleared while a purchase or a video is pending and once the popup is closing, so taps then do
    /// nothing.
    /// </summary>
    private bool _active = true;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
        {
            Close();
        }
    }

    /// <summary>
    /// Shows the pack and records the offer as shown. With reloadBack the screen right behind the
    /// popup is built again when it closes, so it shows what the pack granted.
    /// </summary>
    public void SetPack(eStoreId pack, Action<bool> cb = null, bool reloadBack = false)
    {
        _pack = pack;
        _callback = cb;
        _reloadBack = reloadBack;

        bool starter = (pack == eStoreId.StarterPack1) || (pack == eStoreId.StarterPack2);
        _starterPackLabels.gameObject.SetActive(starter);
        _removeAdsLabels.gameObject.SetActive(pack == eStoreId.RemoveAds);
        _packPanel.SetActive(!starter && (pack != eStoreId.RemoveAds));
        _btnBuy.SetActive(pack != eStoreId.PackRewarded);
        _btnWatch.SetActive(pack == eStoreId.PackRewarded);

        if (starter)
        {
            _starterPackLabels.SetPack(pack);
            Configuration.Instance.Pushiap.SetStarterPackPushed();
        }
        else
        {
            if (pack != eStoreId.RemoveAds)
            {
                SetPackLabels();
            }
            // The x2 offer is opened by the player from the game over screen, not pushed, so it
            // leaves the push timers alone.
            if (pack != eStoreId.MultiplicadorCoins)
            {
                Configuration.Instance.Pushiap.SetPushIapShowed();
            }
        }
    }

    void SetPackLabels()
    {
        switch (_pack)
        {
            case eStoreId.PackRewarded: _title.text = LanguageSettings.GetString("txtPackRewarded"); break;
            case eStoreId.PackCoins1: _title.text = LanguageSettings.GetString("txtPackCoins1"); break;
            case eStoreId.PackCoins2: _title.text = LanguageSettings.GetString("txtPackCoins2"); break;
            case eStoreId.PackCoins3: _title.text = LanguageSettings.GetString("txtPackCoins3"); break;
            case eStoreId.PackCoins4: _title.text = LanguageSettings.GetString("txtPackCoins4"); break;
            case eStoreId.Revives: _title.text = LanguageSettings.GetString("txtRevivesItem"); break;
            case eStoreId.MultiplicadorCoins: _title.text = LanguageSettings.GetString("txtCoinsx2Desc").ToUpper(); break;
        }

        // The x2 pack grants no quantity of its own, so it shows none.
        _quantity.gameObject.SetActive(_pack != eStoreId.MultiplicadorCoins);
        if (_pack == eStoreId.Revives)
        {
            _quantity.text = string.Format(LanguageSettings.GetString("txtQuantityPackLives"), PushiapManager.Instance.GetRevivePackLives());
        }
        else
        {
            _quantity.text = PushiapManager.Instance.GetPackCoins(_pack).ToString("n0") + " " + LanguageSettings.GetString("txtCoins");
        }

        // The rewarded pack is free.
        _price.text = (_pack == eStoreId.PackRewarded) ? string.Empty : Adunion4Unity.Instance.getPrice((int)_pack);
    }

    public void Buy()
    {
        if (!_active)
        {
            return;
        }
        _active = false;
        SoundControllerUI.Instance.playButtonSound();
        MyStore.Instance.BuyIAPProduct(_pack, buyCallback);
        NortaVoController.Instance.ButtonPress("PushIapBuy" + _pack.ToString());
    }

    public void WatchVideo()
    {
        if (!_active)
        {
            return;
        }
        _active = false;
        SoundControllerUI.Instance.playButtonSound();
        Adunion4Unity.Instance.ShowVideoAd("14");
        AdVedioCallBack.Instance.SetCallback(onAdRewardedClosed);
        NortaVoController.Instance.ButtonPress("PushIapWatch");
    }

    /// <summary>
    /// A failed purchase grants nothing and leaves the offer open behind the error popup.
    /// </summary>
    void buyCallback(bool p)
    {
        if (p)
        {
            Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_iap, "UiPushIap", eAnalyticsEvent.event_iap.ToString(), "Buy " + _pack, GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType().ToString());
            GivePack();
            Configuration.Instance.Pushiap.SetIapBought();
            Finish();
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtBuySucces"), LanguageSettings.GetString("txtBuyDescription"), null);
            RunCallback(true);
        }
        else
        {
            _active = true;
            Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_iap, "UiPushIap", eAnalyticsEvent.event_iap.ToString(), "Cancel/Error Buy " + _pack, GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType().ToString());
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtErrorDescription"), null);
        }
    }

    /// <summary>
    /// Grants what the bought pack holds; MyStore.BuyIAPProduct has already marked its product
    /// bought.
    /// </summary>
    void GivePack()
    {
        switch (_pack)
        {
            case eStoreId.StarterPack1:
            case eStoreId.StarterPack2:
                PushiapManager.Instance.GiveStarterPack(_pack);
                break;
            case eStoreId.Revives:
                Configuration.Instance.Bike.SetLives(Configuration.Instance.Bike.GetLives() + PushiapManager.Instance.GetRevivePackLives());
                break;
            case eStoreId.RemoveAds:
                Configuration.Instance.SetAdsDisabled();
                break;
            case eStoreId.MultiplicadorCoins:
                // Bought is all it takes: the score and reward code double coins while it is.
                break;
            default:
                MyStore.Instance.GiveCoins(PushiapManager.Instance.GetPackCoins(_pack), eCurrency.coin1);
                break;
        }
    }

    void onAdRewardedClosed(bool value)
    {
        if (value)
        {
            MyStore.Instance.GiveCoins(PushiapManager.Instance.GetPackCoins(eStoreId.PackRewarded), eCurrency.coin1);
            Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_reward, "UiPushIap", eAnalyticsEvent.event_reward.ToString(), "WatchReward", "RewardAd", 1);
            Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_reward, eCustomDimension.rewarded_viewed, "1");
            Finish();
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtPackRewarded"), LanguageSettings.GetString("txtRewardedOK"), null);
            RunCallback(true);
        }
        else
        {
            _active = true;
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtPackRewarded"), LanguageSettings.GetString("txtRewardedError"), null);
        }
    }

    public void Close()
    {
        if (!_active)
        {
            return;
        }
        SoundControllerUI.Instance.playButtonSound();
        Finish();
        RunCallback(false);
    }

    /// <summary>
    /// Removes the popup and, with reloadBack, builds the screen right behind it again in its place.
    /// </summary>
    void Finish()
    {
        _active = false;
        GameObject back = null;
        if (_reloadBack)
        {
            // The screen right behind is the one nearest the front after this popup: the lowest z.
            foreach (GameObject gui in GameObject.FindGameObjectsWithTag("Gui"))
            {
                if (gui != gameObject && (back == null || gui.transform.position.z < back.transform.position.z))
                {
                    back = gui;
                }
            }
        }

        GuiManager.Instance.DestroyGui(gameObject);

        if (back != null)
        {
            string backName = back.name;
            GuiManager.Instance.DestroyGui(back);
            GuiManager.Instance.AddGui(backName);
        }
    }

    void RunCallback(bool bought)
    {
        if (_callback != null)
        {
            _callback(bought);
        }
    }
}
