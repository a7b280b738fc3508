/*
 * In-game debug overlay, active only when debug tools are on. It lights one arrow per joystick
 * direction and offers a weather change and an instant race win.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiTestIngame : MonoBehaviour
{
	[SerializeField]
	private GameObject _testL;

	[SerializeField]
	private GameObject _testR;

	[SerializeField]
	private GameObject _testU;

	[SerializeField]
	private GameObject _testD;

	[SerializeField]
	private GameObject _uiTest;

	private UiJoystik _joystick;

	private bool automaticCarMove = true;

	private void Start()
	{
		// Disabling the component stops Update, so without debug tools the arrows never refresh.
		base.enabled = Main.Instance.DebugTools;
		_uiTest.SetActive(Main.Instance.DebugTools);
		_joystick = GetComponent<UiJoystik>();
	}

	private void Update()
	{
		UpdateTest();
	}

	private void UpdateTest()
	{
		_testL.SetActive(_joystick.EjeX < 0f);
		_testR.SetActive(_joystick.EjeX > 0f);
		_testU.SetActive(_joystick.EjeY > 0f);
		_testD.SetActive(_joystick.EjeY < 0f);
	}

	public void ChangeWeather()
	{
		WeatherController.Instance.ChangeWeather();
	}

	public void ChangeShader()
	{
	}

	public void IAcarInactive()
	{
		automaticCarMove = !automaticCarMove;
	}

	public void WinRace()
	{
		// Teleports the player to the first Checkpoint found in the scene.
		Game.Instance.getPlayerBike().transform.position = Object.FindObjectOfType<Checkpoint>().transform.position;
	}
}
