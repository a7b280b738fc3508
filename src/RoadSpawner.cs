/*
 * Streams 200-unit road segments ahead of the leading bike and removes those left too far behind
 * the trailing one. The segment environments follow a sequence of stretches and transitions, and
 * the ambient sound follows the current type. Init must run first, since it creates or empties the
 * Roads parent, resets the limits and counters, and spawns the first two segments.
 */
using UnityEngine;

public class RoadSpawner : MonoBehaviour 
{
    private bool _collision;
    private int _roadCount;
	private int	_maxRoadCount;
	private eRoadType _roadType;
	private int Secuencia;
	private float _frontLimit;
	private float _backLimit;
	private SoundController _soundController;
	private GameObject _roadParent;
	private GameObject _playerBike;
	private GameObject _IARaceBike;
	private bool _raceMode;
	private GameObject _frontBike;
	private GameObject _backBike;

	public GameObject PlayerBike
	{
		get
		{
			return _playerBike;
		}
		set
		{
			_playerBike = value;
		}		
	}
	public GameObject IARaceBike
	{
		get
		{
			return _IARaceBike;
		}
		set
		{
			_IARaceBike = value;
		}		
	}
	public bool RaceMode
	{
		get
		{
			return _raceMode;
		}
		set
		{
			_raceMode = value;
		}
	}

	// Use this for initialization
	private void Start () 
	{
		_collision = false;
    }

	// Update is called once per frame
	private void Update () 
	{
		if (Game.Instance.getGameState()==eGameState.PLAYING)
		{
			_frontBike = _playerBike;
			_backBike = _playerBike;

			// In race mode the bike further ahead drives spawning, and the bike behind drives
			// cleanup.
			if (_raceMode)
			{
				if (_IARaceBike.transform.position.z > _playerBike.transform.position.z)
				{
					_frontBike = _IARaceBike;
				}
				else
				{
					_backBike = _IARaceBike;
				}
			}
			// At most one segment is spawned per frame, because each spawn moves _backLimit
			// forward by 200.
			if (_frontBike.transform.position.z > _backLimit)
			{
				checkBackRoads();
				spawnRoad();
			}
		}
	}

	private void checkBackRoads()
	{
		foreach(Transform t in _roadParent.transform)
		{
			// Children more than 400 units behind the trailing bike are removed. Destroy takes
			// effect at the end of the frame, so the loop still walks every child.
			if (t.position.z < (_backBike.transform.position.z - 400))
			{
				Destroy (t.gameObject);
			}
		}
	}
	
	private void setSound()
	{
		// The first call only caches the controller, so ambient sound starts from the second
		// spawn. The sound uses the type from before this spawn's change of type.
		if (_soundController == null)
		{
			_soundController = Game.Instance.SoundController;
		}
		else
		{
			_soundController.playAmbientSound(_roadType);
		}
	}

    private void spawnRoad()
    {
		setSound();
        // When a stretch ends, the next type is chosen. A plain type goes, with a 50/50 roll, to
        // one of its two transitions, each lasting 1 segment. A transition goes to its target
        // type, for 8 to 19 segments (campo, bosque) or 8 to 15 (ciudad), since integer
        // Random.Range excludes its maximum.
        if (_roadCount == _maxRoadCount)
        {
			int random = Random.Range(0, 100);
			switch(_roadType)
			{
				case eRoadType.campo:
					if (random >= 50)
					{
						_roadType = eRoadType.campo_bosque;
					}
					else
					{
						_roadType = eRoadType.campo_ciudad;
					}
					_maxRoadCount = 1;
				break;

				case eRoadType.bosque:
					if (random >= 50)
					{
						_roadType = eRoadType.bosque_campo;
					}
					else
					{
						_roadType = eRoadType.bosque_ciudad;
					}
					_maxRoadCount = 1;
				break;

				case eRoadType.ciudad:
					if (random >= 50)
					{
						_roadType = eRoadType.ciudad_campo;
					}
					else
					{
						_roadType = eRoadType.ciudad_bosque;
					}
					_maxRoadCount = 1;
				break;

				case eRoadType.bosque_ciudad:
					_roadType = eRoadType.ciudad;
					_maxRoadCount = Random.Range(8,16);
				break;

				case eRoadType.bosque_campo:
					_roadType = eRoadType.campo;		
					_maxRoadCount = Random.Range(8,20);
				break;

				case eRoadType.campo_bosque:
					_roadType = eRoadType.bosque;
					_maxRoadCount = Random.Range(8,20);
				break;

				case eRoadType.campo_ciudad:
					_roadType = eRoadType.ciudad;
					_maxRoadCount = Random.Range(8,16);
				break;

				case eRoadType.ciudad_campo:
					_roadType = eRoadType.campo;
					_maxRoadCount = Random.Range(8,20);
				break;

				case eRoadType.ciudad_bosque:
					_roadType = eRoadType.bosque;
					_maxRoadCount = Random.Range(8,20);
				break;

			}
			// The segment spawned now counts as the first of the new stretch.
			_roadCount = 1; 
				
        }
        else
        {
            _roadCount++;
        }

        Vector3 spawnpoint = new Vector3(0,0,_frontLimit);
		GameObject prefab = PrefabsList.Instance.getRandomRoad(_roadType);
		prefab= Instantiate(prefab, spawnpoint, gameObject.transform.rotation);
		prefab.transform.parent = _roadParent.transform;
		// Example: Init leaves segments at z 0 and 200, with _frontLimit 400 and _backLimit 0. The
		// next spawn happens once the leading bike passes z 0.
		_backLimit += 200;
		_frontLimit += 200;
    }

    public void Init()
    {
		if (_roadParent==null)
		{
			_roadParent = new GameObject("Roads");
		}
		else
		{
			foreach(Transform t in _roadParent.transform)
			{
				Destroy (t.gameObject);
			}
		}
        
        _frontLimit = 0;
        _backLimit = -400;
		_roadCount = 0;
		// A max of 2 makes the two spawns below fill the opening campo stretch, so the next spawn
		// starts a transition.
		_maxRoadCount = 2;
		_roadType = eRoadType.campo;
		spawnRoad();
		spawnRoad();
    }
}
