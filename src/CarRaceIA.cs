/*
 * Controls an AI race car. A coroutine rubber-bands the engine's top speed by the car's z distance
 * to the player. FixedUpdate writes throttle and steering into the car's Inputer from sphere casts
 * that find cars ahead and a free lane. PlayerCar must be set before Start, because the
 * coroutine's first pass runs inside Start and reads it.
 */
using UnityEngine;
using System.Collections;

public class CarRaceIA : MonoBehaviour {

    private enum eState
    {
        perdida,
        ganancia,
        neutral
    };

    [Header("Config RB")]
    [SerializeField]
    private int _distanciaCambioEstado = 15;
    [SerializeField]
    private int _rangoVelocidadKPH = 70;
    [SerializeField]
    private float _ratioDistanciaVelocidad = 0.5f;
    [SerializeField]
    private float _RubberBandingUpdateTime = 1f;

    [SerializeField]
    private float _velocity;

    [Header("Debug")]
    [SerializeField]
    private eState _state = eState.neutral;

	private CarController _carController;

    private GameObject _playerCar;


    private Inputer inputer;



    private Game _game;

	private Collider _collider;

	private float _obstacleDistance;


	private float _Reaction = 0.5f;

    private enum eDirection{
        none,
        der,
        izq
    };

	private int _originalMaxKPH;

    void Start()
    {
        _carController = GetComponent<CarController>();
        _collider = _carController.Collider;
        _game = _carController.Game;
        inputer = _carController.getInputer();
        _originalMaxKPH = _carController.MaxKPH;

		_Reaction = 0.05f;

        // _velocity mirrors the current speed limit for inspection and starts at the original
        // maximum.
        _velocity = _originalMaxKPH;

        StartCoroutine(iRubberBanding());
    }

    public GameObject PlayerCar { set { _playerCar = value; } }

    private void FixedUpdate()
    {
        if (_carController.InGame && _carController.IsIA )
            updateInputIACarRace(Time.fixedDeltaTime);
    }

    private IEnumerator iRubberBanding()
    {
        while (true)
        {


            // Positive distance means this car is ahead of the player.
            float distancePlayer = transform.position.z - _playerCar.transform.position.z;
            if (distancePlayer > _distanciaCambioEstado)
            {
                _state = eState.perdida;

                // With the defaults, being 40 ahead gives 0.5 * 40 = 20, so the limit becomes the
                // original minus 20; 200 ahead gives 100, clamped to 70.
                float RangoKPH = _ratioDistanciaVelocidad * distancePlayer;
                if (RangoKPH > _rangoVelocidadKPH)
                {
                    RangoKPH = _rangoVelocidadKPH;
                }

                _carController.Engine.SetMaxKPH(_originalMaxKPH - RangoKPH);
                _velocity =   _originalMaxKPH - RangoKPH;
            }

            if (distancePlayer < -_distanciaCambioEstado)
            {
                _state = eState.ganancia;

                // Behind the player the range is negative: 40 behind gives -20, raising the limit
                // to the original plus 20, and the clamp caps the boost at 70.
                float RangoKPH = _ratioDistanciaVelocidad * distancePlayer;
                if (RangoKPH < -_rangoVelocidadKPH)
                {
                    RangoKPH = -_rangoVelocidadKPH;
                }

                _carController.Engine.SetMaxKPH(_originalMaxKPH - RangoKPH);
                _velocity =   _originalMaxKPH - RangoKPH;
            }

            // Within 15 units either way neither branch runs, so the last limit set stays in
            // effect until the gap grows again.
            yield return new WaitForSeconds(_RubberBandingUpdateTime);
        }
    }

