using UnityEngine;

/// <summary>
/// Weather picker opened from the mode selection. Each button stores its weather, or random weather
/// for every race, and goes back to the mode selection, as the back key does.
/// </summary>
public class UiWeatherSelection : MonoBehaviour
{
	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
		{
			goBack();
		}
	}

	public void goCleared()
	{
		selectWeather(eWeather.cleared);
	}

	public void goFog()
	{
		selectWeather(eWeather.fog);
	}

	public void goStorm()
	{
		selectWeather(eWeather.storm);
	}

	public void goSnow()
	{
		selectWeather(eWeather.snow);
	}

	public void goRandom()
	{
		Configuration.Instance.SetWeatherRandomMode(true);
		goBack();
	}

	public void goBack()
	{
		SoundControllerUI.Instance.playButtonSound();
		GuiManager.Instance.ChangeGui(Main.Instance.GhostBikeManager.GetChallengeModeActive() ? "UiModeSelectionV2" : "UiModeSelection");
	}

	void selectWeather(eWeather pWeather)
	{
		Configuration.Instance.setWeather(pWeather);
		Configuration.Instance.SetWeatherRandomMode(false);
		goBack();
	}
}
