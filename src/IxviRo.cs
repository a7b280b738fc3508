using System.Collections.Generic;
using System;
using UnityEngine;
using AlbeTix.IxviRo.CrossPromotion;
using System.Xml;

/// <summary>
/// Singleton facade over the device plugin (events, ads, rate, cross-promotion); some members
/// return fixed defaults.
/// </summary>
public class IxviRo : MonoBehaviour
{
	private const string XML_RESOURCES_PATH = "/Plugins/Android/BxResources/res/";
	private const string XML_FILENAME = "string.xml";

	static IxviRo s_instance;

	string _xmlFolder = string.Empty;

	// Default language support 

	string _defaultLanguage = "es";

	// XML Support

	private XmlDocument _xmlDocument;

	// Share text

	string _data = string.Empty;

	// Debugging

	[SerializeField]
	bool m_debug = false;

	public bool Debugging { 
		get {
			return m_debug;
		}
		set {
			m_debug = value;
		}
	}

	// Ad frecuency handling

	float m_adFrecuency = 1f;

	// Prompt

	System.Action<bool> m_promptCallback;

	// Get coins handling

	[SerializeField]
	bool isBannerShowAvailable = true;

	[SerializeField]
	bool _IsGetCoinsAvailable = true;

	System.Action<bool> m_getCoinsAdClosedCallback;

	// Reward handling

	[SerializeField]
	bool _isRewardAdAvailableToShow = true;

	// Daily Rewards

	[SerializeField]
	bool _IsDailyRewardAvailable = true;

	[SerializeField]
	string _DailyRewardId = "dia3";

	List<IBXListener> _bxListeners;

	bool _crossPromotionInitialized = false;

	[SerializeField]
	bool m_rewardedCompleted = false;

	AndroidJavaObject ixviRo;

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <returns>The instance.</returns>
	public static IxviRo GetInstance() 
	{
		return s_instance;
	}

	/// <summary>
	/// Raises the load event. Called from IxviRoScene
	/// </summary>
	public void OnLoaded() {
		Adunion4Unity.Instance.ShowFullScreenAd(Adunion4Unity.KeySpot[0]);
		onAdLoadClosedResult();
	}
		
