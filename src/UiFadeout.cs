/*
 * Fades _background from opaque to transparent in about one second of real time. It uses unscaled
 * time, so the fade also runs while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiFadeout : MonoBehaviour {
	[SerializeField]
	private Image _background;
	private float alpha = 1;
	// Use this for initialization
	void Start () {
		Init();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Init() {
		StartCoroutine(iExit());
	}
	
	private IEnumerator iExit()
	{
		if(alpha == 1f)
		{
			alpha = 1f;
			while(alpha > 0f)
			{
				// Frames with a delta of 0.2s or more are skipped, so one long hitch cannot jump
				// the fade.
				if(Time.unscaledDeltaTime <  0.2f)
				{
					Color color = _background.color;
					alpha -= Time.unscaledDeltaTime;
					color.a = alpha;
					_background.color = color;
				}
				yield return null;
			}
		}
		alpha = 1f;
	}
}