    private void updateInputIACarRace(float deltatime)
    {
        _obstacleDistance = 0;

        // The look-ahead is the distance covered in 20 physics steps; at 90 KPH with a 0.02 step,
        // that is 25 * 0.02 * 20 = 10 units.
        float distance = _carController.Speedometer.KPH * (1000f / 3600f) * deltatime * 20f;

        distance = Mathf.Clamp(distance, 0, 50);


        sObstacle hit = detectForwardCar(base.gameObject.transform.position, distance, Vector3.forward);

        // Hits on this car's own collider are ignored, and the car is treated as having a clear
        // road.
        if (hit.gameObject != null && hit.gameObject != _carController.Collider.gameObject){
            _obstacleDistance = hit.hitPoint.z - base.transform.position.z;
            eDirection lane = detectFreeLane(_obstacleDistance);

            if (lane == eDirection.der) {
                inputer.horizontal = 1f;
            }else if (lane == eDirection.izq)  {
                inputer.horizontal = -1f;
            }
            else inputer.horizontal = 0f;


            // Closer than 5 units the car brakes; otherwise it coasts with zero throttle while
            // changing lanes.
            if (_obstacleDistance < 5)
            {
                inputer.vertical = -1;
            }
            else
            {
                inputer.vertical = 0;
            }
        }
        else
        {
            inputer.horizontal = 0f;
            // With nothing ahead, the car drives straight at full throttle.
            inputer.vertical = 1f;
        }
    }

    private sObstacle detectForwardCar(Vector3 pos, float dist, Vector3 dir)
    {
		// Casts run at a fixed height of 0.5 regardless of the car's own height.
		pos.y = 0.5f;
        sObstacle hit = RaycastCar(pos, dir, dist);
        return hit;
    }

    private eDirection detectFreeLane(float dist)
    {
        eDirection lane = eDirection.none;
        Vector3 pos = base.transform.position;
        Vector3 end = base.transform.position;
        pos.y = 0.5f;

        float lastFreeLane = 10;
        float step = 0.5f;
        // The loop tests 20 positions from x = -5 to 4.5 in 0.5 steps.
        for (int i = 0; i < 10 * (1/step); ++i)
        {
            pos.x = i*step - 5f;
            sObstacle hit = RaycastCar(pos, Vector3.forward,dist);

            if (hit.gameObject == null)
            {
                // A lane clear ahead also needs a clear sideways path from the car, raised by one
                // unit, to that lane's x.
                hit = RaycastCar(end + Vector3.up, Vector3.right * Mathf.Sign(pos.x - end.x), Mathf.Abs(pos.x - end.x));
                if (hit.gameObject == null)
                {
                    // Only a reachable lane closer to the car's x than the best so far replaces
                    // it; the starting value of 10 lets the first reachable lane win.
                    if (Mathf.Abs(pos.x - end.x) < Mathf.Abs(lastFreeLane - end.x))
                    {
                        lastFreeLane = pos.x;
                    }

                    // A best lane at a smaller x than the car steers left, otherwise right.
                    if (end.x > lastFreeLane)
                    {
                        lane = eDirection.izq;
                    }
                    else
                    {
                        lane = eDirection.der;
                    }
                }
            }

        }

        if (lane == eDirection.none && dist>1)
        {
            // With no free lane found, the search is repeated over half the distance, for example
            // 8, 4, 2, then 1, where it stops because 1 is not greater than 1.
            return detectFreeLane(dist*0.5f);
        }


        return lane;
    }

    private struct sObstacle{
        public GameObject gameObject;
        public Vector3 hitPoint;
    }

    private sObstacle RaycastCar(Vector3 pos, Vector3 dir ,float dist)
    {
        sObstacle hit;
        hit= new sObstacle();
        hit.gameObject = null;
        hit.hitPoint = Vector3.zero;

        Debug.DrawRay(pos, dir * dist, Color.green);
        // A sphere of radius 0.3 is swept, and the first entry in the returned array tagged as an
        // AI car or the motorbike is kept.
        RaycastHit[] AllHits = Physics.SphereCastAll(pos, 0.3f, dir, dist);
        foreach (RaycastHit _hit in AllHits)
        {
            if (_hit.collider.gameObject.tag == "IACarCollider" || _hit.collider.gameObject.tag == "MotoCollider")
            {
                hit.gameObject = _hit.collider.gameObject;
                hit.hitPoint = _hit.point;
                break;
            }
        }
        // With no matching hit, gameObject is null and hitPoint is zero.
        return hit;
    }

}
