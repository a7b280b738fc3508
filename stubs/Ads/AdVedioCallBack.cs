// Stand-in for the ads SDK's rewarded-video glue: delivers a video's result to the callback set after ShowVideoAd, on the next frame.
using System;
using UnityEngine;

public class AdVedioCallBack : MonoBehaviour
{
	private static AdVedioCallBack _instance;

	private Action<bool> _callback;
	private bool _hasResult;
	private bool _result;

	/// <summary>Lives on a hidden GameObject made on first use and kept across scenes.</summary>
	public static AdVedioCallBack Instance
	{
		get
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("AdVedioCallBack");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_instance = go.AddComponent<AdVedioCallBack>();
			}
			return _instance;
		}
	}

	/// <summary>Callers set it right after ShowVideoAd; it is used once, for the next result.</summary>
	public void SetCallback(Action<bool> callback)
	{
		_callback = callback;
	}

	public void RestartShowPauseAd()
	{
		Debug.Log("Ads: pause ads restarted");
	}

	public void StopShowPauseAd()
	{
		Debug.Log("Ads: pause ads stopped");
	}

	internal void QueueResult(bool watched)
	{
		_hasResult = true;
		_result = watched;
	}

	private void Update()
	{
		if (!_hasResult)
		{
			return;
		}
		_hasResult = false;
		Action<bool> callback = _callback;
		_callback = null;
		if (callback != null)
		{
			callback(_result);
		}
		else
		{
			Debug.LogWarning("Ads: video result with no callback set");
		}
	}
}
