/*
 * Turns _object about its z axis at a speed that Spin raises by 200 per call and Stop halves,
 * while Update eases it toward 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spinner : MonoBehaviour 
{
	[SerializeField]
	private GameObject _object;
	[SerializeField]
	private Text _text;

	private float _holdtimer;
	private float _Velocity;
	const int TargetVelocity =0;
	const int MaxVelocity =200;

	// Use this for initialization
	void Start () {
		_Velocity = 0;
	}
	
	// Update is called once per frame
	void Update () {
		// Each frame closes the fraction deltaTime times 0.2 of the gap. Example: at 60 fps, a
		// speed of 200 falls to about 199.3.
		_Velocity = Mathf.Lerp(_Velocity, TargetVelocity, Time.deltaTime*0.2f);
		
		_object.transform.Rotate(_Velocity*Vector3.forward *Time.deltaTime);
	}

	public void Spin()
	{
		Debug.Log("Spin");
		// Calls add up, so two quick spins give about 400 degrees per second.
		_Velocity +=MaxVelocity;
	}
	public void Stop()
	{
		Debug.Log("Stop");
		_Velocity *=0.5f;
	}
}
