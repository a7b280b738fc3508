using UnityEngine;
using OnelineIt;
/*
 Central Analytics Posting
*/
public class NortaVoController : MonoBehaviour {

    /// <summary>
    /// Only the first controller that wakes is kept; later copies destroy their whole GameObject,
    /// so Instance is null until some Awake has run.
    /// </summary>
    static NortaVoController s_instance = null;

    [SerializeField]
    private bool _debug;

    public static NortaVoController Instance
    {
        get
        {
            return s_instance;
        }
    }
    void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
        else
        {
            // The entire GameObject goes, not just this component, so any other scripts on a
            // duplicate object are removed with it.
            Destroy(this.gameObject);
        }
    }
    private void Update()
    {
        // Escape is how Unity reports the Android back key, so every back press is reported here
        // whatever screen is showing.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            BackButtonPress();
        }
    }
    void Start()
    {
        // Debug output is on only when both this object's flag and the global debug tools are
        // enabled; this runs in Start so that Main.Instance has had its own Awake.
        JPBxAnalytics.instance.Debug = _debug && Main.Instance.DebugTools;
    }

    /// <summary>
    /// 0: NO, 1: YES, 2:IN AD
    /// </summary>
    /// <param name="value"></param>
    public void SetGPSSpender(int value)
    {
        JPBxAnalytics.instance.SetGPSSpender(value);
    }

    /// <summary>
    /// When you buy an Item
    /// </summary>
    /// <param name="item">ID</param>
    /// <param name="price">Current Player Currency</param>
    public void ItemBuy(string item , int price)
    {
        // The item quantity is always reported as 1, and the int price is sent as text.
        JPBxAnalytics.instance.ItemBuy(item, 1, price.ToString());
    }

    /// <summary>
    /// When you spend Currency
    /// </summary>
    /// <param name="id">Coins - Gems - Items</param>
    /// <param name="quantity">Amount</param>
    public void ItemSpend(string id , int quantity)
    {
        JPBxAnalytics.instance.ItemSpend(id, quantity);
    }

    /// <summary>
    /// When you win Currency
    /// </summary>
    /// <param name="id">Coins - Gems - Items</param>
    /// <param name="amount">Amount</param>
    public void ItemWin(string id , int amount)
    {
        JPBxAnalytics.instance.ItemWin(id, amount);
    }

    /// <summary>
    /// When you equip an item: Skin of Player 
    /// </summary>
    /// <param name="id"> Skin</param>
    public void ItemEquip(string id)
    {
        JPBxAnalytics.instance.ItemEquip(id);
    }

    /// <summary>
    /// When you Buy an IAP Product
    /// </summary>
    /// <param name="id">SKU</param>
    /// <param name="price">Local Price</param>
    public void InAppItemBuy(string id , string price)
    {
        // The quantity is always 1; the price string is passed through as given.
        JPBxAnalytics.instance.InAppItemBuy(id , 1 , price);
    }


    /// <summary>
    /// When you Try to buy an IAP Product
    /// </summary>
    /// <param name="id">SKU</param>
    /// <param name="price">Local Price</param>
    public void InAppItemTryBuy(string id, string price)
    {
        JPBxAnalytics.instance.InAppItemTryBuy(id, 1, price);
    }

    /// <summary>
    /// When you Start a Level
    /// </summary>
    /// <param name="id">Campaing - Level - EndlessMode</param>
    public void LevelStart(string id)
    {
        JPBxAnalytics.instance.LevelStart(id);
    }

    /// <summary>
    /// When you Die in a Level Before Winning
    /// </summary>
    /// <param name="id">Campaing - Level - EndlessMode</param>
    public void LevelDie(string id)
    {
        JPBxAnalytics.instance.LevelDie(id);
    }

    /// <summary>
    /// When you Revive in Endless Mode
    /// </summary>
    /// <param name="reviveType">AddTime - InstantRetry - Continue</param>
    public void LevelRevive(string reviveType)
    {
        // The level is always reported as "Endless", so revives are only counted for that mode.
        JPBxAnalytics.instance.LevelRevive("Endless" , reviveType);
    }

    /// <summary>
    /// When you Finish a Level and Play a Bonus Level
    /// </summary>
    /// <param name="bonusType">Chest or Prize</param>
    public void LevelComplete(string bonusType)
    {
        // Completion is tagged with "Bonus " and the type, e.g. "Bonus Chest", not with a level
        // id.
        JPBxAnalytics.instance.LevelComplete("Bonus "+ bonusType);
    }

    /// <summary>
    /// When you Enter a Screen
    /// </summary>
    /// <param name="name">MainMenu - Customization - Etc</param>
    public void EnterScreen(string name)
    {
        JPBxAnalytics.instance.EnterScreen(name);
    }

    /// <summary>
    /// When you Press the Back button
    /// </summary>
    public void BackButtonPress()
    {
        JPBxAnalytics.instance.BackButtonPress();
    }

    /// <summary>
    /// When you press a Button
    /// </summary>
    /// <param name="buttonName"> Other: CustomizationPlayer, CustomizationBackground, NoThanks etc. </param>
    public void ButtonPress(string buttonName)
    {
        JPBxAnalytics.instance.ButtonPress(buttonName);
    }

}
