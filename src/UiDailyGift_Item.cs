/*
 * Fills one daily gift slot with its day number, its coin or bike image, and active or inactive
 * markers. Days already given fade to quarter alpha. The current day gets yellow day text and an
 * enabled Animator.
 */
using Language.Components;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiDailyGift_Item : MonoBehaviour
{
    [SerializeField]
    private StringLanguageSettings _textDay;
    [SerializeField]
    private StringLanguageSettings _textCoins;
    [SerializeField]
    private Image _imgCoins;
    [SerializeField]
    private Image _imgBike;
    [SerializeField]
    private GameObject _imgActive;
    [SerializeField]
    private GameObject _imgInactive;

    public void SetValues(int day, int coins, Sprite imgGift, bool active, bool gaved, bool isbike)
    {
        if (!isbike)
        {
            _imgBike.gameObject.SetActive(false);
            _imgCoins.gameObject.SetActive(true);
            _imgCoins.sprite = imgGift;
            _textCoins.gameObject.SetActive(true);
            // The "n0" format adds thousands separators and no decimals, so 1500 shows as x1,500
            // (the separator depends on culture).
            _textCoins.SetText("x" + coins.ToString("n0"));
        }
        else
        {
            _imgBike.gameObject.SetActive(true);
            _imgCoins.gameObject.SetActive(false);
            _imgBike.sprite = imgGift;
            _textCoins.gameObject.SetActive(false);
        }

        _textDay.SetAttribute(day);
        // The two markers are exclusive: a day is active if it is current or already given.
        _imgActive.SetActive(active || gaved);
        _imgInactive.SetActive(!active && !gaved);

        if (gaved)
        {
            // GetComponentsInChildren skips inactive objects, so the image hidden above keeps its
            // alpha.
            Image[] imgs = GetComponentsInChildren<Image>();

            foreach (var img in imgs)
            {
                img.color = SetMidAlpha(img.color);
            }

            Text[] texts = GetComponentsInChildren<Text>();

            foreach (var text in texts)
            {
                // The colour is assigned a frame later through SetTextColors rather than
                // immediately.
                StartCoroutine(SetTextColors(text, SetMidAlpha(text.color)));
            }
        }
        else if (active)
        {
            StartCoroutine(SetTextColors(_textDay.GetComponent<Text>(), Color.yellow));
            GetComponent<Animator>().enabled = true;
        }
    }

    private IEnumerator SetTextColors(Text text, Color color)
    {
        yield return null;
        text.GetComponent<Text>().color = color;
    }

    private Color SetMidAlpha(Color c)
    {
        // Only alpha changes; the RGB values are kept.
        c.a = 0.25f;
        return c;
    }
}
