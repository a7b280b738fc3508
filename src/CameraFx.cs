/*
 * Shakes this object with Perlin noise whose size scales with the speed given to ShakeCamera. A
 * call made during a shake only updates that speed for the remaining frames. Each frame adds its
 * offset to the position, and the position is not reset at the end.
 */
using UnityEngine;
using System.Collections;

public class CameraFx : MonoBehaviour {

	public CameraFx()
	{
	}

	void Start () {
	
	}

	void Update () {
	
	}

	[SerializeField]
	private float _duration = 0.1f;

	[SerializeField]
	private float _magnitude = 0.000005f;
	[SerializeField]
	private float _speed = 1f;

	[SerializeField]
	private bool _isShaking = false;

	private Vector3 _shakeParams;
	private Vector3 _shakeOffset;
	private Coroutine _shakeRoutine;

	private float _BikeVelocity;

	public void ShakeCamera(float vel)
	{
		_BikeVelocity = vel;

		if (!_isShaking) {
			_shakeRoutine = StartCoroutine (ShakeCameraRoutine ());
		}
	}
	IEnumerator ShakeCameraRoutine()
	{
		_isShaking = true;
		float elapsed = 0f;
		
		// A random sampling start gives each shake a different noise path; with _speed 1, alpha
		// moves by 1 over the whole duration.
		float randomStart = Random.Range(-1000f, 1000f);
		_shakeOffset = Vector3.zero;

		float randX = Random.Range (-32000f, 32000f);
		float randY = Random.Range (-32000f, 32000f);

		while (elapsed < _duration) {
		
			elapsed += Time.deltaTime;
		
			float percentComplete = elapsed / _duration;
		
			float alpha = randomStart + _speed * percentComplete;
		
			_shakeOffset.x = Mathf.PerlinNoise(randX, alpha);
			_shakeOffset.y = Mathf.PerlinNoise(randY, alpha);
		
			_shakeOffset.x *= _magnitude * _BikeVelocity;
			_shakeOffset.y *= _magnitude * _BikeVelocity;
		
			transform.position += _shakeOffset;
		
			yield return null;
		}


		_isShaking = false;
	}




}
