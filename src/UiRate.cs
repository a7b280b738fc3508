using UnityEngine;

/// <summary>
/// The rate prompt the game over adds after a few games in a session. Rate marks it pushed, so it
/// does not come back, and opens the store page; later, and the back key, only close it.
/// </summary>
public class UiRate : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
		{
			goLater();
		}
	}

	public void goRate()
	{
		Configuration.Instance.PushRate.setIsRatePushed();
		BxWrapper.Instance.Rate(Common.urlRate);
		goLater();
	}

	public void goLater()
	{
		SoundControllerUI.Instance.playButtonSound();
		GuiManager.Instance.DestroyGui(gameObject);
	}
}
