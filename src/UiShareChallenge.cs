using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;
using Language;

/// <summary>
/// The result card of a finished challenge, winner first, with a Share button that posts the
/// result on Facebook and a Close button.
/// </summary>
public class UiShareChallenge : MonoBehaviour
{
    [SerializeField] private Image _imgAvatar1;
    [SerializeField] private Image _imgAvatar2;
    [SerializeField] private Image _imgBike1;
    [SerializeField] private Image _imgBike2;
    [SerializeField] private Text _txtName1;
    [SerializeField] private Text _txtName2;
    [SerializeField] private Text _txtTime1;
    [SerializeField] private Text _txtTime2;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
        {
            Close();
        }
    }

    /// <summary>
    /// The first player of each pair is the winner. A missing avatar keeps the prefab's picture.
    /// </summary>
    public void SetValues(Sprite avatar1, Sprite avatar2, Sprite bike1, Sprite bike2, string name1, string name2, string time1, string time2)
    {
        if (avatar1 != null)
        {
            _imgAvatar1.sprite = avatar1;
        }
        if (avatar2 != null)
        {
            _imgAvatar2.sprite = avatar2;
        }
        _imgBike1.sprite = bike1;
        _imgBike2.sprite = bike2;
        _txtName1.text = name1;
        _txtName2.text = name2;
        _txtTime1.text = time1;
        _txtTime2.text = time2;
    }

    /// <summary>
    /// Shares the card's result as a Facebook link post, winner first: "name1 time1 - name2 time2".
    /// </summary>
    public void Share()
    {
        SoundControllerUI.Instance.playButtonSound();
        string result = _txtName1.text + " " + _txtTime1.text + " - " + _txtName2.text + " " + _txtTime2.text;
        FacebookManagerRTTM.Instance.Share(LanguageSettings.GetString("txtChallengeTitle"), result, delegate (IShareResult shareResult)
        {
            if (shareResult.Cancelled || shareResult.Error != null)
            {
                Debug.Log("UiShareChallenge share failed: " + shareResult.Error);
            }
            else
            {
                Debug.Log("UiShareChallenge shared " + shareResult.PostId);
            }
        });
        NortaVoController.Instance.ButtonPress("ShareChallenge");
    }

    public void Close()
    {
        SoundControllerUI.Instance.playButtonSound();
        GuiManager.Instance.DestroyGui(gameObject);
    }
}
