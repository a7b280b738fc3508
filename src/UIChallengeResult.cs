/*
 * Result popup for a finished challenge, showing both avatars and a won or lost message. Escape,
 * goBack, goRematch and goShare each play the button sound, report the press and destroy the
 * popup. The _active flag lets only the first of these take effect. SetData picks the localized
 * text id from win and fills both avatars before making them visible.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using VELMENIX.Social.Model;
using VELMENIX.ChallangeMatchmaking.Model;
using Language.Components;

public class UIChallengeResult : MonoBehaviour
{
    [SerializeField] Image imgAvatar1;
    [SerializeField] Image imgAvatar2;
    [SerializeField] StringLanguageSettings _textResult;
    UIChallengesController _ChallengesController;
    bool _active = true;

    #region MonoBehaviour

    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
            goBack();
    }
    #endregion
    void SetData(Sprite avatar1,Sprite avatar2, bool win)
    {
        if (win)
        {
            _textResult.SetIdString("txtYouWon");
        }
        else
        {
            _textResult.SetIdString("txtYouLost");
        }

        imgAvatar1.sprite = avatar1;
        imgAvatar2.sprite = avatar2;

        // The avatars become visible only here, after both sprites are assigned.
        imgAvatar1.gameObject.SetActive(true);
        imgAvatar2.gameObject.SetActive(true);

    }

    #region public methods

    public void goBack()
    {
        if (_active)
        {
            // Cleared first because Destroy takes effect at the end of the frame. A second press
            // or Escape before then would otherwise run the close path again.
            _active = false;
            SoundControllerUI.Instance.playButtonSound();
            NortaVoController.Instance.ButtonPress("goBack");
            GuiManager.Instance.DestroyGui(gameObject);
        }
    }

    public void goRematch()
    {
        if (_active)
        {
            _active = false;
            SoundControllerUI.Instance.playButtonSound();
            NortaVoController.Instance.ButtonPress("goRematch");
            Debug.Log("goRematch");
            GuiManager.Instance.DestroyGui(gameObject);
        }

    }

    public void goShare()
    {
        if (_active)
        {
            _active = false;
            SoundControllerUI.Instance.playButtonSound();
            NortaVoController.Instance.ButtonPress("goShare");
            Debug.Log("goShare");
            GuiManager.Instance.DestroyGui(gameObject);
        }

    }
    #endregion
}
