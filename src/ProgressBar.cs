/*
 * Drives a horizontal progress indicator between the _inicio and _fin markers for the player bike,
 * and in races for the opponent too. Start places both arrows on the start marker, caches the
 * current Checkpoint and calls Init. Init picks up the bike transforms and decides whether the
 * opponent arrow shows. Update waits until a Checkpoint exists. After that it refreshes progress
 * every frame outside races, but in a race only while the checkpoint's NCheckpoint is 1.
 * UpdateProgress turns a bike's z position into a fraction of the current checkpoint span, then
 * uses it to scale the line and place the arrows.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    [SerializeField] GameObject _line = null;
    [SerializeField] GameObject _arrow = null;
    [SerializeField] GameObject _arrowIA = null;
    [SerializeField] GameObject _inicio = null;
    [SerializeField] GameObject _fin = null;

    private Transform _bike;
    private Transform _ia;
    private bool _race = false;
    private Checkpoint _checkpoint;


    // Start is called before the first frame update
    void Start()
    {
       
        _arrow.transform.localPosition = _inicio.transform.localPosition;
        _arrowIA.transform.localPosition = _inicio.transform.localPosition;
        _checkpoint = Game.Instance.Checkpoint;
Init();
    }


     void Init()
    {
        _bike = Game.Instance.getPlayerBike().transform;
        // The opponent arrow always shows in a local ghost race; in other race modes it shows only
        // if the opponent bike object is active.
        if (Configuration.Instance.getGameMode() == eGameMode.Race)
        {
            if (Configuration.Instance.getRaceMode() == eRaceMode.RaceGhostLocal)
            {
                _arrowIA.SetActive(true);
            }
            else
            {
                _arrowIA.SetActive(Game.Instance.getOpponentBikeController().gameObject.activeSelf);
            }
        }

        // This reads Game.Instance.GameMode rather than Configuration. Outside a race the opponent
        // arrow ends up hidden whatever the block above set.
        if (Game.Instance.GameMode == eGameMode.Race)
        {
            _race = true;
            _ia = Game.Instance.getOpponentBikeController().transform;
        }
        else
        {
            _arrowIA.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_checkpoint != null)
        {
            if (!_race)
            {
                UpdateProgress();
            }
            else
            {
                if (_checkpoint.NCheckpoint == 1)
                {
                    UpdateProgress();
                }
            }
        }
        else
        {
            // While no checkpoint is cached, Game is polled each frame until it provides one.
            if(Game.Instance.Checkpoint != null)
            _checkpoint = Game.Instance.Checkpoint;
        }
       
    }

    void UpdateProgress()
    {
        float lastpos = 0.0f;
        if (_race)
        {
            // In a race the span starts RaceDistance before the checkpoint. For example,
            // checkpoint z 1000 and RaceDistance 800 give a start of 200.
            lastpos = _checkpoint.transform.position.z - Game.Instance.RaceDistance;
        }
        else
        {
            lastpos = _checkpoint._lastPos;
        }

        // Outside a race, _lastPos 100, checkpoint z 300 and bike z 150 give prog 0.25. The line
        // then scales to a quarter width and the arrow sits a quarter of the way along. Mathf.Lerp
        // clamps the arrow to the markers, but the line scale is not clamped.
        float prog = (_bike.position.z - lastpos) / (_checkpoint.transform.position.z - _checkpoint._lastPos);
        if (_checkpoint.NCheckpoint == 0)
        {
            prog = 0.0f;
        }
        _line.transform.localScale = new Vector3(prog, 1.0f, 1.0f);
        _arrow.transform.localPosition = new Vector3(Mathf.Lerp(_inicio.transform.localPosition.x, _fin.transform.localPosition.x, prog), _arrow.transform.localPosition.y, _arrow.transform.localPosition.z);

        if (_race)
        {
            float progIA = (_ia.position.z - lastpos) / (_checkpoint.transform.position.z - lastpos);
            // A negative race start pins the opponent arrow to the start marker.
            if (lastpos < 0)
            {
                progIA = 0.0f;
            }
            _arrowIA.transform.localPosition = new Vector3(Mathf.Lerp(_inicio.transform.localPosition.x, _fin.transform.localPosition.x, progIA), _arrowIA.transform.localPosition.y, _arrowIA.transform.localPosition.z);

        }
    }
}
