using UnityEngine;

/// <summary>
/// Drives one traffic car along its lane: +z, or -z on the opposite lanes (x below 0) in
/// two-way mode, at the lane speed from IACarVelocities. The position is worked out from the
/// last set position and the time since, so a car switched off by the race spawner keeps its
/// place on the road. An inactive car is parked at the origin with its colliders off; a
/// collided car stops where it is. The drunk driver variant is moved by IADrunkDriver.
/// </summary>
public class IACarController : MonoBehaviour
{
	[SerializeField]
	private eIAcar _type;

	[Header("Cambio de carril")]
	[SerializeField]
	private float _velocidadLateral = 2.0f;
	[SerializeField]
	private float _minTiempoCambioCarril = 1.0f;
	[SerializeField]
	private float _maxTiempoCambioCarril = 4.0f;
	[SerializeField]
	private float _distanciaSeguridad = 15.0f;

	[Header("Choque")]
	[SerializeField]
	private GameObject _explosionEffect;

	private const float AnchoCarril = 2.5f;
	private const float CentroCarril = 1.25f;
	private const float TiempoComprobacion = 0.1f;

	private IACarCollider _iaCarCollider;
	private IADrunkDriver _drunkDriver;
	private IACarVelocities _velocities;
	private IACarSpawner _spawner;
	private CarController _player;

	private bool _isActive;
	private bool _collided;
	private bool _playerCarCollision;
	private bool _explosiveCollision;

	private int _numeroCarril;
	private float _laneDisplacement;
	private int _direction = 1;

	// Position: x and y as set, z from _baseZ moving at _velocityMS since _baseTime.
	private float _posX;
	private float _posY;
	private float _baseZ;
	private float _baseTime;
	private float _velocityMS;
	private float _laneVelocityMS;

	private bool _multiLaneActions;
	private float _cambioCarrilTimer;
	private bool _cambiandoCarril;
	private int _carrilDestino;
	private float _comprobacionTimer;

	public eIAcar Type { get { return _type; } }

	public bool IsDrunkDriver { get { return GetComponent<IADrunkDriver>() != null; } }

	/// <summary> Whether the spawner has the car on the road (false: free in the pool).</summary>
	public bool IsActive { get { return _isActive; } }

	void Awake()
	{
		_drunkDriver = GetComponent<IADrunkDriver>();
		// IACarCollider.GetSize needs Init, and the spawner asks for the size of pooled cars.
		_iaCarCollider = GetComponentInChildren<IACarCollider>();
		if (_iaCarCollider != null)
			_iaCarCollider.Init();

		park();
	}

	void OnEnable()
	{
		// The race spawner switches far cars off and parks them at the origin; back on, the car
		// goes straight to where it would be by now.
		if (_isActive && _drunkDriver == null)
			transform.position = CalculatePosition();
	}

	void Update()
	{
		if (!_isActive || _collided)
			return;

		if (_drunkDriver != null)
		{
			if (_player != null)
				_drunkDriver.Move();
			return;
		}

		if (_multiLaneActions)
			updateLaneActions(Time.deltaTime);

		transform.position = CalculatePosition();
	}

	/// <summary>
	/// Where the car is now on the road, also while its GameObject is switched off.
	/// </summary>
	public Vector3 CalculatePosition()
	{
		if (_drunkDriver != null)
			return transform.position;

		return new Vector3(_posX, _posY, _baseZ + _direction * _velocityMS * (Time.time - _baseTime));
	}

	/// <summary> The drunk driver weaves around this player.</summary>
	public void SetPlayer(CarController player)
	{
		_player = player;
		if (_drunkDriver != null && _isActive && _player != null)
			_drunkDriver.Init(_player.gameObject);
	}

	/// <summary>
	/// True puts the car on the road (colliders on, no collision). False frees it for the pool:
	/// parked at the origin, stopped, colliders off.
	/// </summary>
	public void setIsActive(bool active)
	{
		if (active)
		{
			_isActive = true;
			_collided = false;
			_playerCarCollision = false;
			_explosiveCollision = false;
			showExplosion(false);
			resetLaneActions();
			if (_iaCarCollider != null)
				_iaCarCollider.Init();
			if (_drunkDriver != null && _player != null)
				_drunkDriver.Init(_player.gameObject);
		}
		else
			park();
	}

	/// <summary> Clears the collision (revive): the car drives on at its lane speed.</summary>
	public void setNotCollided()
	{
		_collided = false;
		_playerCarCollision = false;
		_explosiveCollision = false;
		showExplosion(false);
		if (_isActive)
		{
			rebase();
			_velocityMS = _laneVelocityMS;
		}
	}

