/*
 * Places pooled AI traffic cars around the player on a four-lane road. Init records the mode and
 * category and computes the lane centres. Outside race mode it fills the pool with random models.
 * In race mode it lays out the whole route once from _trafficSeed. Outside race mode, Update
 * advances a spawn cursor (_lastPos) whenever the player passes it. Each time, it first retires
 * cars more than 50 units behind, then places one batch ahead or behind depending on the player's
 * speed. In race mode, Update instead switches cars on and off by distance from the player. A
 * drunk driver takes a normal car's slot once the player has covered _minDrunkDriverDistance, and
 * the next four forward batches are then skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class IACarSpawner : MonoBehaviour
{
	[SerializeField]
	private LayerMask m_mask;

	[SerializeField]
	private int _MaxIACarPool = 20;
	[SerializeField]
	private AnimationCurve _CurveSpawner;
	[SerializeField]
	private float _SpawnTime;
	[SerializeField]
	private float _minDrunkDriverDistance = 100f;

	/// <summary>
	/// One planned race car: model id (cast to eIAcar), lane index 0 to 3, z position, and which
	/// side of the lane centre it is offset to.
	/// </summary>
	private struct sIaCarData
	{
		public int id;
		public int    lane;
		public float position;
		public bool rightDisplacement;
	};

	[SerializeField]
	private int _trafficSeed;
	private float		_viewDistance;
	/// <summary>
	/// Outside race mode, a 0-to-1 phase; in race mode, seconds since the last visibility pass in
	/// updateCinta.
	/// </summary>
	private float		_TimerControl;
	private float		_anchoCarril;
	private float		_centroCarril;
	/// <summary>
	/// Lane centre x values from 2.5 * (i - 2) + 1.25, which gives -3.75, -1.25, 1.25 and 3.75.
	/// </summary>
	private float[]		_PosicionCarriles;
	private eGameMode	_gameMode;
	private eRaceMode	_racemode;
	private eBikeCategory	_category;
	private bool		_iaRace;
	private CarController	_playerCar;
	/// <summary>
	/// Z of the spawn cursor. Update spawns a batch once the player's z passes it, and each batch
	/// moves it on by 20 or 100.
	/// </summary>
	private int		_lastPos;

	private IACarsPool	_iaCarsPool;

	List<sIaCarData> _iacarDataList = new List<sIaCarData> ();

	/// <summary>
	/// Extra cars per checkpoint reached, added to each non-race forward batch.
	/// </summary>
	int 		_checkpointIncrementMaxIacars;
	/// <summary>
	/// Forward batches still to skip after a drunk driver was placed; each skipped call decrements
	/// it.
	/// </summary>
	int countToSpawnIACars;
	/// <summary>
	/// Z from which the distance toward the next drunk driver is measured.
	/// </summary>
	float _lastDrunkDriverPosition;

	public CarController PlayerCar { get { return _playerCar; } }
	/// <summary> The category whose lane speeds the traffic drives at.</summary>
	public eBikeCategory Category { get { return _category; } }

	void Start ()
	{

	}

	/// <summary>
	/// Needs _iaCarsPool to exist already, which Init creates; the pool is handed the same player.
	/// </summary>
	public void SetPlayer(CarController player)
	{
		_playerCar = player;
		_iaCarsPool.SetPlayer (_playerCar);
	}

	/// <summary>
	/// Outside race mode the pool is built before the lane table, but nothing is placed until
	/// SpawnForwardIACars runs at the end. In race mode the pool is built inside
	/// SpawnGhostRaceIACars, because its model list comes from the seeded layout.
	/// </summary>
	public void Init(CarController player, eGameMode gamemode, eRaceMode racemode, eBikeCategory category)
	{
		_viewDistance = GameObject.Find ("Main Camera").GetComponent<Camera> ().farClipPlane;
		_gameMode = gamemode;
		_racemode = racemode;
		_category = category;
		_playerCar = player;
		_lastPos = 0;
		if (_gameMode != eGameMode.Race)
		{
			eIAcar[] iaList = new eIAcar[ _MaxIACarPool ];
			// The integer Random.Range excludes its upper bound, so each slot gets a model id from
			// 0 to 15.
			for (int i = 0; i < iaList.Length ; ++i)
				iaList [i] = (eIAcar)(Random.Range (0, 16));

			initPool (iaList);
		}

		_checkpointIncrementMaxIacars = Game.Instance.CheckpointIACarsIncrement;

		_anchoCarril = 2.5f;
		_centroCarril = 1.25f;
		_PosicionCarriles = new float[4];
		for (int i = 0; i < 4; i++)
			_PosicionCarriles[i] = _anchoCarril * (-2 + i) + _centroCarril;
		_TimerControl = 0.0f;
		// Starting from the player's current z means the first drunk driver needs a full
		// _minDrunkDriverDistance of travel.
		_lastDrunkDriverPosition = Game.Instance.getPlayerBike ().transform.position.z;;

		if (_gameMode != eGameMode.Race)
			SpawnForwardIACars ();
		else
			SpawnGhostRaceIACars (category);
	}

	/// <summary>
	/// Creates the pool on first use. On later calls it destroys the existing car objects before
	/// Init refills the pool from the new list, so an earlier layout leaves no cars behind.
	/// </summary>
	void initPool(eIAcar[] list)
	{
		if (_iaCarsPool == null)
			_iaCarsPool = new IACarsPool ();
		else
		{
			for (int i = 0; i < _iaCarsPool.IacarList.Length; i++)
				Destroy (_iaCarsPool.IacarList[i]);
		}

		_iaCarsPool.Init (GameObject.Find ("IACarPool"), _playerCar, list);
	}

	void Update ()
	{
		if (_gameMode != eGameMode.Race)
		{
			// At most one batch per frame, and the cursor moves only 20 or 100 per batch, so a
			// player far past the cursor is caught up over several frames.
			if (_lastPos < PlayerCar.transform.position.z)
			{
				checkBackCars ();
				SpawnIACars ();
			}

			_TimerControl += Time.deltaTime / _SpawnTime;
			if (_TimerControl > 1.0f)
				_TimerControl = 0.0f;
		}
		else
			updateCinta ();
	}

	/// <summary>
	/// Every 0.1 s it enables the cars whose computed z lies between 10 behind and 200 ahead of the
	/// player, and disables the rest, moving them to the origin. For example, with the player at
	/// 1000, a car at 1150 (distance 150) is shown and one at 985 (distance -15) is hidden.
	/// </summary>
	void updateCinta()
	{
		_TimerControl += Time.deltaTime;

		if (_TimerControl > 0.1f)
		{
			_TimerControl = 0;
			int count = _iaCarsPool.IacarList.Length;;
			float playerPosition = Game.Instance.getPlayerBike ().transform.position.z;;
			IACarController controller;
			bool active;

			int activeCount = 0;
			float distance = 0;
			for (int i = 0 ; i < count ; ++i)
			{
				controller = _iaCarsPool.IacarList [i].GetComponent<IACarController> ();
				distance   = controller.CalculatePosition ().z - playerPosition;
				active = (distance < 200) && (distance > -10);
				// SetActive is called only when the state differs, so a steady car costs just the
				// comparison.
				if (controller.gameObject.activeSelf != active)
					controller.gameObject.SetActive (active);

				if (active)
					++activeCount;
				else
					controller.transform.position = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// Retires every pooled car more than 50 units behind the player. If the drunk driver is that
	/// far behind and its z is not exactly 0, it clears the skip counter and restarts the
	/// drunk-driver distance from the player's z.
	/// </summary>
	void checkBackCars()
	{
		IACarController controller;
		foreach (GameObject car in _iaCarsPool.IacarList)
		{
			if (car.transform.position.z < _playerCar.transform.position.z - 50f)
			{	
				controller = car.GetComponent<IACarController> ();
				controller.setIsActive (false);
			}
		}

		controller = _iaCarsPool.getDrunkDriver ().GetComponent<IACarController> ();
		if (controller.transform.position.z < _playerCar.transform.position.z - 50f)
		{
			if (controller.transform.position.z != 0.0f)
			{
				countToSpawnIACars = 0;
				_lastDrunkDriverPosition = Game.Instance.getPlayerBike ().transform.position.z;
			}
		}
	}
	
	/// <summary>
	/// For example, at 30 kph the cursor moves 20 and a car is placed behind. At 80 kph it moves
	/// 100 and a forward batch is placed.
	/// </summary>
	void SpawnIACars ()
	{
		// NOTE: Movimientos segun la distancia recorrida
		if (PlayerCar.Speedometer.KPH < 40.0f) // NOTE: ESTA PARADO
		{
			_lastPos += 20;
			SpawnBackIACars();
		}
		else // NOTE:  AVANZANDO
		{
			_lastPos += 100;
			SpawnForwardIACars ();
		}
	}

	/// <summary>
	/// Offset from the lane centre scaled by the free width: (2.5 - car width) * 0.4, to a random
	/// side. For example, a car 1.8 wide gets ±0.28.
	/// </summary>
	float CalcLaneDisplacement( GameObject car )
	{
		return ( 2.5f - car.GetComponentInChildren<IACarCollider>().GetSize().x ) * 0.4f * Mathf.Sign( Random.Range( -1.5f, 1.5f ) );
	}
	
	/// <summary>
	/// Same offset as above, but the side comes from the flag, so the seeded race layout fixes it.
	/// </summary>
	float CalcLaneDisplacement( GameObject car, bool derecha )
	{
		int rightside=0;
		if( derecha)
			rightside=1;
		else
			rightside=-1;

		return ( 2.5f - car.GetComponentInChildren<IACarCollider>().GetSize().x ) * 0.4f * rightside;
	}

	/// <summary>
	/// Outside race mode, the count is 1 + checkpoints * increment. For example, 2 checkpoints with
	/// an increment of 1 gives 3 cars, spaced 200/3 apart starting 100 past the cursor: _lastPos +
	/// 100, + 166.7 and + 233.3.
	/// </summary>
	void SpawnForwardIACars ()
	{
		if (countToSpawnIACars < 1)
		{
			int laneNumber;
			GameObject iacar=null;
			float NumIACars;
			if( _gameMode == eGameMode.Race)
				NumIACars=_CurveSpawner.Evaluate (_TimerControl);
			else
				NumIACars=1+(ScoresManager.Instance.Checkpoints * _checkpointIncrementMaxIacars);
			for (int i = 0; i < NumIACars; i++)
			{
				bool drunkDriverTimerExpired = Game.Instance.getPlayerBike ().transform.position.z - _lastDrunkDriverPosition > _minDrunkDriverDistance;
				bool easyLevel = Game.Instance.GameMode == eGameMode.Race && Game.Instance._IARaceLevel == eIALevel.Easy;
				// On the easy race level a normal car is always requested, whatever distance has
				// been covered.
				bool useNormalCar = !drunkDriverTimerExpired || easyLevel;

				if (useNormalCar)
					iacar = _iaCarsPool.getIACar ();
				else
					iacar = _iaCarsPool.getDrunkDriver ();

				// A null car leaves that slot in the batch empty.
				if ( iacar != null )
				{
					IACarController controller = iacar.GetComponent<IACarController>();

					if (controller.IsDrunkDriver)
					{
						// The next four calls to this method only decrement this counter, so no
						// forward traffic is added in that stretch.
						countToSpawnIACars = 4;
						// Where it is placed below, not where the pool left it.
						_lastDrunkDriverPosition = _lastPos + (200.0f/NumIACars)*i + 100;
					}

					laneNumber = Random.Range (0, 4);
					float xPosCarril = _PosicionCarriles [laneNumber];
					float car_dis= (200.0f/NumIACars)*i;
					Vector3 initPos = new Vector3 (xPosCarril, 0, _lastPos + car_dis + 100);

					// The clearance ray is centred on the spawn point at height 0.5 and spans the
					// car's length plus 100. A hit skips positioning and activating this car.
					float carDistance = iacar.GetComponentInChildren<IACarCollider> ().GetSize ().z + 100;
					Vector3 position = new Vector3 (initPos.x, 0.5f, initPos.z - carDistance * 0.5f);

					RaycastHit[] hits = Physics.RaycastAll (position, Vector3.forward, carDistance, m_mask.value);
					if (hits != null && hits.Length == 0)
					{
						controller.setLaneDisplacement( CalcLaneDisplacement( iacar ) );
						controller.setNumeroCarril (laneNumber);
						controller.setPosition (initPos);
						controller.SetMultiLaneActions (true);
						controller.setIsActive (true);
						controller.setVelocity ();
						// Only the cars in slots 0 and 2 of a batch also get automatic lane
						// changes.
						if (i == 0 || i == 2)
							controller.setCambioCarrilAutomatico ();
					}
				}
			}
		}
		else
			countToSpawnIACars--;
	}
	
	/// <summary>
	/// Places a single car 30 units behind the cursor in a random lane. Its clearance ray spans
	/// only the car's own length.
	/// </summary>
	void SpawnBackIACars ()
	{
		int laneNumber;
		GameObject iacar = null;
		float NumIACars = 1;
		for( int i=0; i<NumIACars; i++)
		{
			laneNumber = Random.Range (0, 4);
			float xPosCarril = _PosicionCarriles [laneNumber];
			float backposz = _lastPos - 30;
			Vector3 initPos=new Vector3( xPosCarril, 0, backposz);
			iacar=_iaCarsPool.getIACar();

			if( iacar != null )
			{
				float carDistance=iacar.GetComponentInChildren<IACarCollider>().GetSize().z;
				Vector3 position = new Vector3(initPos.x, 0.5f, initPos.z - carDistance * 0.5f);

				RaycastHit[] hits = Physics.RaycastAll (position, Vector3.forward, carDistance, m_mask.value);
				if (hits != null && hits.Length == 0)
				{
					IACarController controller = iacar.GetComponent<IACarController>();
					controller.setLaneDisplacement( CalcLaneDisplacement( iacar ) );
					controller.setIsActive (true);
					controller.SetMultiLaneActions (true);
					controller.setNumeroCarril (laneNumber);
					controller.setVelocity ();
					controller.setPosition (initPos);
				}
			}
		}
	}

	/// <summary>
	/// Picks a seed from 0 to 99; it takes effect the next time the race layout is built.
	/// </summary>
	public void RandomiceTraffic()
	{
		_trafficSeed = Random.Range( 0, 100 );
	}

	public int TrafficSeed
	{
		get { return _trafficSeed; }
		set { _trafficSeed = value; }
	}

	/// <summary>
	/// Reseeds Random, so the sequence of Random.Range calls below fixes the layout. Adding,
	/// removing or reordering a draw changes the traffic produced by every existing seed.
	/// </summary>
	void SpawnGhostRaceIACars(eBikeCategory category)
	{
		_iacarDataList.Clear ();
		float posZ = 60;
		int seed = _trafficSeed;
		Random.InitState (seed);

		sIaCarData data;
		sTrafficDistance distances = FindObjectOfType<IACarVelocities> ().GetDistances (category);
		// Each car sits a random gap after the previous one, starting from 60. For example, with
		// Min 30 and Max 50 the first car lands between 90 and 110. The loop ends once a position
		// reaches RaceDistance.
		while( posZ < Game.Instance.RaceDistance )
		{
			data = new sIaCarData ();
			data.id = Random.Range (0, 16);
			data.lane = Random.Range (0, 4);

			data.position = Random.Range(distances.Min, distances.Max) + posZ;

            // Drawn only for its sign, but the draw also keeps the random sequence in step.
            float randomPosX = Random.Range (-1.5f, 1.5f);
			data.rightDisplacement = randomPosX > 0;

			_iacarDataList.Add (data);

			posZ = data.position;
		}

		// The pool is built from exactly these models, so getIACar can then fetch each planned
		// type in the same order.
		eIAcar[] iaList = new eIAcar[_iacarDataList.Count];
		for (int i = 0; i < iaList.Length; i++)
			iaList [i] = (eIAcar)_iacarDataList[i].id;
		initPool (iaList);

		GameObject iacar = null;
		float numIACars = _iacarDataList.Count;
		for (int i = 0; i < numIACars; i++)
		{
			data = _iacarDataList[i];
			iacar = _iaCarsPool.getIACar ( (eIAcar)data.id);
			IACarController controller = iacar.GetComponent<IACarController>();
			float laneDisplacement = CalcLaneDisplacement( iacar, data.rightDisplacement );
			float posX = _PosicionCarriles [data.lane] + laneDisplacement;
			Vector3 initPos = new Vector3 (posX, 0, data.position);
			controller.setLaneDisplacement( laneDisplacement );
			// Race cars keep to their lane and are not given multi-lane actions.
			controller.SetMultiLaneActions (false);
			controller.setNumeroCarril (data.lane);
			controller.setPosition (initPos);
			controller.setIsActive (true);
			controller.setVelocity ();
		}
	}

	/// <summary>
	/// Deactivates the drunk driver and every pooled car whose z lies within distance of the
	/// player, on either side.
	/// </summary>
	public void DeleteNearCars(int distance)
	{
		if (Mathf.Abs(_iaCarsPool.getDrunkDriver().transform.position.z - this.PlayerCar.transform.position.z) < distance )
			_iaCarsPool.getDrunkDriver().GetComponent<IACarController>().setIsActive (false);
		
		foreach (GameObject iacar in _iaCarsPool.IacarList) 
		{
			if (Mathf.Abs(iacar.transform.position.z - this.PlayerCar.transform.position.z) < distance )
				iacar.GetComponent<IACarController>().setIsActive(false);
		}
	}

	/// <summary>
	/// Calls setNotCollided on the drunk driver and on every pooled car.
	/// </summary>
	public void SetNotCollided()
	{
		_iaCarsPool.getDrunkDriver().GetComponent<IACarController>().setNotCollided ();

		foreach (GameObject iacar in _iaCarsPool.IacarList )
		{
			iacar.GetComponent<IACarController>().setNotCollided();
		}
	}
}
