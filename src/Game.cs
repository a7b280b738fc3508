/*
 * Runs one play session as a lazily found singleton. Start sends analytics and calls Init, which
 * resets the race flags, enters the countdown, spawns the player bike and, in races, an opponent
 * that is an AI bike or a recorded ghost, then sets up checkpoint, road, weather, traffic and
 * camera. Update drives the state machine in _gameState: the countdown ticks in unscaled time
 * while time scale is nearly zero, and play either spends a time budget that checkpoint messages
 * top up or counts race time up to the finish. setGameState applies side effects only when the
 * state changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    [SerializeField]
    public eGameMode GameMode;
    [SerializeField]
    public eIALevel _IARaceLevel;
    [SerializeField]
    private int _RaceDistance = 3000;
    [SerializeField]
    private int _CheckpointDistance = 500;
    [SerializeField]
    private float _checkpointDistanceIncrementMultiplicator = 1.50f;
    [SerializeField]
    private int _checkpointIACarsIncrement = 2;
    [SerializeField]
    private bool _nightMode = false;
    [SerializeField]
    private float _countDownMaxTimer = 0.5f;

    [SerializeField]
    private float MaxHealth;
    [SerializeField]
    private float InitialTime;
    [SerializeField]
    private Checkpoint _checkpoint;
    /// <summary>
    /// Outside races this is the seconds left, counted down to 0. In races it is the elapsed race
    /// time, counted up, and ghost replays read it through Timer to pick their recorded state.
    /// </summary>
    [SerializeField]
    private float _timer;

    [SerializeField]
    private int _CollisionMinVelocity = 80;

    [SerializeField]
    private BikeSpawner _BikeSpawner;
    [SerializeField]
    private IACarSpawner _IACarSpawner;
    [SerializeField]
    private RoadSpawner _roadSpawner;
    private PrefabsList _PrefabsList;
    private SoundController _SoundController;

    /// <summary>
    /// Which lane the player spawns in. Init chooses it, and Revive reuses it so a respawned bike
    /// returns to the same side.
    /// </summary>
    private eSpawnSide _playerbikeside = eSpawnSide.center;

    /// <summary>
    /// Countdown steps left; 0 means no countdown is running, so updateCountDown does nothing.
    /// </summary>
    private int _countDownCount = 0;
    private float _countDownTime;

    /// <summary>
    /// Cached by Instance on first access.
    /// </summary>
    private static Game _instance;

    private int _nCheckpoint;

    private GameObject _playerBike;
    private CarController _playerBikeController;
    /// <summary>
    /// Set only in race mode, from either an AI bike or a ghost bike; it stays null in other modes.
    /// </summary>
    private CarController _OpponentBikeController;

    private UiCountDown _UiCountDown;
    private eGameState _gameState;

    //Race
    private bool _winRace;

    private bool _finishRacePlayer;
    private bool _finishRaceOpponent;
    private float _finishRaceTimePlayer;
    private float _finishRaceTimeOpponent;
    /// <summary>
    /// Makes SavePlayerGameInfo pay coins at most once per session; Init clears it again on
    /// restart.
    /// </summary>
    private bool _saved;

    private eRaceMode _RaceMode;
    private bool _drunkDriverNotice;

    private CameraController _camera;

    /// <summary>
    /// Looks the component up in the scene on first use and caches it; it returns null while no
    /// Game exists in the scene.
    /// </summary>
    public static Game Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<Game>();
            }

            return _instance;
        }
    }

    public CarController getPlayerBikeController()
    {
        return _playerBikeController;
    }
    public CarController getOpponentBikeController()
    {
        return _OpponentBikeController;
    }

    /// <summary>
    /// Runs once per scene load. Restarts go through goRestart, which calls Init directly and does
    /// not repeat the analytics sent here.
    /// </summary>
    private void Start()
    {
        _PrefabsList = PrefabsList.Instance;
        _SoundController = FindObjectOfType<SoundController>();
        _SoundController.setInGameMusic(true);

        GameMessenger.AddListener(GameMessageType.checkpoint, onCheckpoint);

        Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_played, "InGame", 
            eAnalyticsEvent.event_played.ToString(), "Bike", 
            Configuration.Instance.Bike.GetBike().ToString(),
            0);

        Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_played, "InGame", 
            eAnalyticsEvent.event_played.ToString(), "Driver",
            Configuration.Instance.getDriverType().ToString(),
            0);

        Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_played, eCustomDimension.bike,
            Configuration.Instance.Bike.GetBike().ToString());

        Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_played, eCustomDimension.driver,
            Configuration.Instance.getDriverType().ToString());
        
        // The mode label depends only on whether a challenge is active; the value sent alongside
        // it is the race mode in races and the game mode otherwise.
        string game_mode_name = "GameMode_Selected_SinglePlayer";
        if (Main.Instance.GhostBikeManager.GetChallengeModeActive())
            game_mode_name = "GameMode_Selected_Multiplayer";
        
        if(Configuration.Instance.GetGamesPlayed() > 0) //Evitamos el primer envio de Analytics antes de que salga el popup de consentimiento
        {
            Debug.Log("Envia Analytics modo juego");
            if (Configuration.Instance.getGameMode() == eGameMode.Race)
            {
                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_selection, "InGame",
                    eAnalyticsEvent.event_selection.ToString(), game_mode_name,
                    Configuration.Instance.getRaceMode().ToString(),
                    0);
            }
            else
            {
                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_selection, "InGame",
                    eAnalyticsEvent.event_selection.ToString(), game_mode_name,
                Configuration.Instance.getGameMode().ToString(),
                0);
            }
        }

        Init();
    }


    /// <summary>
    /// Unregisters the handler so the messenger does not call onCheckpoint on a destroyed Game.
    /// </summary>
    private void OnDestroy()
    {
        GameMessenger.RemoveListener(GameMessageType.checkpoint, onCheckpoint);
    }
    public float Timer
    {
        get
        {
            return _timer;
        }
    }

    public SoundController SoundController
    {
        get
        {
            return _SoundController;
        }
        set
        {
            _SoundController = value;
        }
    }
    public bool NightMode
    {
        get
        {
			return _nightMode;
        }
    }

    /// <summary>
    /// Shared by Start and goRestart. It resets every per-race flag before spawning, so a restart
    /// in the same scene begins clean.
    /// </summary>
    private void Init()
    {
        GameMessenger.Broadcast(GameMessageType.initIngame);

        NortaVoController.Instance.LevelStart(Configuration.Instance.getGameMode().ToString());

        // The session counter and the stored games-played count both go up on every Init, restarts
        // included.
        Configuration.Instance.GamesPlayedSession++;
        Configuration.Instance.AddGamePlayed();
        Configuration.Instance.Pushiap.AddReviveRewardedPlayedTimes();

        _camera = FindObjectOfType<CameraController>();

        _winRace = false;
        _finishRacePlayer = false;
        _finishRaceOpponent = false;
        _finishRaceTimePlayer = 0;
        _finishRaceTimeOpponent = 0;
        _saved = false;

        _nCheckpoint = 0;

        GuiManager.Instance.ChangeGui("UiHudQuest");
        GuiManager.Instance.AddGui("UiJoystick");

        FindObjectOfType<UiFadeout>().Init();
        GameMode = Configuration.Instance.getGameMode();
        _RaceMode = Configuration.Instance.getRaceMode();
        GhostBike ghost = null;
        eBikeCategory category = eBikeCategory.initial;
        if (GameMode == eGameMode.Race)
        {
            if (_RaceMode == eRaceMode.RaceGhostLocal)
            {
                Configuration.Instance.AddQuickMatchPlayed();
            }

        }

        //Time
        int Distance = 0;
        // Non-race modes start with the full time budget, while races start the clock at 0 and
        // count up.
        if (GameMode != eGameMode.Race)
        {
            _timer = InitialTime;
        }
        else
            _timer = 0;

        // Entering the countdown here freezes scaled time before any bike is spawned, so nothing
        // moves until the countdown reaches play.
        setCountDown();

        _IARaceLevel = Configuration.Instance.getIALevel();
        _playerbikeside = eSpawnSide.center;
        if (Game.Instance.getGameMode() == eGameMode.Race)
        {
            eRaceMode mode = Configuration.Instance.getRaceMode();

            // Example: a local ghost race, or a challenge being played back, puts the player on
            // the left. An AI race or a challenge being recorded puts the player on the right.
            // Non-race modes keep the center.
            if (mode == eRaceMode.RaceGhostLocal || (mode == eRaceMode.RaceFBChallenge && Main.Instance.GhostBikeManager.PlayChallenge)) {
                _playerbikeside = eSpawnSide.left;
            }
            else {
                _playerbikeside = eSpawnSide.right;
            }
        }

        _playerBike = _BikeSpawner.SpawnPlayerBike(_playerbikeside);
        _playerBikeController = _playerBike.GetComponent<CarController>();

        bool recordGhostBike = Main.Instance.GhostBikeManager.RecordGhostBike;

        // Moves the checkpoint 55 units forward before Checkpoint.Init gives it the distance and
        // the bikes.
        Checkpoint.transform.position = Vector3.forward * 55;

        if (GameMode == eGameMode.Race)
        {
            if (_RaceMode == eRaceMode.RaceGhostLocal)
            {
                ghost = Main.Instance.GhostBikeManager.GetGhostBikeLocal(_playerBikeController.BikeCategory, false);

                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame",
                    eAnalyticsEvent.event_ingame.ToString(), "start_ghost_race_local",
                    _playerBikeController.BikeCategory.ToString(), 0);

            }
            if (_RaceMode == eRaceMode.RaceFBChallenge && !recordGhostBike)
            {
                ghost = Main.Instance.GhostBikeManager.GetGhostBikeWebService(false);
                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame",
                    eAnalyticsEvent.event_ingame.ToString(), "start_ghost_race_challenge",
                    _playerBikeController.BikeCategory.ToString(), 0);

            }
            // When recording, an AI bike is still spawned so that an opponent controller exists,
            // but it is disabled and hidden. Its collider is turned off in every case, so the
            // player cannot hit it.
            if (_RaceMode == eRaceMode.RaceIA || recordGhostBike)
            {
                GameObject carIA = _BikeSpawner.SpawnIABike();
                _OpponentBikeController = carIA.GetComponent<CarController>();
                _OpponentBikeController.Collider.enabled = false;

                if (recordGhostBike)
                {
                    _OpponentBikeController.enabled = false;
                    _OpponentBikeController.gameObject.SetActive(false);
                }

                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame",
                    eAnalyticsEvent.event_ingame.ToString(), "start_ia_race",
                    _playerBikeController.BikeCategory.ToString(), 0);

                // AI races pick a new traffic seed. The ghost branch below instead copies the
                // ghost's stored seed, which is the same value that InitRecord receives when a
                // ghost is recorded.
                _IACarSpawner.RandomiceTraffic();
            }
            else
            {
                // Reached for local ghost races and for challenges that are not recording, where a
                // ghost was loaded above.
                GameObject carIA = _BikeSpawner.SpawnGhostBike(ghost);
                _OpponentBikeController = carIA.GetComponent<CarController>();
                _IACarSpawner.TrafficSeed = ghost.TrafficSeed;
            }

            // Races use the single long race distance, so one checkpoint message means the finish.
            // Other modes use the shorter checkpoint distance and pass no opponent.
            Distance = RaceDistance;
            Checkpoint.Init(Distance, _playerBikeController, _OpponentBikeController);
            _roadSpawner.IARaceBike = _OpponentBikeController.gameObject;


            if (recordGhostBike)
                Main.Instance.GhostBikeManager.InitRecord(_playerBike, _IACarSpawner.TrafficSeed);

            // Chooses the bike category given to the traffic spawner: the ghost's category for
            // replays, the player's when recording, and the AI opponent's otherwise.
            if (_RaceMode == eRaceMode.RaceGhostLocal || (_RaceMode == eRaceMode.RaceFBChallenge && !recordGhostBike))
                category = ghost.Category;
            else if(recordGhostBike)
            {
                category = _playerBikeController.BikeCategory;
            }
            else
                category = _OpponentBikeController.BikeCategory;

        }
        else
        {
            Distance = CheckpointDistance;
            Checkpoint.Init(Distance, _playerBikeController, null);
        }

        _roadSpawner.PlayerBike = _playerBike;
        _roadSpawner.RaceMode = GameMode == eGameMode.Race;
        _roadSpawner.Init();
        WeatherController.Instance.Init(_playerBike);

        // Overwrites the serialized night flag with the weather's result; Update reads it to also
        // broadcast winnightrace.
        _nightMode = WeatherController.Instance.GetNight();

        _IACarSpawner.Init(_playerBikeController, GameMode, _RaceMode, category);

        _camera.Init(_playerBikeController);
        FindObjectOfType<CurvyVariationOverTime>().Target = _playerBike;
        FindObjectOfType<CurvyVariationOverTime>().Reset();
    }

    /// <summary>
    /// Called through setRevive after a non-race crash or timeout. It respawns the player on the
    /// same side, restores the time budget and runs the countdown again. It also removes traffic
    /// within 20 units and clears the collided flags, so the new bike does not fail again at once.
    /// The checkpoint count is not reset.
    /// </summary>
    private void Revive()
    {
        GuiManager.Instance.ChangeGui("UiHudQuest");
        GuiManager.Instance.AddGui("UiJoystick");

        if (GameMode != eGameMode.Race)
        {
            _timer = InitialTime;
        }
        else
            _timer = 0;

        setCountDown();

        _playerBike = _BikeSpawner.SpawnPlayerBike(_playerbikeside, true);
        _playerBikeController = _playerBike.GetComponent<CarController>();

        _roadSpawner.PlayerBike = _playerBike;
        _checkpoint.PlayerBike = _playerBikeController;

        _IACarSpawner.SetPlayer(_playerBikeController);
        _IACarSpawner.DeleteNearCars(20);
        _IACarSpawner.SetNotCollided();

        _camera.Init(_playerBikeController);
    }

    private void SavePlayerGameInfo()
    {
        if (!_saved)
        {
            _saved = true;
            // Example: 125 collected coins with a multiplier of 1.5 gives floor(187.5) = 187
            // coins.
            int coins = Mathf.FloorToInt((float)ScoresManager.Instance.Coins.Total * ScoresManager.Instance.MultiplicadorCoinsIAP);
            MyStore.Instance.GiveCoins(coins, eCurrency.coin1);
        }
    }

    /// <summary>
    /// Each time _countDownTime runs out it is refilled to the full step, not carried over, and the
    /// UI receives the new count. Example: starting at 4 with 0.5-second steps, the UI shows 3, 2,
    /// 1 and then 0. At 0 the state switches to play and the countdown GUI is destroyed.
    /// </summary>
    private void updateCountDown()
    {
        if (_countDownCount > 0)
        {
            _countDownTime -= Time.unscaledDeltaTime;
            if (_countDownTime < 0)
                _countDownTime = 0;

            if (_countDownTime == 0)
            {
                _countDownTime = _countDownMaxTimer;
                _countDownCount--;
                _UiCountDown.setCount(_countDownCount);
            }
            if (_countDownCount == 0)
            {
                setGameState(eGameState.play);
                GuiManager.Instance.DestroyGui("UiCountDown");
            }
        }
    }

    private void Update()
    {
        if (getGameState() == eGameState.play)
        {
            if (!_SoundController.isPlaySound())
                _SoundController.playAllSound();

            // Either a collision or an empty timer ends the run, and it moves to the revive offer
            // instead of ending the game.
            if (GameMode != eGameMode.Race)
            {
                _timer -= Time.deltaTime;
                if (_timer < 0)
                    _timer = 0;

                if (_playerBikeController.Collided || _timer == 0)
                {
                    setGameState(eGameState.showrevive);
                    _playerBikeController.Finish = true;
                }
            }
            else
            {
                _timer += Time.deltaTime;
                // The player's finish is judged here, one frame after onCheckpoint sets the flag.
                // The player wins if the opponent has not finished yet or finished later; equal
                // times count as a loss.
                if (_finishRacePlayer)
                {
                    Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame",
                        eAnalyticsEvent.event_ingame.ToString(), "collision_count",
                        _playerBikeController.BikeCategory.ToString(), _playerBikeController.CrashCounter);

                    if (!_finishRaceOpponent || (_finishRaceTimePlayer < _finishRaceTimeOpponent))	//GANA
                    {
                        GameMessenger.Broadcast(GameMessageType.winrace);

                        if (_nightMode)
                            GameMessenger.Broadcast(GameMessageType.winnightrace);

                        _winRace = true;

                        NortaVoController.Instance.LevelComplete(getGameMode().ToString());

                        if (Configuration.Instance.getRaceMode() == eRaceMode.RaceGhostLocal)
                        {
                            Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame", 
                                eAnalyticsEvent.event_ingame.ToString(), "win_ghost_race",
                                _playerBikeController.BikeCategory.ToString(), 0);
                        }
                        else if (Configuration.Instance.getRaceMode() == eRaceMode.RaceIA)
                        {
                            Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame",
                                eAnalyticsEvent.event_ingame.ToString(), "win_ia_race",
                                _playerBikeController.BikeCategory.ToString(), 0);
                        }
                    }
                    else                                                            //PIERDE
                    {
                        NortaVoController.Instance.LevelDie(getGameMode().ToString());

                        if (Configuration.Instance.getRaceMode() == eRaceMode.RaceGhostLocal)
                        {
                            Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame",
                                eAnalyticsEvent.event_ingame.ToString(), "lost_ghost_race",
                                _playerBikeController.BikeCategory.ToString(), 0);
                        }
                        else if (Configuration.Instance.getRaceMode() == eRaceMode.RaceIA)
                        {
                            Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_ingame, "InGame",
                                eAnalyticsEvent.event_ingame.ToString(), "lost_ia_race",
                                _playerBikeController.BikeCategory.ToString(), 0);
                        }
                    }

                    // After leaving play, this branch no longer runs, so the result and its
                    // analytics are evaluated once.
                    setGameState(eGameState.end);
                }

                // In races a collision ends the game at once as a loss, with no revive. If it
                // happens in the same frame as the finish, the second setGameState(end) is ignored
                // because the state did not change.
                if (_playerBikeController.Collided)
                {
                    NortaVoController.Instance.LevelDie(getGameMode().ToString());
                    setGameState(eGameState.end);
                    _playerBikeController.Finish = true;
                }
            }

        }
        else if (getGameState() == eGameState.countdown)
        {
            // Every frame of the countdown it silences any sound that is playing. The lookup is by
            // object name, not through the cached controller.
            if (GameObject.Find("SoundController").GetComponent<SoundController>().isPlaySound())
            {
                GameObject.Find("SoundController").GetComponent<SoundController>().stopAllSound();
            }

            updateCountDown();
        }
    }

    /// <summary>
    /// Handles the checkpoint message. Outside races each checkpoint adds InitialTime seconds to
    /// the remaining time; for example, 3 seconds left plus a 20-second budget becomes 23. In races
    /// the only checkpoint is the finish line, so the player is stopped and their time is recorded.
    /// </summary>
    private void onCheckpoint()
    {

        _nCheckpoint++;

        if (GameMode != eGameMode.Race)
        {
            float segundostiempo = InitialTime;
            if (segundostiempo > 0)
            {
                _timer += segundostiempo;
            }
        }
        else
        {
            _playerBikeController.Finish = true;
            _finishRacePlayer = true;
            _finishRaceTimePlayer = _timer;
        }
    }

    /// <summary>
    /// Records the opponent's finish time from the same race clock the player uses. Outside races
    /// it does nothing.
    /// </summary>
    public void onOpponentFinishRace()
    {
        if (GameMode == eGameMode.Race)
        {
            _finishRaceTimeOpponent = Timer;
            _finishRaceOpponent = true;
        }
    }

    public GameObject getPlayerBike()
    {
        return _playerBike;
    }

    public bool getWinRace()
    {
        return _winRace;
    }

    public bool getFinishRace()
    {
        return _finishRacePlayer;
    }

    public float getFinishRaceTime()
    {
        return _finishRaceTimePlayer;
    }

    public eGameMode getGameMode()
    {
        return GameMode;
    }

    public eRaceMode getRaceMode()
    {
        return _RaceMode;
    }

    /// <summary>
    /// Side effects run only on a real change, so setting the current state again is a no-op.
    /// Countdown and pause freeze scaled time at 0.00001 rather than 0, and only play restores 1.
    /// </summary>
    public void setGameState(eGameState pState)
    {
        if(_gameState != pState)
        {
            _gameState = pState;
			if (pState == eGameState.showrevive)
            {
				StartCoroutine(iWaitRevive());
            }
            else if (pState == eGameState.countdown)
            {
                _SoundController.playAllSound();
                BxWrapper.Instance.EnterGame();
                GuiManager.Instance.AddGui("UiCountDown");
                Time.timeScale = 0.00001f;
            }
            else if (pState == eGameState.play)
            {
                Time.timeScale = 1;
                _SoundController.GetComponent<AudioSource>().Play();
            }
            else if (pState == eGameState.pause)
            {
                Adunion4Unity.Instance.ShowFullScreenAd("11");
                GuiManager.Instance.ChangeGui("UiGameOptions");
                BxWrapper.Instance.ExitGame();
                _SoundController.stopAllSound();
                Time.timeScale = 0.00001f;
            }
            else if (pState == eGameState.end)
            {
                float maxPos = 0.0f;
                foreach (IACarController iaCar in FindObjectsOfType<IACarController>())
                {
                    if (iaCar.transform.position.z > maxPos)
                        maxPos = iaCar.transform.position.z;
                }

                Adunion4Unity.Instance.ShowFullScreenAd("12");
                GameMessenger.Broadcast(GameMessageType.endIngame);
                // Broadcasts the end of the session right away, while the screen change and coin
                // payout wait in iWaitEnd.
                StartCoroutine(iWaitEnd());

            }
        }
    }

    /// <summary>
    /// Shows the finish screen and, 2 seconds of scaled time later, adds the revive offer on top of
    /// it.
    /// </summary>
    IEnumerator iWaitRevive()
    {
        GuiManager.Instance.ChangeGui("UiFinishGame");

        yield return new WaitForSeconds(2);

        GuiManager.Instance.AddGui("UiRevive");
    }

    /// <summary>
    /// Keeps a finish screen that is already open, such as one left by iWaitRevive. After 2 seconds
    /// it pays coins and then picks the multiplayer game-over screen for challenge and local ghost
    /// races.
    /// </summary>
    IEnumerator iWaitEnd()
    {
        if (FindObjectOfType<UiFinishGame>() == null)
            GuiManager.Instance.ChangeGui("UiFinishGame");

        yield return new WaitForSeconds(2);

        SavePlayerGameInfo();

        if (Configuration.Instance.getRaceMode() == eRaceMode.RaceFBChallenge || Configuration.Instance.getRaceMode() == eRaceMode.RaceGhostLocal)
        {
            GuiManager.Instance.ChangeGui("UiGameOverMultiplayer");
        }
        else
        {
            GuiManager.Instance.ChangeGui("UiGameOver");
        }
        BxWrapper.Instance.ExitGame();
    }


    public eGameState getGameState()
    {
        return _gameState;
    }

    public int RaceDistance
    {
        get
        {
            return _RaceDistance;
        }
    }

    public int CheckpointDistance
    {
        get
        {
            return _CheckpointDistance;
        }
    }

    public float CheckpointDistanceIncrementMultiplicator
    {
        get
        {
            return _checkpointDistanceIncrementMultiplicator;
        }
    }

    public int CheckpointIACarsIncrement
    {
        get
        {
            return _checkpointIACarsIncrement;
        }
    }

    public Checkpoint Checkpoint
    {
        get
        {
            return _checkpoint;
        }
    }

    public int CollisionMinVelocity
    {
        get
        {
            return _CollisionMinVelocity;
        }
    }

    public eRaceMode RaceMode
    {
        get
        {
            return _RaceMode;
        }
        set
        {
            _RaceMode = value;
        }
    }

    /// <summary>
    /// The state is set first because entering countdown is what asks GuiManager for UiCountDown,
    /// which the next line then looks up. Four steps give the 3-2-1-0 sequence shown by
    /// updateCountDown.
    /// </summary>
    private void setCountDown()
    {
        setGameState(eGameState.countdown);
        _UiCountDown = FindObjectOfType<UiCountDown>();
        _countDownTime = _countDownMaxTimer;
        _countDownCount = 4;
    }

    /// <summary>
    /// Backgrounding the app pauses only an active run or countdown; revive and end screens are
    /// left as they are.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            if (getGameState() == eGameState.play || getGameState() == eGameState.countdown)
            {
				setGameState(eGameState.pause);
            }
        }
    }

    public void setRevive()
    {
        Revive();
    }
    /// <summary>
    /// Marks the opponent as finished at time 0 and the player as finished, then forces play. The
    /// next Update takes the race branch, where the player's time can never be below 0, so the
    /// result is a loss.
    /// </summary>
    public void setSurrender()
    {
        _finishRaceTimeOpponent = 0;
        _finishRaceOpponent = true;

		_playerBikeController.Finish = true;
		_finishRacePlayer = true;

        setGameState(eGameState.play);
    }

    /// <summary>
    /// Resuming goes through a fresh countdown, which is what sets time scale back to 1 when it
    /// reaches play.
    /// </summary>
    public void backFromPause() {
        Adunion4Unity.Instance.logInformation("### button-uipause-close");
        GuiManager.Instance.AddGui("UiHudQuest");
        GuiManager.Instance.AddGui("UiJoystick");
        setCountDown();
    }

    /// <summary>
    /// Restarts within the same scene: it ends the session for listeners, then Init resets the
    /// flags and spawns everything again.
    /// </summary>
    public void goRestart(bool save) {
        Adunion4Unity.Instance.logInformation("### button-uipause-restart");
        if (save) {
            SavePlayerGameInfo();
        }
        GameMessenger.Broadcast(GameMessageType.endIngame);
        Init();
    }

    public void goMainMenu(bool save) {
        Adunion4Unity.Instance.logInformation("### button-uipause-menu");
        if (save) {
            SavePlayerGameInfo();
        }
        _SoundController.setInGameMusic(false);
        // Time scale is restored before the scene change because pause leaves it at 0.00001.
        Time.timeScale = 1;
        GameMessenger.Broadcast(GameMessageType.endIngame);
        BxWrapper.Instance.ExitGame();
        GuiManager.Instance.LoadScene(eScenes.SceneMenu);
        FindObjectOfType<CurvyVariationOverTime>().Reset();
    }

    /// <summary>
    /// Whether the game takes an incoming link's event now. An invite is always kept (its lobby
    /// waits for the menu); a bike demonstration is not taken while the race is being run.
    /// </summary>
    public bool EventsListener(eGameEvent gameEvent)
    {
        if (gameEvent == eGameEvent.OnOpenProfile)
        {
            return true;
        }
        // Every other event is accepted only outside countdown and play, for example during pause,
        // the revive offer or the end screens.
        return _gameState != eGameState.countdown && _gameState != eGameState.play;
    }

    /// <summary>
    /// Reports an opened incoming link, with the game mode it came in.
    /// </summary>
    public void EventAnalytics(eAnalyticsEvent analyticsEvent)
    {
        Configuration.Instance.Gps.AnalyticsEvent(analyticsEvent, "InGame", analyticsEvent.ToString(),
            "OpenFromDynamicLink", getGameMode().ToString(), 0);
    }
}
