/*
 * Fills the labels of a starter pack offer and shows a live countdown to its expiry. Start reads
 * the offer's end time from Configuration, and Update rewrites the remaining time every frame.
 * SetPack, given StarterPack1 or StarterPack2, fills the title, prices and item counts for that
 * pack and hides the other pack's image. Any other id leaves the labels untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Language;

public class StarterPackLabels : MonoBehaviour
{
    //TEXTS
    [SerializeField] private Text _title;
    [SerializeField] private Text _price;
    [SerializeField] private Text _oldprice;
    [SerializeField] private Text _item1;
    [SerializeField] private Text _item2;
    [SerializeField] private Text _item3;
    [SerializeField] private Text _textTime;

    //IMAGES
    [SerializeField] private GameObject _image1;
    [SerializeField] private GameObject _image2;

    private DateTime _finishTime;
    private DateTime _initTime;


    void Start()
    {
        _finishTime = Configuration.Instance.Pushiap.GetStoreStarterPackLimitTime();
    }

    // Update is called once per frame
    void Update()
    {
        var limitTime = _finishTime - DateTime.Now;
        string time = string.Empty;
        if (limitTime.Days > 0)
        {
            // For example, 1 day 3 hours 20 minutes left gives "1d 3h 20m ". Under a day the days
            // part is dropped, as in "3h 20m ".
            time = limitTime.Days +"d " + limitTime.Hours + "h " + limitTime.Minutes + "m ";
        }
        else
        {
            time = limitTime.Hours + "h " + limitTime.Minutes + "m ";
        }

        // Once the time has passed the TimeSpan components turn negative, so the text is pinned to
        // zero instead.
        if( limitTime.TotalMinutes <= 0)
        {
            time = "0h 0m ";
        }

        _textTime.text = time;
    }

    public void SetPack(eStoreId pack)
    {
        if (pack == eStoreId.StarterPack1)
        {
            _image2.SetActive(false);
            _title.text = LanguageSettings.GetString("txtStarter1");
            _price.text = MyStore.Instance.FindProduct(eStoreId.StarterPack1).LocalizedPriceString;
            // The old price is twice the store price, formatted with plain ToString rather than
            // the localized price string, so it shows as a bare number.
            _oldprice.text = (MyStore.Instance.FindProduct(eStoreId.StarterPack1).Price * 2).ToString();
            // "n0" formats counts with group separators and no decimals. For example, 10000
            // becomes "10,000" in an English culture.
            _item1.text = Common.StarterPack1_Bikes.ToString("n0") + " " + LanguageSettings.GetString("txtBike");
            _item2.text = Common.StarterPack1_Drivers.ToString("n0") + " " + LanguageSettings.GetString("txtCharacter");
            _item3.text = PushiapManager.Instance.GetPackCoins(eStoreId.StarterPack1).ToString("n0") + " " + LanguageSettings.GetString("txtCoins");
        }

        if (pack == eStoreId.StarterPack2)
        {
            _image1.SetActive(false);
            _title.text = LanguageSettings.GetString("txtStarter2");
            _price.text = MyStore.Instance.FindProduct(eStoreId.StarterPack2).LocalizedPriceString;
            _oldprice.text = (MyStore.Instance.FindProduct(eStoreId.StarterPack2).Price * 2).ToString();
            _item1.text = Common.StarterPack2_Bikes.ToString("n0") + " " + LanguageSettings.GetString("txtBike");
            _item2.text = Common.StarterPack2_Drivers.ToString("n0") + " " + LanguageSettings.GetString("txtCharacter");
            _item3.text = PushiapManager.Instance.GetPackCoins(eStoreId.StarterPack2).ToString("n0") + " " + LanguageSettings.GetString("txtCoins");
        }


    }
}
