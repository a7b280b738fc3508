/*
 * Fills one player's column of a history entry. A time of exactly 0 shows the abandon text instead
 * of a time, and a time such as 12.345 shows as "12.35s". The avatar is set and shown only when a
 * sprite is given, while the bike sprite is always assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using VELMENIX.Social.Model;
using VELMENIX.ChallangeMatchmaking.Model;

public class UIChallengeHistorialItem : MonoBehaviour
{
    [SerializeField] private Text _txtTime;
    [SerializeField] private Text _txtAbandon;
    [SerializeField] private Image _imgAvatar;
    [SerializeField] private Image _imgBike;

    public void SetValues(float time, Sprite avatar, Sprite bike)
    {
        _txtAbandon.gameObject.SetActive(time == 0);
        _txtTime.gameObject.SetActive(time != 0);
        _txtTime.text = time.ToString("n2") + "s";
        if(avatar != null)
        {
            _imgAvatar.sprite = avatar;
            _imgAvatar.gameObject.SetActive(true);
        }
        _imgBike.sprite = bike;
    }
}
