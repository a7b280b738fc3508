/*
 * Pulses the blue lens flare on the positive half of sin(5t), capped at 0.1, which repeats about
 * every 1.26 s.
 */
using UnityEngine;

public class LightPolice : MonoBehaviour
{
	[SerializeField]
	private LensFlare _LightBlue;
	[SerializeField]
	private LensFlare _LightRed;

	void Start() 
	{
		_LightBlue.brightness = 0f;
		_LightRed.brightness = 0.1f;
	}
	
	void Update() 
	{
		_LightBlue.brightness = Mathf.Clamp(Mathf.Sin(Time.time * 5), 0f, 0.1f);
		_LightRed.brightness = Mathf.Clamp(Mathf.Sin(Time.time * 5), 0.1f, 0f);
	}
}
