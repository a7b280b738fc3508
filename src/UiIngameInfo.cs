/*
 * Drives the in-race HUD every frame from the player's CarController, ScoresManager and Game.
 * Speed, tachometer, nitro, distance, timer and score are rewritten each frame. The high-speed,
 * opposite-lane, overtake, checkpoint and drunk-driver panels pop up when their tracked value
 * changes and hide after a countdown. Update keeps looking up the player's CarController until it
 * finds one, and only then runs UpdateVisual. The drunk-driver notice comes from a GameMessenger
 * event that Start subscribes and OnDestroy removes, and it is held back while a checkpoint panel
 * is showing.
 */
using UnityEngine;
using System.Collections;
using TouchControlsKit;
using UnityEngine.UI;
using System.Collections.Generic;
using Language.Components;

public class UiIngameInfo : MonoBehaviour
{

    [SerializeField]
    private Text _velocityText;
    [SerializeField]
    private Text _distanceText;
    [SerializeField]
    private GameObject _highSpeedContainer;
    [SerializeField]
    private Text _highSpeedTimeText;
    [SerializeField]
    private GameObject _oppositeContainer;
    [SerializeField]
    private Text _OppositeTimeText;
    [SerializeField]
    private GameObject _timerContainer;
    [SerializeField]
    private Text _timerText;
    [SerializeField]
    private GameObject _scoreContainer;
    [SerializeField]
    private Text _scoreText;
    [SerializeField]
    private GameObject _overtakesContainer;
    [SerializeField]
    private Text _overtakesCountText;
    [SerializeField]
    private GameObject _checkpointContainer;
    [SerializeField]
    private Text _checkpointText;
    [SerializeField]
    private GameObject _drunkDriverContainer;
    [SerializeField]
    private Image _tacometro;
    [SerializeField]
    private GameObject _enemyInfo;
    [SerializeField]
    private GameObject _enemyFlag;

    /// <summary>
    /// Tachometer fill last pushed to the image. It only moves when the new value differs by more
    /// than 0.005, which filters out small RPM jitter.
    /// </summary>
    private float _lastFill;

    [SerializeField]
    private Image _nitroLevel;
    [SerializeField]
    private GameObject _nitroRecargaObject;
    [SerializeField]
    private StringLanguageSettings _nitroRecarga;


    private float _lastVelocity;
    private UnityEngine.UI.Image imgBodyBar;  
    private UnityEngine.UI.Image imgMotoIndicator;

    private float _distanceNowToCheckpoint ;
	private eGameMode _gameMode;
	private eControls _inputmode;
	private bool _touchBrake;
	private bool _touchAccelerate;
	private bool _touchTurnLeft;
	private bool _touchTurnRight;
	private bool _touchHorn;
	private bool _touchNitro;
	
	private Game _game;
	private CarController _car;
	
	private int _overtakes;
	private int _checkpoints;
    private float _oppositeTime;
    private float _highSpeedTime;

    /// <summary>
    /// Set while a checkpoint panel has replaced the drunk-driver panel. While it is set, the
    /// drunk-driver countdown is paused and new notices wait. When the checkpoint panel hides, the
    /// drunk-driver panel is shown again and this flag clears.
    /// </summary>
    private bool deactivateDrunkNotice = false;
    /// <summary>
    /// Raised by the drunkdriverspawn message and consumed by UpdateVisual on the first frame the
    /// panel is allowed to show.
    /// </summary>
    private bool _drunkDriverNotice;
    private float _maxdistance = 1f;
    /// <summary>
    /// Running hide coroutine for the overtakes panel, kept so a new overtake can restart its 3
    /// second window.
    /// </summary>
    private Coroutine _overtakesRoutine;

	void Start() {
        GameMessenger.AddListener(GameMessageType.drunkdriverspawn, OnDrunkDriverSpawn);

        _game = Game.Instance;
        _inputmode = Configuration.Instance.getControls();

            _checkpointContainer.SetActive(false);
            _drunkDriverContainer.SetActive(false);
            _highSpeedTime = 0;
            _oppositeTime = 0;
            _overtakes = 0;
            _checkpoints = 0;

        deactivateDrunkNotice = false;
        timeToDeactiveCheckpoint = 0;
        timeToDeactiveDrunkDriver = 0;
        _drunkDriverNotice = false;

        GhostBikeManager _ghostbikemanager = Main.Instance.GhostBikeManager;

            // The opponent panel appears only in Race mode, with a race mode other than Single,
            // and an active opponent bike.
            _enemyInfo.SetActive(Configuration.Instance.getGameMode() == eGameMode.Race && Configuration.Instance.getRaceMode() != eRaceMode.Single && Game.Instance.getOpponentBikeController().gameObject.activeSelf);

    }

