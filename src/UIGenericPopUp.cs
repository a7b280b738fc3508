/*
 * Reusable popup with a title, text and one of several layouts, reporting the user's choice
 * through an optional callback. SetProperties hides every layout, shows the close button and then
 * enables the layout chosen by ePopUpType. Waiting instead shows a spinning wheel and hides the
 * close button. Accept passes true and goBack passes false to the callback, and then the popup
 * destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIGenericPopUp : MonoBehaviour {

    #region UI references
    [Header("Text:")]
    //textos _title y texto
    [SerializeField] private Text title;
    [SerializeField] private Text description;

    [Header("PopUp Types:")]
    //requiere 1 boton
    [SerializeField] GameObject notification;
    //requiere 2 botones
    [SerializeField] GameObject desition;
    //igual a notificacion
    [SerializeField] GameObject warning;
    //igual a desicion
    [SerializeField] GameObject positive;
    //botones
    [SerializeField] GameObject btn_close;
    [SerializeField] Image loadingWheel;

    #endregion

	//textos a cargar
	private string _loadingText;
    //valores necesarios para la animacion de loadin
    private int _loadingPoints;
    private float _counter;
    private float _animTime = 1f;

    /// <summary>
    /// Only non-null values overwrite this, so a later SetProperties call without a callback keeps
    /// the earlier one.
    /// </summary>
    private System.Action<bool> callback;


    #region MonoBehaviour

    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // While the wheel is visible it turns 1 degree clockwise per frame and Escape is ignored.
        // A Waiting popup therefore cannot be dismissed with the back key.
        if (loadingWheel.gameObject.activeSelf)
            loadingWheel.rectTransform.Rotate(0, 0, -1);
        else if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
            goBack();
    }


    #endregion

    #region public methods

	public void SetProperties(ePopUpType _popUpType, string _title, string _description, System.Action<bool> _callback = null)
    {
        if (_callback != null)                      
            callback = _callback;

        notification.SetActive(false);
        desition.SetActive(false);
        warning.SetActive(false);
        positive.SetActive(false);
        btn_close.SetActive(true);
        // Everything is reset first so a popup reused with a new type never shows two layouts at
        // once.
        loadingWheel.gameObject.SetActive(false);

        _loadingText = _title;
        switch (_popUpType)
        {
            case ePopUpType.Notification:
                notification.SetActive(true);
                break;
            case ePopUpType.Desition:
                desition.SetActive(true);
                break;
            case ePopUpType.Warning:
                warning.SetActive(true);
                break;
            case ePopUpType.Positive:
                positive.SetActive(true);
                break;
            case ePopUpType.Waiting:
                loadingWheel.gameObject.SetActive(true);
                btn_close.SetActive(false);
                break;
            // Unlisted types show no layout, only the close button and the texts.
            default:
                break;
        }
        description.text = _description;
        title.text = _title;
    }

    public void Accept()
    {
        SoundControllerUI.Instance.playScrollSound();
        if (callback != null)
            callback(true);
        // The callback runs before Destroy, and Destroy itself only takes effect at the end of the
        // frame.
        Destroy(gameObject);
    }

    public void goBack()
    {
        SoundControllerUI.Instance.playScrollSound();
        if (callback != null)
            callback(false);
        Destroy(gameObject);
    }
    #endregion
}
