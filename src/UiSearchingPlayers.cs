/*
 * Shows a simulated opponent search. SetProperties picks a random duration and the ghost to
 * reveal, and Update counts that duration down in half-second steps. When under 2 seconds remain,
 * Update reveals the ghost's name and flag; below 0 it destroys the screen and runs the callback
 * if one is set. SetProperties must run before the countdown reaches the reveal, because the
 * reveal reads the ghost.
 */
using System;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;

public class UiSearchingPlayers : MonoBehaviour
{
	[SerializeField]
	private StringLanguageSettings _UItext;

	[SerializeField]
	private Text _quickmatchOpponent;

	[SerializeField]
	private GameObject _opponentInfo;

	[SerializeField]
	private string _flagsFolder;

	[SerializeField]
	private Image _flag;

	[SerializeField]
	private Image loadingWheel;

	private float _timer;

	private float _seconds;

	private float _infoSeconds;

	private Action _callback;

	private GhostBike _gBike;

	private bool _ghostInfoShown;

	private string _dots = string.Empty;

	private string _text = string.Empty;

	private void Start()
	{
		_text = Language.LanguageSettings.GetString("txtSearching");
		_opponentInfo.SetActive(value: false);
		_UItext.SetText(_text);
	}

	private void Update()
	{
		if (loadingWheel.gameObject.activeSelf)
		{
			loadingWheel.rectTransform.Rotate(0f, 0f, -1f);
		}
		float interval = 0.5f;
		_timer += Time.deltaTime;
		// The timer is reset rather than reduced, so each step takes slightly over 0.5 s. A
		// duration of 5 reveals after 7 steps (1.5 left) and ends after 11 steps (-0.5).
		if (_timer > interval)
		{
			_seconds -= interval;
			_timer = 0f;
		}
		if (_seconds < _infoSeconds && !_ghostInfoShown)
		{
			_ghostInfoShown = true;
			SetInfo(_gBike.Country, _gBike.PlayerName);
			_UItext.SetText(Language.LanguageSettings.GetString("txtOpponentFound").ToUpper());
		}
		if (_seconds < 0f)
		{
			GuiManager.Instance.DestroyGui(base.gameObject);
			if (_callback != null)
			{
				_callback();
			}
		}
	}

	public void SetProperties(float minSeconds, float maxSeconds, GhostBike gBike, Action callback = null)
	{
		_seconds = UnityEngine.Random.Range(minSeconds, maxSeconds);
		_infoSeconds = 2f;
		_callback = callback;
		_gBike = gBike;
	}

	public void SetInfo(string country, string name)
	{
		// Flags are looked up by country name under the configured Resources folder, falling back
		// to the "default" sprite.
		Sprite sprite = Resources.Load<Sprite>(_flagsFolder + "/" + country);
		if (sprite == null)
		{
			sprite = Resources.Load<Sprite>(_flagsFolder + "/default");
		}
		_flag.sprite = sprite;
		_quickmatchOpponent.text = name;
		_opponentInfo.SetActive(value: true);
	}
}
