/*
 * Counts frames over each unscaled second and shows the count on screen only when Main's debug
 * tools are on; LastFps keeps the latest count either way. Instance is found lazily in the scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
	private static FPS _instance;

	private float _timer;

	private int _fps;

	private int _lastFps;

	[SerializeField]

	private Text text;

	private bool _active;

	public static FPS Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = UnityEngine.Object.FindObjectOfType<FPS>();
			}
			return _instance;
		}
	}

	public int LastFps
	{
		get
		{
			return _lastFps;
		}
		set
		{
			_lastFps = value;
		}
	}

	private void Start()
	{
		_active = Main.Instance.DebugTools;
		_lastFps = 0;
		if (_active)
		{
			text.gameObject.SetActive(value: true);
			_timer = 0f;
			_fps = 0;
		}
		else
		{
			text.gameObject.SetActive(value: false);
			_timer = 0f;
			_fps = 0;
		}
	}

	private void Update()
	{
		_timer += Time.unscaledDeltaTime;
		_fps++;
		// The timer is reset to zero rather than reduced by one, so the leftover fraction is
		// dropped and each window runs slightly longer than a second.
		if (_timer > 1f)
		{
			_timer = 0f;
			if (text != null)
			{
				text.text = _fps.ToString();
			}
			_lastFps = _fps;
			_fps = 0;
		}
	}
}
