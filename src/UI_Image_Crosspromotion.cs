/*
 * On start, asks the cross-promotion manager for the next ad and shows its sprite with an entry
 * animation. It keeps the ad so GoStore can open its url. Exit plays the exit animation.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Image_Crosspromotion : MonoBehaviour
{
    [SerializeField] private Image _image;

    private AlbeTix.IxviRo.CrossPromotion.CrossPromotionAd _actualAd;
    private bool _initiated = false;

    void Start ()
    {
        AlbeTix.IxviRo.CrossPromotion.CrossPromotionManager.GetInstance().GetNextAd(onNextAdReady);
    }

    private void onNextAdReady(AlbeTix.IxviRo.CrossPromotion.CrossPromotionAd theAd)
    {
        // Without an assigned image, the ad is neither shown nor stored.
        if (_image != null)
        {
            _image.enabled = true;
            _image.sprite = theAd.sprite;

            GetComponent<Animator>().Play("Ui_Play_crosspromotion_entry");

            _actualAd = theAd;
        }
    }

    public void Exit()
    {
        GetComponent<Animator>().Play("Ui_Play_crosspromotion_exit");
    }

    public void GoStore()
    {
        Debug.Log("Application.OpenURL(_actualAd.url) " + _actualAd.url);
        Application.OpenURL(_actualAd.url);
    }
}
