using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Thin facade over IxviRo. Each ad request stores one callback, and the matching listener method
/// fires it once and then clears it.
/// </summary>
public class BxWrapper : MonoBehaviour, IBXListener {

    private static BxWrapper s_instance;
    private OnRewardedAdClosedDelegate _OnRewardedAdClosedDelegate;
    private OnAdClosedDelegate _OnApplicationExit;
    private OnAdClosedDelegate _OnLose;
    private OnAdClosedDelegate _OnLoaded;
    private List<BxBannerType> _bannersLoadCompleted = new List<BxBannerType>();

    public static BxWrapper Instance {
        get {
            if (s_instance == null) {
                s_instance = FindObjectOfType<BxWrapper>();
            }
            return s_instance;
        }
    }

    /// <summary>
    /// Registering in Start and removing in OnDestroy assumes the IxviRo instance exists for this
    /// object's whole lifetime.
    /// </summary>
    void Start () {
        IxviRo.GetInstance().AddListener(this);
	}

    void OnDestroy() {
        IxviRo.GetInstance().RemoveListener(this);
    }

    void Update () {
    }

    public bool IsAdsEnabled()
    {
        bool result = IxviRo.GetInstance().IsAdsEnabled();

        return result;
    }

	public bool IsRewardedAdAvailableToShow()
	{
        return IxviRo.GetInstance().IsRewardedAdAvailableToShow();
	}

	/// <summary>
	/// Always returns true and does not consult IxviRo.
	/// </summary>
	public bool ShouldShowInterstitial()
	{
        Debug.Log("shouldShowInterstitial() - Agregar llamado a ixviro !!!!!!!");
		return true;
	}


	public void ShowRewardedAd(string action, OnRewardedAdClosedDelegate delegateMethod)
	{
        // Only one rewarded callback is held, so a second request before close replaces the first,
        // and only the last caller is notified.
        _OnRewardedAdClosedDelegate = delegateMethod;
        IxviRo.GetInstance().ShowRewardedAd(action);
	}



	public void SetAdsEnabled(bool aBool)
	{
		IxviRo.GetInstance().SetAdsEnabled(aBool);
		if (Main.Instance.DebugTools) {
			GuiManager.Instance.DestroyGui ("UiTestBanner");

			if (aBool) {
				GuiManager.Instance.AddGui ("UiTestBanner");
			}
		}
	}
    

    public void SetBannerPosition(int position)
    {
        IxviRo.GetInstance().SetBannerPosition(position);
    }

    /// <summary>
    /// Shows the banner at the top, where the game keeps it, unless IxviRo has banners off or the
    /// player removed the ads. Either way the load of that banner type ends here: loaded, or
    /// failed for lack of a banner to show.
    /// </summary>
    public void LoadBanner(BxBannerType bannerType)
    {
        if (IxviRo.GetInstance().IsBannerShowAvailable && Configuration.Instance.GetAdsEnabled()) {
            IxviRo.GetInstance().SetBannerPosition((int)BannerAd.Position.TOP);
        }
        if (!_bannersLoadCompleted.Contains(bannerType)) {
            _bannersLoadCompleted.Add(bannerType);
        }
    }

    /// <summary>
    /// True once LoadBanner has finished for that type, whether the banner loaded or failed.
    /// </summary>
    public bool IsBannerLoadCompleted(BxBannerType bannerType)
    {
        return _bannersLoadCompleted.Contains(bannerType);
    }

    public void OnApplicationExit(OnAdClosedDelegate delegateMethod)
    {
        _OnApplicationExit = delegateMethod;
        IxviRo.GetInstance().OnApplicationExit();
    }

    public void OnLose(OnAdClosedDelegate delegateMethod)
    {
        _OnLose = delegateMethod;
        IxviRo.GetInstance().OnLose();
    }
    
    public void OnLoaded(OnAdClosedDelegate delegateMethod)
    {
        _OnLoaded = delegateMethod;
        IxviRo.GetInstance().OnLoaded();
    }


    public void ShowNativeAd()
    {
        IxviRo.GetInstance().ShowNativeAd();
    }
    
    public void HideNativeAd()
    {
        IxviRo.GetInstance().HideNativeAd();
    }







    public void ExitGame()
    {
        IxviRo.GetInstance().ExitGame();
    }

    public void EnterGame()
    {
        IxviRo.GetInstance().EnterGame();
    }







    public void SendEvent (string category, string action, string label, int value = 0)
	{
		IxviRo.GetInstance().SaveEvent (category, action, label, value);
	}

	public void SendCustomDimension (int dimension, string dimensionvalue)
	{
		IxviRo.GetInstance().SaveCustomDimension (dimension, dimensionvalue);
	}



    public void SendScreen (string screen)
	{
		IxviRo.GetInstance().SaveScreen (screen);
	}

	public void Rate(string url)
	{
		IxviRo.GetInstance ().Rate (url);
	}

	public void Share(string subject, string message)
	{
		IxviRo.GetInstance ().Share (subject, message);
	}


    /// <summary>
    /// Returns the default without any lookup, so InactivityNotificationDays always resolves to its
    /// default.
    /// </summary>
    public int GetIntProperty(string propertyName, int defaultValue)
    {
        return defaultValue;
    }

	public string GetStringProperty(string propertyName, string defaultValue)
	{
		return IxviRo.GetInstance().GetStringProperty(propertyName, defaultValue);
	}






	public string GetCountry()
	{
		return IxviRo.GetInstance().GetCountry("not_setted");
	}







	/// <summary>
	/// The callback is cleared after running, so a later close with no new request does nothing.
	/// </summary>
	public void onAdLoadClosed()
	{
		if (_OnLoaded != null) {
			_OnLoaded();
		}
		_OnLoaded = null;
	}

	public void onAdWinClosed()
	{
	}

	public void onAdLoseClosed()
	{
		if (_OnLose != null) {
			_OnLose();
		}
		_OnLose = null;
	}

	public void onAdExitClosed()
	{
		if (_OnApplicationExit != null) {
			_OnApplicationExit();
		}
		_OnApplicationExit = null;
	}

	/// <summary>
	/// The bool from the ad service is passed straight to the caller, and the callback is cleared
	/// the same way as the others.
	/// </summary>
	public void onAdRewardedClosed(bool value)
	{
		if (_OnRewardedAdClosedDelegate != null) {
			_OnRewardedAdClosedDelegate(value);
		}
		_OnRewardedAdClosedDelegate = null;

	}
}
