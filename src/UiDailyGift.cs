/*
 * Shows the current daily gift and the strip of daily gift slots. Start asks DailyGiftManager for
 * the gift, the optional bike and the coin amount. It then shows either the bike panel or the coin
 * panel, builds one slot per child of the items parent, and finally grants the gift and advances
 * to the next one. Opening the screen therefore awards the gift once per Start.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiDailyGift : MonoBehaviour
{
    [SerializeField]
    private Sprite[] _giftSprites;
    [SerializeField]
    private Image _giftImgCoins;
    [SerializeField]
    private Text _coinsText;
    [SerializeField]
    private Image _giftImgBike;

    [SerializeField]
    private GameObject _giftItemsParent;
    [SerializeField]
    private GameObject _giftItemPrefab;

    #region MonoBehaviour
    private void Start()
    {
        eDailyGift gift = DailyGiftManager.Instance.GetGift();
        GameObject bike = DailyGiftManager.Instance.GetGiftBike();
        int coins = DailyGiftManager.Instance.GetGiftCoins(gift);

        Sprite imgBike = null;
        if (bike != null)
        {
            // Finds the bike's sprite by matching car type. The loop does not break, so the last
            // match wins, and imgBike stays null if nothing matches.
            List<sMotoImage> icons = PrefabsList.Instance.GetBikeIcons();
            foreach (var item in icons)
            {
                if (item.type == bike.GetComponent<CarController>().getCarType())
                {
                    imgBike = item.image;
                }
            }
        }

        // The bike panel is used only for the day-five gift when a bike exists; every other case
        // shows coins.
        if (gift == eDailyGift.day5 && bike != null)
        {
            _giftImgCoins.transform.parent.gameObject.SetActive(false);
            _giftImgBike.transform.parent.gameObject.SetActive(true);
            _giftImgBike.sprite = imgBike;
            _coinsText.text = string.Empty;
        }
        else
        {
            _giftImgCoins.transform.parent.gameObject.SetActive(true);
            _giftImgBike.transform.parent.gameObject.SetActive(false);
            // The gift's enum value indexes _giftSprites directly, so the array must cover every
            // gift value.
            _giftImgCoins.sprite = _giftSprites[(int)gift];
            _coinsText.text = coins.ToString("n0");
        }

        CreatGiftItems(gift, imgBike);
        // Granting comes before SetNextGift, so the gift shown and the gift given are the same
        // one.
        DailyGiftManager.Instance.GiveGift(gift);
        DailyGiftManager.Instance.SetNextGift();
    }

    /// <summary>
    /// Slots follow child order: slot cont shows day cont+1. For example, if gift has value 2,
    /// slots 0 and 1 are marked given and slot 2 active. The fifth slot shows the bike when a bike
    /// sprite exists.
    /// </summary>
    private void CreatGiftItems(eDailyGift gift, Sprite bike)
    {
        int cont = 0;
        foreach (Transform parentItem in _giftItemsParent.transform)
        {
            GameObject giftItem = Instantiate(_giftItemPrefab, parentItem.position, Quaternion.identity, parentItem);
            var itemScript = giftItem.GetComponent<UiDailyGift_Item>();
            giftItem.SetActive(true);
            Sprite img;
            bool isBike = (cont == 4 && bike != null);
            if (isBike)
            {
                img = bike;
            }
            else
            {
                // _giftSprites needs at least as many entries as there are children under
                // _giftItemsParent.
                img = _giftSprites[cont];
            }
            itemScript.SetValues(cont + 1, DailyGiftManager.Instance.GetGiftCoins((eDailyGift)cont), img, ((int)gift == cont), ((int)gift > cont), isBike);
            cont++;
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
        {
            goBack();
        }
    }

    #endregion //MonoBehaviour

    #region PublicMethods
    public void goBack()
    {
        SoundControllerUI.Instance.playScrollSound();
        Destroy(gameObject);
    }
    #endregion
}
