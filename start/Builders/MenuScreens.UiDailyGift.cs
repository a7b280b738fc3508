// The daily gift, Resources/Ui/UiDailyGift: today's gift (coins or, the fifth day, a bike) and the five days.
using UnityEngine;
using UnityEngine.UI;

public static partial class MenuScreens
{
    static GameObject BuildDailyGift()
    {
        GameObject root = Inspector.Gui("UiDailyGift");
        UiDailyGift gift = root.AddComponent<UiDailyGift>();

        // One picture per gift day, read by the day's value.
        Sprite[] sprites = new Sprite[System.Enum.GetValues(typeof(eDailyGift)).Length];
        for (int i = 0; i < sprites.Length; i++)
        {
            sprites[i] = new Sprite();
            sprites[i].name = "gift_" + (eDailyGift)i;
        }
        Inspector.Set(gift, "_giftSprites", sprites);

        // Today's gift: the coins panel or the bike panel (the screen shows one of the two parents).
        GameObject coinsPanel = Inspector.Child(root, "GiftCoins");
        Inspector.Set(gift, "_giftImgCoins", Inspector.Child<Image>(coinsPanel, "Image"));
        Inspector.Set(gift, "_coinsText", Inspector.Label(coinsPanel, "Coins"));
        GameObject bikePanel = Inspector.Child(root, "GiftBike");
        Inspector.Set(gift, "_giftImgBike", Inspector.Child<Image>(bikePanel, "Image"));

        // The five day slots; the screen puts one item in each, in order.
        GameObject days = Inspector.Child(root, "Days");
        for (int i = 0; i < sprites.Length; i++)
        {
            Inspector.Child(days, "Day" + (i + 1));
        }
        Inspector.Set(gift, "_giftItemsParent", days);
        Inspector.Set(gift, "_giftItemPrefab", GiftItemTemplate(root));
        return root;
    }

    /// <summary>A day's item, hidden: the screen clones it into each slot and shows it.</summary>
    static GameObject GiftItemTemplate(GameObject parent)
    {
        GameObject item = Inspector.Child(parent, "UiDailyGift_Item");
        // Enabled on today's item.
        item.AddComponent<Animator>().enabled = false;
        UiDailyGift_Item script = item.AddComponent<UiDailyGift_Item>();
        Inspector.Set(script, "_textDay", LangLabel(item, "Day", "txtDayNumber"));
        Inspector.Set(script, "_textCoins", CodeLabel(item, "Coins"));
        Inspector.Set(script, "_imgCoins", Inspector.Child<Image>(item, "ImageCoins"));
        Inspector.Set(script, "_imgBike", Inspector.Child<Image>(item, "ImageBike"));
        item.SetActive(false);
        return item;
    }
}
