using UnityEngine;

/// <summary>
/// Every reporting method sends its event to the native analytics plugin.
/// </summary>
public class JPBxAnalytics {

    static JPBxAnalytics s_instance;

    /// <summary>
    /// The native plugin: its class, and the instance the reporting methods call.
    /// </summary>
    private const string androidClassName = "com.bridadex.JPBXAnalytics";

    private AndroidJavaClass analyticsClass;
    private AndroidJavaObject analyticsInstance;
    private bool _debug = false;

    //Functions
    public bool Debug { set { _debug = value; } }

    /// <summary>
    /// Lazy singleton: the first access creates the object and calls Initialize. There is no
    /// locking, so only access from one thread keeps it to a single instance.
    /// </summary>
    public static JPBxAnalytics instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = new JPBxAnalytics();
                s_instance.Initialize();
            }
            return s_instance;
        }
    }


    void Initialize()
    {
        analyticsClass = new AndroidJavaClass(androidClassName);
        analyticsInstance = analyticsClass.CallStatic<AndroidJavaObject>("getInstance");
    }

    /// <summary>
    /// This is a plain class, not a MonoBehaviour, so Unity never calls this Start.
    /// </summary>
    private void Start()
    {

    }

    public void SetSendLog(bool value)
    {
        analyticsInstance.Call("setSendLog", value);
    }

 
    public void SetCountry(string value)
    {
        analyticsInstance.Call("setCountry", value);
    }

    /// <summary>
    /// The summary on the controller's wrapper gives the codes: 0 means no, 1 means yes, 2 means in
    /// ad.
    /// </summary>
    public void SetGPSSpender(int value)
    {
        analyticsInstance.Call("setGPSSpender", value);
    }

    public void CheckIfPostedLastSession()
    {
        analyticsInstance.Call("checkIfPostedLastSession");
    }


    /// <summary>
    /// User Id with generated with current Date and SO information
    /// Example OS: ANDROID - VERSION: 4.2.2 - DEVICE: LGH950 - DEVICE FAMILY: lge - MANUFACTURER: LGE - MODEL: LGH950
    /// Example User Id: 21/12/2017_09:06:00_ANDROID_LGH950
    /// </summary>
    /// <param name="id">UserID to Set</param>
    public void SetIdUser(string id)
    {
        analyticsInstance.Call("setIdUser", id);
    }

    /// <summary>
    /// Experiment Id to Identify Test CURRENly not USED
    /// </summary>
    /// <param name="id">Id tO Send</param>
    public void SetExperimentId(string id)
    {
        analyticsInstance.Call("setExperimentId", id);
    }

    /// <summary>
    /// End a Session on App Pause
    /// </summary>
    public void OnPause()
    {
        analyticsInstance.Call("onPause");
    }

    /// <summary>
    /// Start a New Session on App Resume
    /// </summary>
    public void OnResume()
    {
        analyticsInstance.Call("onResume");
    }

    ///USER INTERACTION
    /// <summary>
    /// When you Start a Level
    /// </summary>
    /// <param name="level">Campaing - Level - EndlessMode</param>
    public void LevelStart(string level)
    {
        analyticsInstance.Call("levelStart", level);
    }

    /// <summary>
    /// When you Die in a Level Before Winning
    /// </summary>
    /// <param name="level">Campaing - Level - EndlessMode</param>
    public void LevelDie(string level)
    {
        analyticsInstance.Call("levelDie", level);
    }

    /// <summary>
    /// When you Revive in a Level
    /// </summary>
    /// <param name="level">Campaing - Level - EndlessMode</param>
    /// <param name="reviveType">AddTime - InstantRetry - Continue</param>
    public void LevelRevive(string level, string reviveType)
    {
        analyticsInstance.Call("levelRevive", level, reviveType);
    }

    /// <summary>
    /// When someone requests a Video from Ad Manager
    /// </summary>
    /// <param name="placement">Level where Request a Video</param>
    public void RequestingRewarded(string placement)
    {
        analyticsInstance.Call("requestingRewarded", placement);
    }

    /// <summary>
    /// When someone requests a Interstitial from Ad Manager
    /// </summary>
    /// <param name="placement">Level where Request a Interstitial</param>
    public void RequestingInterstitial(string placement)
    {
        analyticsInstance.Call("requestingInterstitial", placement);
    }

    /// <summary>
    /// Show Ad Success
    /// </summary>
    /// <param name="company">Who Show Ad</param>
    /// <param name="placement">Level where Ad Shown</param>
    public void ShowAdRewarded(string company, string placement)
    {
        analyticsInstance.Call("showAdRewarded", company, placement);
    }

    /// <summary>
    /// Show Interstitial Success
    /// </summary>
    /// <param name="company">Who Show Interstitial</param>
    /// <param name="placement">Level where Interstitial Shown</param>
    public void ShowAdInterstitial(string company, string placement)
    {
        analyticsInstance.Call("showAdInterstitial", company, placement);
    }

    /// <summary>
    /// Manual Close, to Allow Different Project Implementation with Rewards.
    /// </summary>
    public void CloseAd()
    {
        analyticsInstance.Call("closeAd");
    }

    /// <summary>
    /// When you Finish a Level Win or Lose
    /// </summary>
    /// <param name="level">Campaing - Level - EndlessMode</param>
	public void LevelComplete(string level)
    {
        analyticsInstance.Call("levelComplete", level);
    }

    /// <summary>
    /// When you press a Button
    /// </summary>
    /// <param name="button"> Other: CustomizationPlayer, CustomizationBackground, NoThanks etc. </param>
    public void ButtonPress(string button)
    {
        analyticsInstance.Call("buttonPress", button);
    }


    /// <summary>
    /// When you press just Back Button
    /// </summary>
    public void BackButtonPress()
    {
        analyticsInstance.Call("backButtonPress");
    }

    /// <summary>
    /// When you Enter a Screen
    /// </summary>
    /// <param name="screenName">MainMenu - Customization - Etc</param>
    public void EnterScreen(string screenName)
    {
        analyticsInstance.Call("enterScreen", screenName);
    }

    /// <summary>
    /// When you Buy an Item
    /// </summary>
    /// <param name="item">ID</param>
    /// <param name="amount">Quantity</param>
    /// <param name="price">Current Player Currency</param>
    public void ItemBuy(string item, int amount, string price)
    {
        analyticsInstance.Call("itemBuy", item, amount, price);
    }

    /// <summary>
    /// When you win Currency
    /// </summary>
    /// <param name="item">Coins - Gems - Items</param>
    /// <param name="amount">Amount</param>
    public void ItemWin(string item, int amount)
    {
        analyticsInstance.Call("itemWin", item, amount);
    }

    /// <summary>
    /// When you spend Currency
    /// </summary>
    /// <param name="item">Coins - Gems - Items</param>
    /// <param name="amount">Amount</param>
    public void ItemSpend(string item, int amount)
    {
        analyticsInstance.Call("itemSpend", item, amount);
    }

    /// <summary>
    /// When you equip an item: Skin of Player 
    /// </summary>
    /// <param name="item"> Skin</param>
    public void ItemEquip(string item)
    {
        analyticsInstance.Call("itemEquip", item);
    }

    /// <summary>
    /// When you Buy an IAP Product
    /// </summary>
    /// <param name="item">SKU</param>
    /// <param name="amount">Quantity</param>
    /// <param name="price">Local Price</param>
    public void InAppItemBuy(string item, int amount, string price)
    {
        analyticsInstance.Call("inAppItemBuy", item, amount, price);
    }

    /// <summary>
    /// When you Try to buy an IAP Product
    /// </summary>
    /// <param name="item">SKU</param>
    /// <param name="amount">Quantity</param>
    /// <param name="price">Local Price</param>
    public void InAppItemTryBuy(string item, int amount, string price)
    {
        analyticsInstance.Call("inAppItemTryBuy", item, amount, price);
    }

    /// <summary>
    /// Will Start a new Session on Start
    /// </summary>
    /// <param name="userId">UserId User Defined or Default</param>
    public void StartSession(string userId)
    {
        analyticsInstance.Call("startSession", userId);
    }


    /// <summary>
    /// Will Close the Current Session
    /// </summary>
    public void EndSession()
    {
        analyticsInstance.Call("endSession");
    }






}