	/// <summary> Offset from the lane centre, used by the next setPosition.</summary>
	public void setLaneDisplacement(float displacement)
	{
		_laneDisplacement = displacement;
	}

	/// <summary>
	/// Lane 0..3 (x -3.75, -1.25, 1.25, 3.75). In two-way mode lanes 0 and 1 drive towards -z.
	/// </summary>
	public void setNumeroCarril(int carril)
	{
		_numeroCarril = carril;
		_direction = isForwardLane(carril) ? 1 : -1;
		applyRotation();
	}

	/// <summary>
	/// Places the car at z and y of pos; x is the lane centre plus the lane displacement.
	/// </summary>
	public void setPosition(Vector3 pos)
	{
		_posX = laneX(_numeroCarril) + _laneDisplacement;
		_posY = pos.y;
		_baseZ = pos.z;
		_baseTime = Time.time;
		applyRotation();
		transform.position = new Vector3(_posX, _posY, _baseZ);
	}

	/// <summary> Lets the car change lanes: on its own, and round slower or stopped cars.</summary>
	public void SetMultiLaneActions(bool multiLane)
	{
		_multiLaneActions = multiLane;
		if (!multiLane)
			resetLaneActions();
	}

	/// <summary>
	/// Takes the speed of the car's lane for the player's bike category (km/h to m/s).
	/// </summary>
	public void setVelocity()
	{
		rebase();
		_laneVelocityMS = getLaneVelocityMS(_numeroCarril);
		_velocityMS = _collided ? 0.0f : _laneVelocityMS;
	}

	/// <summary>
	/// The car will move to a free next lane of its direction after a random time. Needs
	/// multi-lane actions.
	/// </summary>
	public void setCambioCarrilAutomatico()
	{
		if (_multiLaneActions && _drunkDriver == null)
			_cambioCarrilTimer = Random.Range(_minTiempoCambioCarril, _maxTiempoCambioCarril);
	}

	/// <summary> True when the car drives the player's way (+z).</summary>
	public bool getForward()
	{
		return _direction > 0;
	}

	/// <summary> The car has crashed: it stops where it is.</summary>
	public void setCollision()
	{
		if (_collided)
			return;

		rebase();
		_collided = true;
		_velocityMS = 0.0f;
		resetLaneActions();
	}

	public bool getCollision()
	{
		return _collided;
	}

	/// <summary> The crash was with the player's bike.</summary>
	public bool getPlayerCarCollision()
	{
		return _playerCarCollision;
	}

	public void setPlayerCarCollision()
	{
		_playerCarCollision = true;
	}

	/// <summary> Hit by the drunk driver: the car crashes and its explosion shows.</summary>
	public void SetExplosiveCollision()
	{
		if (_explosiveCollision)
			return;

		_explosiveCollision = true;
		setCollision();
		showExplosion(true);
	}

	// ----------------------------------------------------------------------------------------

	void park()
	{
		_isActive = false;
		_velocityMS = 0.0f;
		_laneVelocityMS = 0.0f;
		_posX = 0.0f;
		_posY = 0.0f;
		_baseZ = 0.0f;
		_baseTime = Time.time;
		resetLaneActions();
		showExplosion(false);
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
		if (_iaCarCollider != null)
			_iaCarCollider.DisableColliders();
	}

	/// <summary> Restarts the time base at the current z, before the speed changes.</summary>
	void rebase()
	{
		_baseZ = CalculatePosition().z;
		_baseTime = Time.time;
	}

	void showExplosion(bool show)
	{
		if (_explosionEffect != null && _explosionEffect.activeSelf != show)
			_explosionEffect.SetActive(show);
	}

	void applyRotation()
	{
		// The drunk driver steers itself.
		if (_drunkDriver != null)
			return;
		transform.rotation = _direction > 0 ? Quaternion.identity : Quaternion.Euler(0.0f, 180.0f, 0.0f);
	}

	static float laneX(int carril)
	{
		return AnchoCarril * (-2 + carril) + CentroCarril;
	}

	bool isTwoWay()
	{
		return Game.Instance != null && Game.Instance.getGameMode() == eGameMode.TwoWay;
	}

	bool isForwardLane(int carril)
	{
		if (_drunkDriver != null)
			return true;
		return !(isTwoWay() && laneX(carril) < 0.0f);
	}

	float getLaneVelocityMS(int carril)
	{
		if (_velocities == null)
			_velocities = FindObjectOfType<IACarVelocities>();
		if (_spawner == null)
			_spawner = FindObjectOfType<IACarSpawner>();

		eBikeCategory category = _spawner != null ? _spawner.Category : eBikeCategory.initial;
		return _velocities.GetLaneVelocitiesKPH(carril, category) / 3.6f;
	}