	void Awake()
	{
		// The first instance to wake becomes the singleton; any later copy destroys its whole
		// GameObject.
		if (s_instance == null) 
		{
			s_instance = this;
			Initialize ();
		} 
		else
		{
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Initialize this instance.
	/// </summary>
	void Initialize() 
	{
		_bxListeners = new List<IBXListener>();
		// Initialize overwrites the field defaults, so the language starts as an empty string
		// rather than "es".
		_defaultLanguage = string.Empty;
		_xmlFolder = string.Empty;
		_data = string.Empty;

		_xmlDocument = null;
	
		_crossPromotionInitialized = false;

		ixviRo = new AndroidJavaObject("com.bridadex.IxviRo");
	}
		
	void Start() 
	{
		InitCrossPromotion (); // Only once

	}

	public void EnterGame()
	{
	}   

    public void ExitGame()
	{

    }


    public void ShowNativeAd()
	{

	}

	public void HideNativeAd()
	{
		// Hiding the native ad and hiding the banner both close the same banner.
		Adunion4Unity.Instance.CloseBanner();
	}

	public void HideBanner(){
		Adunion4Unity.Instance.CloseBanner();
	}

	public bool IsBannerShowAvailable{
		get{
			return isBannerShowAvailable;
		}
		set{
			isBannerShowAvailable = value;
		}
	}

    public bool IsBannerShowing()
	{
        return false;

    }

	public void SetBannerPosition(int position){
		// The position is passed straight to ShowBanner, so setting a position also shows the
		// banner.
		Adunion4Unity.Instance.ShowBanner (position);
	}

	/// <summary>
	/// Raises the win event. Called from some game's code, just to send information to Analytics module
	/// </summary>
	public void OnWin() {}

	/// <summary>
	/// Raises the lose event. No lose ad is shown here, so it closes at once: BxWrapper runs the
	/// callback it was handed, once.
	/// </summary>
	public void OnLose() { onAdLoseClosedResult(); }

	/// <summary>
	/// Raises the lose event. Called from some game's code, just to send information to Analytics module
	/// </summary>
	public void OnLose(bool onInGameExit) {
    }

	/// <summary>
	/// Raises the event to trigger a Custom event in Analytics module
	/// </summary>
	public void OnCustomEvent() {

    }

	public void OnMoreGames()
	{
	}


	/// <summary>
	/// Raises the application exit event.
	/// </summary>
	public void OnApplicationExit() {

    }

	public void OnPurchaseCompleted() {
		
	}

	/// <summary>
	/// Determines whether the application is with ADs or not
	/// </summary>
	/// <returns><c>true</c> if is ads enabled; otherwise, <c>false</c>.</returns>
	public bool IsAdsEnabled() {
        return PlayerPrefs.GetInt(Common.keyAdsEnabled, 1) == 1;
    }

	public bool IsGetCoinsAvailable() {
		return false;
    }

	public void GetCoinsPressed(System.Action<bool> callback) 
	{
	}

	// Aldero call back method for get coins

	void OnGetCoinsAdClosed(string param) {
		if (m_getCoinsAdClosedCallback != null) {
			// bool.Parse throws unless the string is "true" or "false", ignoring case and
			// surrounding whitespace.
			m_getCoinsAdClosedCallback(bool.Parse(param));
		}
	}

	/// <summary>
	/// Sets the ad reward (amount of points/coins to add after ad rewarded completion)
	/// </summary>
	/// <param name="reward">Reward.</param>
	public void SetAdReward(int reward) {

	}

	/// <summary>
	/// Determines whether there is a rewarded ad ready to show.
	/// </summary>
	/// <returns><c>true</c> if is rewarded ad available to show; otherwise, <c>false</c>.</returns>
	public bool IsRewardedAdAvailableToShow() {
        return true;
	}

	/// <summary>
	/// Shows the rewarded ad.
	/// </summary>
	/// <param name="action">Callback invoked when ad is completed and closed</param>
	public void ShowRewardedAd(string action) {

	}

	public bool IsAdRewardAvailable() {
        return true;
	}

	public int GetAdReward() {
        return -1;
	}

	/// <summary>
	/// Sets a value to indicate if show ADs in the game
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	/// <remarks>The saved flag IsAdsEnabled reads is written by Configuration.SetAdsDisabled, not
	/// here: InitGame turns ads off for every start-up through this call.</remarks>
	public void SetAdsEnabled(bool enabled) {
    }

	public void SaveScreen(string screen)
	{
		ixviRo.Call("saveScreen", screen);
	}

	public void SaveEvent(string category, string action, string label, long value)
	{
		ixviRo.Call("saveEvent", category, action, label, value);
	}

	public void SaveCustomDimension(int dimension, string dimensionvalue)
	{
		ixviRo.Call("saveCustomDimension", dimension, dimensionvalue);
	}

	public void SaveCustomDimension(string screen, int dimension, string dimensionvalue)
	{
		ixviRo.Call("saveCustomDimension", screen, dimension, dimensionvalue);
	}

	public void Rate(string url)
	{
		Application.OpenURL(url);
	}

	public int IsRateAvailable()
	{
        return 0;
	}

	public void HasRated()
	{

	}

	/// <summary>
	/// Forces the Rate dialog to be shown
	/// </summary>
	public bool ShowRate()
	{
		return true;
	}

	public void SendFeedback()
	{

	}

	public void Share(string subject, string message)
	{

	}

	public void ShowGooglePlus()
	{
	
	}

	public void HideGooglePlus()
	{

	}

	public void GPGLogin()
	{
	}

	public bool IsGPGAuthenticated()
	{
		return false;
	}

	private void InitCrossPromotion() {
		if (_crossPromotionInitialized || CrossPromotionManager.GetInstance() == null) return;
		_crossPromotionInitialized = true;
		// GAME_CROSSPROMOTION_SERVER, when set, stands for the images' server (a server on this machine).
		string server = System.Environment.GetEnvironmentVariable("GAME_CROSSPROMOTION_SERVER");
		CrossPromotionManager.GetInstance().SetAds(string.IsNullOrEmpty(server) ? Common.CrossPromotionString : Common.CrossPromotionString.Replace(Common.CrossPromotionServer, server));
	}

	// ------------------------------------------------------------------------
	// NOTIFICATIONS
	// ------------------------------------------------------------------------
	/// <summary>
	/// Sets a native game notification
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="description">Description.</param>
	/// <param name="time">Time (seconds).</param>
	/// <param name="priority">Priority.</param>
	/// <param name="repeats">Time (seconds), after each repetition.</param>
	public void SetGameNotification(string title, string description, int time, int priority, int repeats, string iconName) {
		
	}

	// Minimal
	public void SetGameNotification(string title, string description, int time, int priority) {
		
	}

    public void SetGameNotificationActive(bool aActive)
    {
	}

    public void ClearGameNotifications()
	{

	}

	// ------------------------------------------------------------------------
	// DAILY REWARDS
	// ------------------------------------------------------------------------
    public void DailyRewardInit(bool aNotificate)
	{

	}

	public bool IsDailyRewardAvailable() {
        return true;
	}

	public string GetDailyRewardId() {
        return null;
	}

	public int GetDailyRewardValue() {
        return -1;
	}

	public string GetDailyRewardTitle() {
        return null;
	}

	public string GetDailyRewardDescription() {
        return null;
	}

	public void ShowCustomAd()
	{
    }

	public bool CanShowCustomAd()
	{
        return false;
    }
		
	public void HideCustomAd()
	{
    }

	/// <summary>
	/// Gets the language value.
	/// </summary>
	/// <returns>The language value.</returns>
	/// <param name="property">Property.</param>
	/// <param name="langId">Lang identifier, like "en", "es".</param>
	/// <param name="defaultValue">Default value.</param>
	public string GetLanguageValue(string property, string langId, string defaultValue)
	{
		return string.Empty;
	}

	public string GetLanguageValue(string property)
	{
        return null;
	}

	/// <summary>
	/// Retrieves the current application language
	/// </summary>
	/// <returns>The application language.</returns>
	public string GetApplicationLanguage()
	{
        return null;
	}

	/// <summary>
	/// Sets the application language.
	/// </summary>
	/// <param name="aLanguage">A language. Like "en", "es", ...</param>
	public void SetApplicationLanguage(string aLanguage)
	{
	}

	/// <summary>
	/// Show the game services leaderboard
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void GPGShowLeaderboard(string id)
	{
	}

	public void GPGShowLeaderboards()
	{
	}

	public void GPGReportScore(long score, string id)
	{
	}

	public void GPShowAchievements()
	{
	}

	public void GPUnlockAchievement(string aAchievementId)
	{
	}

	public void GPUnlockIncrementalAchievement(string aAchievementId, int aIncrement)
	{
	}

	public string GetStringProperty(string property, string defaultValue)
	{
        return defaultValue;
	}

	public int GetIntProperty(string property, int defaultValue)
	{
        return 0;
	}
		

	public void Prompt(string title, string msg, System.Action<bool> callback)
	{
	}

	void OnPromptResult(string param) {
		if (m_promptCallback != null) {
			m_promptCallback(bool.Parse(param));
		}
	}

	// ------------------------------------------------------------------------
	// LISTENERS
	// ------------------------------------------------------------------------

	public void AddListener(IBXListener aListener)
	{
		// Duplicates are not checked, so adding a listener twice makes it receive each event
		// twice.
		_bxListeners.Add(aListener);
	}

	public void RemoveListener(IBXListener aListener)
	{
		// Removing inside the foreach is only allowed because the loop breaks right after; only
		// the first matching entry is removed.
		foreach(IBXListener listener in _bxListeners)
		{
			if (listener == aListener)
			{
				_bxListeners.Remove(listener);
				break;
			}
		}
	}

	public void RemoveAllListener()
	{
		// Listeners throw if _bxListeners is null, which is the case on any copy destroyed in
		// Awake before Initialize ran.
		_bxListeners.Clear();
	}

	private void onAdLoadClosedResult()
	{
		foreach(IBXListener listener in _bxListeners)
		{
			listener.onAdLoadClosed();
		}
	}

	private void onAdWinClosedResult()
	{
		foreach(IBXListener listener in _bxListeners)
		{
			listener.onAdWinClosed();
		}
	}

	private void onAdLoseClosedResult()
	{
		foreach(IBXListener listener in _bxListeners)
		{
			listener.onAdLoseClosed();
		}
	}

	private void onAdExitClosedResult()
	{
		foreach(IBXListener listener in _bxListeners)
		{
			listener.onAdExitClosed();
		}
	}

	private void onAdRewardedClosedResult(string data)
	{
		// Only the exact lowercase string "true" counts as completed; any other value, including
		// "True", is false.
		m_rewardedCompleted = data.Equals("true");
		foreach(IBXListener listener in _bxListeners)
		{
			listener.onAdRewardedClosed(m_rewardedCompleted);
		}
	}

	private void onAdsServerRequestCompleted()
	{
		InitCrossPromotion();
	}

	// ------------------------------------------------------------------------
	// OTHERS
	// ------------------------------------------------------------------------

	public void SetAdFrecuency(float frecuency) 
	{
		if (m_debug) {
			Debug.Log (string.Format("IxviRo.SetAdFrecuency({0})", frecuency));
		}
		m_adFrecuency = frecuency;
	}


	// Private helper method, only used by Unity items

	private bool ShouldAdBeShownByFrecuency() 
	{
		float randomNumber = UnityEngine.Random.Range(0.0f, 1.0f);
		if (m_debug) {
			Debug.Log (string.Format("IxviRo.ShouldAdBeShownByFrecuency({0}, {1})", randomNumber, m_adFrecuency));
		}
		// With frequency 1 every roll passes; with 0.25 about one roll in four does; 0 passes only
		// when the roll is exactly 0.
		return (randomNumber <= m_adFrecuency);
	}

	public string GetCountry(string country){
		return null;
	}
}
