/*
 * Measures average frame rate in windows of _interval seconds. Frames count only in the menu,
 * meaning no Game instance existed at Start, or while the game state is GBRUN. Each window longer
 * than one second adds frames divided by seconds to a list. On destroy, the last window is closed
 * and the samples are averaged, bucketed into one of three ranges and sent as a Menu or InGame
 * performance analytics event.
 */
using System.Collections.Generic;
using UnityEngine;


public class FramesPerSecond : MonoBehaviour {

    private bool _started;
    private bool _inMenu;

    [SerializeField]
    private List<float> _lista;
    [SerializeField]
    float _interval;
    float _timer;
    int _frames;

	// Use this for initialization
	void Start () {
        _lista = new List<float>();
        // This is decided once, so menu status stays fixed for the component's lifetime.
        _inMenu = Game.Instance == null;

        StartTest();
	}
	
	// Update is called once per frame
	void Update () {
        
        if (_started)
        {
            if (_inMenu || Game.Instance.getGameState() == eGameState.GBRUN)
            {
                _timer += Time.deltaTime;
                _frames++;

                // Example: with _interval 5, a timer of 5.02 after 301 frames records about 60 fps
                // and starts a new window. An _interval of 0 or less never rolls over, leaving one
                // window until destroy.
                if (_interval > 0 && _interval < _timer) { FinishTest(); StartTest(); }
            }
        }
	}

    public void StartTest()
    {
        _started = true;
        _timer = 0;
        _frames = 0;
    }

    public void FinishTest()
    {
        // Windows of one second or less are dropped, so a very short session produces no event.
        if (_timer > 1f)
        {
            _lista.Add(_frames / _timer);
        }

        _started = false;
        _timer = 0;
        _frames = 0;
    }

    void OnDestroy()
    {
        FinishTest();

        if (_lista.Count > 0)
        {
            float media = 0;

            foreach (float f in _lista)
            {
                media += f;
            }

            media /= _lista.Count;

            string rango = string.Empty;

            // An average of 19.9 falls in 0-20, 20 falls in 20-30, and anything from 30 up, even
            // above 60, falls in 30-60.
            if (media < 20)
            {
                rango = "FPS (0-20)";
            }
            else if (media < 30)
            {
                rango = "FPS (20-30)";
            }
            else
            {
                rango = "FPS (30-60)";
            }

            if (!_inMenu)
            {
                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_performance, "InGame", eAnalyticsEvent.event_performance.ToString(), "InGame", rango, 0);
            }
            else
            {
                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_performance, "Menu" , eAnalyticsEvent.event_performance.ToString(), "Menu", rango, 0);
            }
        }
    }
}