    private void OnDestroy()
    {
        GameMessenger.RemoveListener(GameMessageType.drunkdriverspawn, OnDrunkDriverSpawn);
    }

    void Update() {
		if (_car != null) {
			UpdateVisual ();
		} else {
			// The player bike may not exist on the first frames, so the lookup repeats each frame
			// until a CarController is found.
			_car = _game.getPlayerBike().GetComponent<CarController>();	
		}
	}
	
	void UpdateVisual() {


        //valor del velocimetro
		_lastVelocity = Mathf.Lerp (_lastVelocity, _car.Speedometer.KPH, Time.deltaTime);
		// The shown speed moves toward the real KPH by a Time.deltaTime fraction of the gap each
		// frame, about 1/60 of the difference at 60 fps, so the number eases instead of jumping.
		_velocityText.text = _lastVelocity.ToString ("n0");

        //movimiento del tacometro
        float _maxRPM = _car.Engine.OriginalMaxRPM / 10;
        // RPM over the original max RPM is mapped onto 65% of the image, and the divisions by 10
        // cancel out. For example, 3500 of 7000 RPM gives 0.325, and max RPM gives 0.65.
        float _current_fill = (_car.Engine.RPM / 10) / _maxRPM * 0.65f;
        
        if (Mathf.Abs(_current_fill - _lastFill) > 0.005f)
        {
            _lastFill = _current_fill;
        }

        _tacometro.fillAmount = _lastFill;

        //Valor del nitro
        float _fill = (_car.getNitro().Carga / _car.getNitro().getMaxCarga());
        // The nitro charge ratio is scaled to 75% of the gauge image. _fill is reused below for
        // the recharge hint.
        _nitroLevel.fillAmount = _fill * 0.75f;

        //valor de la distancia
		_distanceText.text = (ScoresManager.Instance.Distance/1000).ToString ("n1");
		// Timer colour warnings apply outside Cruise: red at 10 or less, yellow at 20 or less,
		// white otherwise.
		if(_game.getGameMode() != eGameMode.Cruise){
			if(_game.Timer <= 10){
				_timerText.color = Color.red;
			}else if(_game.Timer <= 20){
				_timerText.color = Color.yellow;
			}else{
				_timerText.color = Color.white;
			}
		}

        //Tiempo de juego
		_timerText.text = _game.Timer.ToString ("n1");

        //Puntaje total
		_scoreText.text = ScoresManager.Instance.Score.Total.ToString("n0");

        //Tiempo de highspeed
		if(_highSpeedTime <= ScoresManager.Instance.LastHighSpeedTime + _car._highspeedTimer - 0.1f){
            // The popup opens when the total high-speed time (stored total plus the car's running
            // timer) exceeds the shown value by at least 0.1 s, so the text updates roughly every
            // tenth of a second. Each update resets the 3 second hide countdown.
            timeToDeactiveHiSpeed = 3f;      
            _highSpeedContainer.SetActive(true);
			_highSpeedTime = ScoresManager.Instance.LastHighSpeedTime + _car._highspeedTimer;
			_highSpeedTimeText.text = _highSpeedTime.ToString ("n1")+"s";
		}else{
            if (timeToDeactiveHiSpeed > 0)
            {
                timeToDeactiveHiSpeed -= Time.deltaTime;
            }
            else
            {
                timeToDeactiveHiSpeed = 0f;
                _highSpeedContainer.SetActive (false);
            }
		}

        //Tiempo de opposite
		if(_oppositeTime != ScoresManager.Instance.BadDirectionSeconds+_car._badDirectionTimer){
            // Unlike high speed, any change at all in the opposite-lane total reopens the popup
            // and resets its 3 second countdown.
            timeToDeactiveOpposite = 3f;
            _oppositeContainer.SetActive(true);
			_oppositeTime = ScoresManager.Instance.BadDirectionSeconds + _car._badDirectionTimer;
			_OppositeTimeText.text = _oppositeTime.ToString ("n1")+"s";

		}else{
            if (timeToDeactiveOpposite > 0)
            {
                timeToDeactiveOpposite -= Time.deltaTime;
            }
            else
            {
                timeToDeactiveOpposite = 0f;
                _oppositeContainer.SetActive(false);
            }
		}

		// A new overtake count stops the previous hide coroutine before starting a new one, so the
		// older one cannot hide the panel early.
		if (_overtakes != ScoresManager.Instance.Overtakes) {
            if (_overtakesRoutine != null)
            {
                StopCoroutine(_overtakesRoutine);
            }
            _overtakes = ScoresManager.Instance.Overtakes;
			_overtakesContainer.SetActive (true);
			_overtakesCountText.text = _overtakes.ToString ("n0");

            // The nitro recharge hint is refreshed only when an overtake happens. It is hidden
            // when the tank is above 99% and shown otherwise.
            if (_fill > 0.99f)
            {
                if (_nitroRecargaObject.activeSelf)
                {
                    _nitroRecargaObject.SetActive(false);
                }
            }
            else
            {
                if (!_nitroRecargaObject.activeSelf)
                {
                    _nitroRecargaObject.SetActive(true);
                }
            }

            _overtakesRoutine = StartCoroutine(deactiveOvertakesContainer());
		}

            // NCheckpoint minus one is the number of checkpoints passed. A new value shows the
            // localized checkpoint text for 2 seconds and swaps out the drunk-driver panel,
            // marking it to be restored.
            if(_checkpoints != _game.Checkpoint.NCheckpoint-1  && _game.Checkpoint.NCheckpoint >=1){
                timeToDeactiveCheckpoint = 2f;
                _checkpoints = _game.Checkpoint.NCheckpoint-1;
                _checkpointText.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements1", _checkpoints);
                _checkpointContainer.SetActive(true);
                _drunkDriverContainer.SetActive(false);
                deactivateDrunkNotice = true;
            }else{
            
                if(timeToDeactiveCheckpoint > 0){
                    timeToDeactiveCheckpoint -= Time.deltaTime;
                }else{
                    timeToDeactiveCheckpoint = 0;
                    _checkpointContainer.SetActive(false);

                    // A displaced drunk-driver panel reappears here. The drunk-driver block below
                    // hides it again in the same frame if its countdown had already run out.
                    if (deactivateDrunkNotice)
                    {
                        _drunkDriverContainer.SetActive(true); 
                    }
                    deactivateDrunkNotice = false;
                }


		}

        // A pending notice shows for 5 seconds unless a checkpoint panel is up, in which case it
        // waits in _drunkDriverNotice until that panel hides.
        if (_drunkDriverNotice && !deactivateDrunkNotice){
            timeToDeactiveDrunkDriver = 5f;
            _drunkDriverNotice = false;
            _drunkDriverContainer.SetActive(true);
        }else{
            if(timeToDeactiveDrunkDriver > 0)
            {
                if(!deactivateDrunkNotice)
                    timeToDeactiveDrunkDriver -= Time.deltaTime;
            }
            else  
            {
                timeToDeactiveDrunkDriver = 0;
                _drunkDriverContainer.SetActive(false);
            }  
        }

    }

    /// <summary>
    /// Seconds left before each popup hides. They are set to 3, 3, 2 and 5 when their popups open,
    /// and Start zeroes the last two.
    /// </summary>
    private float timeToDeactiveOpposite = 3f;
    private float timeToDeactiveHiSpeed = 3f; 
    private float timeToDeactiveCheckpoint = 2f;
    private float timeToDeactiveDrunkDriver = 5f;

    /// <summary>
    /// Counts frame time up to 3 seconds, then hides the overtakes panel. UpdateVisual stops and
    /// restarts it on each new overtake.
    /// </summary>
    private IEnumerator deactiveOvertakesContainer()
    {
        float timeToDeactive = 0;
        while (timeToDeactive < 3f)
        {
            timeToDeactive += Time.deltaTime;
            yield return null;
        }
        _overtakesContainer.SetActive(false);
    }
		
    #region Messaging

    /// <summary>
    /// Only raises a flag; UpdateVisual shows the panel on its next run.
    /// </summary>
    private void OnDrunkDriverSpawn()
    {
        _drunkDriverNotice = true;
    }

    #endregion

}
