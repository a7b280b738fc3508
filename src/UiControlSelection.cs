/*
 * Lets the player choose tilt or button controls. Each choice is saved to Configuration at once,
 * and the on and off images are swapped to match. Close, also reached with Escape when this is the
 * front gui, marks the selection as shown, sends an analytics event with the current controls,
 * destroys this gui and then runs the optional callback.
 */
using UnityEngine;

public class UiControlSelection : MonoBehaviour {

	[SerializeField] private GameObject _imgTiltOn;
	[SerializeField] private GameObject _imgTiltOff;
	[SerializeField] private GameObject _imgButtonsOn;
	[SerializeField] private GameObject _imgButtonsOff;

	System.Action _callback;

	void Start () 
	{
		eControls _controls = Configuration.Instance.getControls();
		setImages (_controls);
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
		{
			Close();
		}
	}

	public void SetCallback(System.Action callback)
	{
		_callback = callback;
	}

	public void SelectTilt()
	{
		Configuration.Instance.setControls(eControls.Tilt);
		setImages (eControls.Tilt);
	}

	public void SelectButtons()
	{
		Configuration.Instance.setControls(eControls.Buttons);
		setImages (eControls.Buttons);
	}

	/// <summary>
	/// Each on image and its off image are exclusive, so exactly one of each pair is active.
	/// </summary>
	void setImages(eControls controls)
	{
		_imgButtonsOn.SetActive(controls == eControls.Buttons);
		_imgButtonsOff.SetActive(controls != eControls.Buttons);
		_imgTiltOn.SetActive(controls == eControls.Tilt);
		_imgTiltOff.SetActive(controls != eControls.Tilt);
	}

	public void Close()
	{
		Configuration.Instance.SetControlSelectionShowed();

        Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_selection, "UiControlSelection", eAnalyticsEvent.event_selection.ToString(), "First_InputMode_Selected", Configuration.Instance.getControls().ToString(), 0);

		GuiManager.Instance.DestroyGui(gameObject);
		// The callback runs after the gui is destroyed and is skipped when none has been set.
		if(_callback != null)
		{
			_callback ();
		}
	}
}
