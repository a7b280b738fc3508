/*
 * Moves a drunk-driver car forward at a fraction of the player's top speed while steering toward a
 * target x. The target is re-rolled every five seconds near the player's lane. Move is the
 * per-frame entry point and is called from outside. Each call turns, advances, may pick a new
 * target, and marks AI cars it overlaps head-on for an explosive collision. The first call that
 * finds it less than 100 ahead of the player broadcasts drunkdriverspawn once per Init.
 */
using UnityEngine;


public class IADrunkDriver : MonoBehaviour 
{
	[SerializeField]
	private LayerMask m_mask;

	[SerializeField]
	private float _drunkVelocityMultiplier = 0.85f;
	[SerializeField]
	private int _DrunkDriverSeguimientoPercent = 10;

    float _centroCarril = 1.25f;
	bool _drunkDriverNoticed = false;
	GameObject _playerCar;
	float[]	_PosicionCarriles;
	float _playerCarVelocityMS;
	float _targetPosX;
	float _drunkDriverZigZagChangeTimer = 0;


	public void Init(GameObject player)
	{
		_playerCar = player;
		_drunkDriverNoticed = false;
		// Converts the player's top speed from kph to m/s and caps it at 70 (252 kph). With the
		// 0.85 multiplier, the drunk car then moves at most 59.5 m/s.
		_playerCarVelocityMS=_playerCar.GetComponent<CarController>().Engine.GetMaxKPH() / 3.6f;

		if (_playerCarVelocityMS > 70.0f)
			_playerCarVelocityMS = 70.0f;

		_PosicionCarriles = new float[4];
		for (int i = 0; i < 4; i++)
			_PosicionCarriles[i] = (2.5f) * (-2 + i) + (_centroCarril);
	}

	public void Move()
	{
		// A throwaway object one unit ahead at the target x gives the LookAt rotation. The
		// original rotation is restored, and the object is destroyed later in this call.
		GameObject targetObject = new GameObject ();
		targetObject.transform.position = new Vector3(_targetPosX, transform.position.y, transform.position.z + 1f);
		Quaternion original = this.transform.rotation;
		this.transform.LookAt (targetObject.transform);
		Quaternion targetRotation = this.transform.rotation;
		this.transform.rotation = original;

		float deltaTime = Time.deltaTime;
		// Capping the step at 0.02 s limits how far a slow frame can turn or move the car.
		if (deltaTime > 0.02f)
			deltaTime = 0.02f;

		this.transform.rotation = Quaternion.Slerp (this.transform.rotation, targetRotation, deltaTime); 

		this.transform.position = this.transform.position + this.transform.forward * (_playerCarVelocityMS*_drunkVelocityMultiplier) * deltaTime;
		Destroy (targetObject);

		drunkDriverZigZag ();
		checkDriverCollision ();

		if (!_drunkDriverNoticed)
		{
			// A negative difference, with the car behind the player, also passes this test.
			if ( transform.position.z - _playerCar.transform.position.z < 100)
			{
				_drunkDriverNoticed = true;
				GameMessenger.Broadcast (GameMessageType.drunkdriverspawn);
			}
		}
	}

	void checkDriverCollision()
	{
		// Checks a sphere of radius 3.5 on the mask layers. Colliders whose parent is this car are
		// skipped, and only cars less than 2 units to either side in local x are flagged.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 3.5f, m_mask);
		for (int i = hitColliders.Length -1 ; i >= 0 ; --i)
		{
			if (hitColliders[i].transform.parent.gameObject != gameObject)
			{
				IACarController carcontroller = hitColliders[i].GetComponentInParent<IACarController>();
				if (carcontroller)
				{
					Vector3 pos = Vector3.zero;
					pos = transform.InverseTransformPoint (hitColliders [i].transform.position);
					if(Mathf.Abs(pos.x) < 2.0f )
						carcontroller.SetExplosiveCollision();
				}
			}
		}
	}

	/// <summary>
	/// With the default 10 percent: 0 to 9 targets the player's x. 10 to 44 targets 1.25 to the
	/// right unless the player is at or past the rightmost lane centre. 45 to 99 targets 1.25 to
	/// the left unless the player is at or before the leftmost one. Targets at or beyond ±3.75 are
	/// then pulled in to ±3.125.
	/// </summary>
	void drunkDriverZigZag()
	{
		_drunkDriverZigZagChangeTimer += Time.deltaTime;
		if (_drunkDriverZigZagChangeTimer > 5)
		{
			_drunkDriverZigZagChangeTimer = 0;
			int val = Random.Range (0, 100);
			float playerx = _playerCar.transform.position.x;

			if (val < _DrunkDriverSeguimientoPercent) {
				_targetPosX = playerx;
			} else if (val < (100 - _DrunkDriverSeguimientoPercent) / 2) {
				if (playerx < _PosicionCarriles [3]) {
					_targetPosX = playerx + _centroCarril;
				} else {
					_targetPosX = playerx;
				}
			} else {
				if (playerx > _PosicionCarriles [0]) {
					_targetPosX = playerx - _centroCarril;
				} else {
					_targetPosX = playerx;
				}
			}

			if (_targetPosX >= _PosicionCarriles [3]) {
				_targetPosX = _PosicionCarriles [3] - _centroCarril * 0.5f;
			} else if (_targetPosX <= _PosicionCarriles [0]) {
				_targetPosX = _PosicionCarriles [0] + _centroCarril * 0.5f;
			}
		}
	}
}
