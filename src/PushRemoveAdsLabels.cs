using UnityEngine;
using UnityEngine.UI;
using Language;

public class PushRemoveAdsLabels : MonoBehaviour
{
    [SerializeField] private Text _price;
    [SerializeField] private Text _title;


    // Start is called before the first frame update
    void Start()
    {
        // Price text is the store's localized string; the title gets "!" appended.
        _price.text = MyStore.Instance.FindProduct(eStoreId.RemoveAds).LocalizedPriceString;
        _title.text = LanguageSettings.GetString("txtRemoveAds") +"!";
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