	void resetLaneActions()
	{
		_cambioCarrilTimer = 0.0f;
		_cambiandoCarril = false;
		_comprobacionTimer = 0.0f;
	}

	void updateLaneActions(float deltaTime)
	{
		if (_cambiandoCarril)
		{
			float targetX = laneX(_carrilDestino) + _laneDisplacement;
			_posX = Mathf.MoveTowards(_posX, targetX, _velocidadLateral * deltaTime);
			if (_posX == targetX)
			{
				_cambiandoCarril = false;
				_numeroCarril = _carrilDestino;
				setVelocity();
			}
			return;
		}

		if (_cambioCarrilTimer > 0.0f)
		{
			_cambioCarrilTimer -= deltaTime;
			if (_cambioCarrilTimer <= 0.0f)
			{
				_cambioCarrilTimer = 0.0f;
				int carril = getFreeNextLane();
				if (carril >= 0)
				{
					startLaneChange(carril);
					return;
				}
			}
		}

		_comprobacionTimer += deltaTime;
		if (_comprobacionTimer >= TiempoComprobacion)
		{
			_comprobacionTimer = 0.0f;
			checkCarAhead();
		}
	}

	/// <summary>
	/// A slower or stopped car ahead in the lane: move to a free next lane, or else keep its
	/// speed behind it. With the lane clear again the car takes its lane speed back.
	/// </summary>
	void checkCarAhead()
	{
		IACarController ahead = getCarAhead();
		float aheadSpeed = 0.0f;
		if (ahead != null)
			aheadSpeed = ahead._collided ? 0.0f : ahead._velocityMS * ahead._direction * _direction;

		if (ahead != null && aheadSpeed < _velocityMS)
		{
			int carril = getFreeNextLane();
			if (carril >= 0)
				startLaneChange(carril);
			else
			{
				rebase();
				_velocityMS = Mathf.Max(0.0f, aheadSpeed);
			}
		}
		else if (ahead == null && _velocityMS != _laneVelocityMS)
		{
			rebase();
			_velocityMS = _laneVelocityMS;
		}
	}

	void startLaneChange(int carril)
	{
		_carrilDestino = carril;
		_cambiandoCarril = true;
	}

	float getLength()
	{
		return _iaCarCollider != null ? _iaCarCollider.GetSize().z : 4.0f;
	}

	/// <summary> The nearest other traffic car ahead in this lane within the safety distance.</summary>
	IACarController getCarAhead()
	{
		Vector3 pos = CalculatePosition();
		Vector3 direction = Vector3.forward * _direction;
		float length = getLength() * 0.5f + _distanciaSeguridad;
		RaycastHit[] hits = Physics.RaycastAll(new Vector3(pos.x, 0.5f, pos.z), direction, length);

		IACarController nearest = null;
		float nearestDistance = float.MaxValue;
		foreach (RaycastHit hit in hits)
		{
			IACarController other = getTrafficCar(hit.collider);
			if (other != null && hit.distance < nearestDistance)
			{
				nearest = other;
				nearestDistance = hit.distance;
			}
		}
		return nearest;
	}

	/// <summary>
	/// A next lane of the same direction with no other traffic car alongside, or -1. Both sides
	/// free: one at random.
	/// </summary>
	int getFreeNextLane()
	{
		int minCarril = 0;
		int maxCarril = 3;
		if (isTwoWay())
		{
			minCarril = _direction > 0 ? 2 : 0;
			maxCarril = _direction > 0 ? 3 : 1;
		}

		int left = _numeroCarril - 1;
		int right = _numeroCarril + 1;
		bool leftFree = left >= minCarril && isLaneFree(left);
		bool rightFree = right <= maxCarril && isLaneFree(right);

		if (leftFree && rightFree)
			return Random.Range(0, 2) == 0 ? left : right;
		if (leftFree)
			return left;
		if (rightFree)
			return right;
		return -1;
	}

	bool isLaneFree(int carril)
	{
		Vector3 pos = CalculatePosition();
		float span = getLength() + _distanciaSeguridad;
		Vector3 origin = new Vector3(laneX(carril), 0.5f, pos.z - span);
		foreach (RaycastHit hit in Physics.RaycastAll(origin, Vector3.forward, span * 2.0f))
		{
			if (getTrafficCar(hit.collider) != null)
				return false;
		}
		return true;
	}

	IACarController getTrafficCar(Collider collider)
	{
		if (collider == null || !collider.enabled)
			return null;
		IACarController other = collider.GetComponentInParent<IACarController>();
		// The drunk driver weaves across lanes and is not waited for.
		if (other == null || other == this || !other._isActive || other._drunkDriver != null)
			return null;
		return other;
	}
}
