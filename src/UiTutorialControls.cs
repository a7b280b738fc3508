using UnityEngine;

/// <summary>
/// Shown once before the first race: explains how to ride with the controls chosen in the options,
/// tilt or buttons. Closing it hands back to the caller, which goes on loading the race.
/// </summary>
public class UiTutorialControls : MonoBehaviour {

	[SerializeField] private GameObject _tutorialTilt;
	[SerializeField] private GameObject _tutorialButtons;

	System.Action _callback;

	void Start () 
	{
		eControls _controls = Configuration.Instance.getControls();
		_tutorialTilt.SetActive(_controls == eControls.Tilt);
		_tutorialButtons.SetActive(_controls != eControls.Tilt);
	}

	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
		{
			Close();
		}
	}

	public void Init(System.Action done)
	{
		_callback = done;
	}

	/// <summary>
	/// Removes the screen before the callback runs, so the callback finds it gone; the callback may
	/// be missing.
	/// </summary>
	public void Close()
	{
		GuiManager.Instance.DestroyGui(gameObject);
		if(_callback != null)
		{
			System.Action callback = _callback;
			_callback = null;
			callback ();
		}
	}
}
