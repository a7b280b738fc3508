/*
 * Samples the player's bike into a GhostBike while a race runs. SetRecord fills the ghost's header
 * from the bike and the configuration and starts sampling, and Update adds a state every quarter
 * second. FinishRecord stops after a one-second wait and passes the ghost to the callback only
 * when the race was won.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GhostBikeRecorder : MonoBehaviour 
{
    #region Fields

    [SerializeField]
    private bool _debug;

    private bool _active;
    private float _timer;
    private GameObject _playerbike;
    private CarController _playerbikeController;
    private Rigidbody _rigidbody;

    private GhostBike _ghost;

    private System.Action<GhostBike> _callback;

    #endregion

    #region Record Methods

    /// <summary>
    /// The callback is stored even when not recording, but then it is never called.
    /// </summary>
    public void FinishRecord(System.Action<GhostBike> callback)
    {
    	
        _callback = callback;
        
        if (_active)
        {
            StartCoroutine(iWaitSave());
        }
    }

    IEnumerator iWaitSave()
    {
        // Sampling goes on for one more second after the finish before it stops.
        yield return new WaitForSeconds(1.0f);
        _active = false;
        if (Game.Instance != null && Game.Instance.getWinRace())
        {
            _ghost.Time = Game.Instance.getFinishRaceTime();
            // Read at the end: recording starts before WeatherController.Init sets the race's weather.
            _ghost.Weather = WeatherController.Instance.GetWeather();
            _ghost.Night = WeatherController.Instance.GetNight();
            _callback(_ghost);
            
        }
    
    }

    void Update()
    {

        if (_active && _playerbike!=null)
        {

            RecordState();
        }

    }

    #endregion

    /// <summary>
    /// Because _timer starts at 0, the RecordState call at the end samples at once whenever the
    /// frame time is positive.
    /// </summary>
    public void SetRecord(GameObject playerbike, int trafficseed)
    {
        if (_debug) Debug.Log("Recording Ghost Bike...");
        
        _active = true;
        _playerbike = playerbike;
        _rigidbody = _playerbike.GetComponent<Rigidbody>();
        _playerbikeController = _playerbike.GetComponent<CarController>();

        _ghost = new GhostBike();
		_ghost.Bike = _playerbike.GetComponent<CarController>().getCarType();
		_ghost.Category = _playerbike.GetComponent<CarController>().BikeCategory;

        _ghost.Color = Configuration.Instance.Bike.GetCarColorRGB(Configuration.Instance.Bike.GetBike());
		_ghost.Driver = Configuration.Instance.getDriverType();
		_ghost.PlayerName = Configuration.Instance.GetPlayerName();

        _ghost.Country = Configuration.Instance.GetCountry();
        _ghost.TrafficSeed = trafficseed;

        RecordState();
    }

    void RecordState()
    {
        _timer -= Time.deltaTime;

        // Resetting to 0.25 instead of carrying the overshoot keeps samples at least a quarter
        // second apart; at 60 frames per second that is about every 15th frame.
        if (_timer < 0)
        {
            _timer = 0.25f;
            sGhostState s;
            s = new sGhostState();
            s.position = _playerbike.transform.position;
            Vector3 rotation = _playerbikeController.GetCalculatedRotation(false);
            s.rotation = rotation;
            s.velocity = _rigidbody.velocity;
            s.time = Game.Instance.Timer;
            _ghost.States.Add(s);
        }



    }


}
