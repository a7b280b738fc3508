/*
 * Replays a GhostBike by finding the two recorded states around the shared race clock in
 * Game.Timer and interpolating position, rotation and velocity between them each frame.
 * SetGhostBike must run before Start, which reads the first two states. The bike's collider is
 * disabled, and it fades as the player's bike gets closer.
 */
using UnityEngine;

public class GhostBikeController : MonoBehaviour {

    private Rigidbody _rigidbody;
    private GhostBike _ghost;
    private sGhostState _state0;
    private sGhostState _state1;
    /// <summary>
    /// Index where the next search starts, so each frame skips the states already passed.
    /// </summary>
    private int _lastIndex = 0;

    private GameObject _playerCar;
    private float _transparency = 1.0f;
    private CarAccesories _paints;

    // Use this for initialization
    void Start () {
        _rigidbody = GetComponent<Rigidbody>();
        _state0 = _ghost.States[0];
        _state1 = _ghost.States[1];
        GetComponent<CarController>().Collider.enabled = false;
        _playerCar = Game.Instance.getPlayerBike();
        _paints = GetComponent<CarAccesories>();

    }
	
	// Update is called once per frame
	void Update () {
        float timer = Game.Instance.Timer;

        // Finds the pair whose times surround the timer. If the timer is past the last state, the
        // last matching pair is kept.
        for(int i = _lastIndex; i<_ghost.States.Count-1; i++)
        {
            if (timer >= _ghost.States[i].time)
            {
                if (timer < _ghost.States[i+1].time)
                {
                    _lastIndex = i;
                    _state0 = _ghost.States[i];
                    _state1 = _ghost.States[i + 1];
                }
            }
        }

        setState(_state0, _state1, timer);

        if (_playerCar != null)
        {
            // Alpha grows with the gap along z: 0 units gives 0.2, 10 units gives 0.6, and 20 or
            // more gives 1.0 after clamping.
            _transparency = Mathf.Clamp(Mathf.Abs(transform.position.z - _playerCar.transform.position.z) / 25 + 0.2f, 0.2f, 1.0f);
            _paints.SetAlpha(_transparency);
        }
        else
        {
            _playerCar = Game.Instance.getPlayerBike();
            _transparency = 1.0f;
        }
    }

    private void setState(sGhostState state0, sGhostState state1, float timer)
    {
        // Example: with states at 1.0 and 1.5 seconds and the timer at 1.2, the fraction is 0.4.
        // Vector3.Lerp clamps the fraction to 0–1, so outside the pair the ghost holds the nearer
        // state.
        float deltaTime = (timer - state0.time) / (state1.time - state0.time);
        transform.position = Vector3.Lerp(state0.position, state1.position, deltaTime);
        transform.eulerAngles = Vector3.Lerp(state0.rotation, state1.rotation, deltaTime);
        _rigidbody.velocity = Vector3.Lerp(state0.velocity, state1.velocity, deltaTime);
    }

    public void SetGhostBike(GhostBike ghost)
    {
        Debug.Log("SetGhostBike" + ghost.PlayerName);
        _ghost = ghost;
    }

    public GhostBike GetGhostBike()
    {
        return _ghost;
    }
}
