/*
 * Waits one frame, then destroys its own game object if the weather controller reports night.
 */
using UnityEngine;
using System.Collections;

public class LightmapsNight : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (iStart ());
	}

	IEnumerator iStart()
	{
		yield return null;

		if (WeatherController.Instance.GetNight ())
		{
			Destroy (this.gameObject);
		}
	}
}
