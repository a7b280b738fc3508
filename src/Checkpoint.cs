/*
 * Keeps one checkpoint marker moving ahead of the player bike along z. Each time the bike passes
 * it, the marker jumps forward, and from the second pass on it broadcasts checkpoint messages and
 * multiplies the gap by a factor read from Game in Start. Init must run before the first Update,
 * because it assigns _game, both bikes and the starting gap. In race mode the marker also reports,
 * once only, when the opponent passes it.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour 
{

	[SerializeField]
	private GameObject _cuadros;

	private float 		_distance;
	private float		_distanceIncrementMultiplicator;
	private CarController _playerBike;
	private CarController _opponentBike;
	private int _nCheckpoint;
	private Game	_game;
	private bool _raceMode;
	private bool _opponentFinished;
	public float _lastPos;


	public CarController PlayerBike
	{
		set
		{
			_playerBike = value;
		}

	}

	public int NCheckpoint
	{
		get
		{
			return _nCheckpoint;
		}
		set
		{
			_nCheckpoint = value;
		}
	}

	void Start () 
	{
		_cuadros.SetActive(true);
		_distanceIncrementMultiplicator = Game.Instance.CheckpointDistanceIncrementMultiplicator;
    }
	
	// Update is called once per frame
	void Update () 
	{
        checkBikes();

    }

    void checkBikes()
    {
		if (_game.getGameState() != eGameState.PLAYING)
			return;
        if (_playerBike.transform.position.z > transform.position.z)
		{
			// The first pass, with NCheckpoint still 0, only moves the marker. Example: a gap of
			// 100 and a multiplier of 1.5 give a first jump of 100 with no broadcast, then 150
			// with a broadcast, then 225.
			if (NCheckpoint > 0)
			{
				GameMessenger.Broadcast(GameMessageType.checkpoint);
				if (Game.Instance.NightMode)
				{
					GameMessenger.Broadcast(GameMessageType.nightcheckpoint);
				}
				_distance *= _distanceIncrementMultiplicator;
			}
			
			
            _lastPos = transform.position.z;
            transform.position += Vector3.forward * _distance;
			NCheckpoint ++;
		}
		if (_raceMode)
		{
			if (NCheckpoint>0)
			{
				if (!_opponentFinished)
				{
					// The player test above runs first, so in a frame where the player passes, the
					// opponent is tested against the marker's new, further position.
					if (_opponentBike.transform.position.z > transform.position.z)
					{
						_opponentFinished = true;
						_game.onOpponentFinishRace();
					}
				}				
			}
		}
    }

    public void Init(int distance, CarController player, CarController opponent)
    {        
        _distance = distance;
        _playerBike = player;
        _opponentBike = opponent;
		_game = Game.Instance;
		_raceMode = _game.getGameMode() == eGameMode.Race;
		_opponentFinished = false;
		NCheckpoint = 0;
    }
}
