/*
 * Moves a player or AI vehicle each physics step. FixedUpdate copies the rigidbody velocity into
 * _velocidad, and Turn, WheelActions, limitMovements and Nitro edit that copy before it is written
 * back and CheckColision sweeps for AI cars passed through. Engine, BreakSystem and Handling
 * supply upgrade-scaled force, braking and steering numbers, and Speedometer holds the forward
 * speed in km/h that steering and reporting read. InGame, IsIA, Game and SoundController are set
 * from outside. A hit on an AI car sets Collided, switches to the low-detail model and freezes
 * position.
 */
using UnityEngine;
using System;

public class CarController : MonoBehaviour
{
    [SerializeField]
    private eBike _carType;

    [SerializeField]
    private eBikeCategory _bikeCategory;

    [SerializeField]
    private int _maxKPH = 100;

    [SerializeField]
    private Collider _collider;

    [SerializeField]
    private int _anguloMaximoRotacionBodyFP = 5;

    [SerializeField]
    private float _anguloMaximoRotacionBodyFPFActor = 5f;

    [SerializeField]
    private Transform[] _exhaust;

    [SerializeField]
    private Transform _modelLD;

    [SerializeField]
    private Transform _modelHD;

    [SerializeField]
    private Transform _Volante;

    [SerializeField]
    private int _AnguloMaximoVolante = 10;


    [SerializeField]
    private Transform _driverPivot;

    [SerializeField]
    private Wheel wheelF;

    [SerializeField]
    private Wheel wheelR;

    [SerializeField]
    private Engine engine;

    [SerializeField]
    private BreakSystem breakSystem;

    [SerializeField]
    private Handling handling;

    [SerializeField]
    private Speedometer speedometer;

    [SerializeField]
    private Transform _cameraFPSTarget;

    /// <summary>
    /// Seconds spent above 120 km/h that have not yet been reported; ReportData broadcasts one
    /// highspeedseconds per whole second and keeps the remainder.
    /// </summary>
    public float _highspeedTimer = 0;

    private float _lastdistance;

    /// <summary>
    /// Same scheme as _highspeedTimer, counting only TwoWay time spent left of x = 0 above 120
    /// km/h.
    /// </summary>
    public float _badDirectionTimer = 0;

    /// <summary>
    /// Rear wheel circumference (2π × radius), set in Awake and used as metres per wheel turn for
    /// RPM and wheel spin. For example, radius 0.35 gives about 2.2 m.
    /// </summary>
    private float _longitudRueda = 1;

    private Transform _Model;

    private SoundController _SoundController;

    private bool _brakePlayer;

    private Inputer inputer;

    /// <summary>
    /// Smoothed steering value that moves toward inputer.horizontal by a limited step each tick;
    /// Turn maps it to a lateral speed.
    /// </summary>
    [SerializeField]
    private float _inputerFactor;

    private bool _inGame;

    private bool _finish;

    private Game _game;

    private bool _isIA;

    /// <summary>
    /// Fraction trimmed from the smallest collider half-extent to get partialExtent in Start.
    /// </summary>
    public float skinWidth = 0.1f;

    /// <summary>
    /// Working copy of the rigidbody velocity for one FixedUpdate; it is written back only while
    /// InGame.
    /// </summary>
    private Vector3 _velocidad;

    private Vector3 _rotacion;

    /// <summary>
    /// FP angles are the first-person lean and TP angles the third-person lean; both are eased
    /// every step in CalculateRotation and chosen by GetCalculatedRotation.
    /// </summary>
    private float _anguloY_FP = 0;
    private float _anguloY_TP = 0;
    private float _anguloZ_FP = 0;
    private float _anguloZ_TP = 0;

    private bool _collided;

    private Rigidbody _rigidbody;

    private BikeNitro _nitro;

    private bool _firstPersonCamera;

    [SerializeField]
    private AnimationCurve _handlingCurve;

    private float minimumExtent;
    private float partialExtent;
    private float sqrMinimumExtent;
    /// <summary>
    /// Rigidbody position at the end of the previous CheckColision, used as the start of the next
    /// sweep.
    /// </summary>
    private Vector3 previousPosition;

    private int _crashCounter;

    public eBikeCategory BikeCategory
    {
        get
        {
            return _bikeCategory;
        }
        set
        {
            _bikeCategory = value;
        }
    }

    public int CrashCounter
    {
        get
        {
            return _crashCounter;
        }
        set
        {
            _crashCounter = value;
        }
    }

    void Awake()
    {
        //Balance Control
        _rigidbody = gameObject.GetComponent<Rigidbody>();
        // The engine gearing is set here from the rear wheel. WheelRatio has to be assigned before
        // SetMaxKPH, because that method multiplies by the wheel ratio; with a ratio of 0 the
        // coefficient would be 0 and every gear ratio would become 0.
        _rigidbody.centerOfMass = new Vector3(0, 0.5f, 0);
        inputer = new Inputer();
        Speedometer = new Speedometer();
        _longitudRueda = 6.2832f * wheelR.collider.radius;
        Engine.WheelRatio = _longitudRueda;
        engine.SetMaxKPH(MaxKPH);
        _nitro = gameObject.GetComponent<BikeNitro>();
        // The nitro component reads the same Inputer instance that this controller drives, so both
        // react to one input state.
        _nitro.Inputer = inputer;
        _Model = _modelLD;
        CrashCounter = 0;
    }

    // Use this for initialization
    void Start()
    {
        Finish = false;
        _lastdistance = transform.position.z;
        _highspeedTimer = 0.0f;
        CollisionVelocityKPH = 0f;
        if (_isIA)
        {
            // AI vehicles always use the low-detail model. The player gets the high-detail one
            // only when the configured camera is first-person and the vehicle is already InGame.
            GetComponentInChildren<OvertakeCollider>().IsIA = true;
            ChangeModel(false);
        }
        else
        {
            ChangeModel((Configuration.Instance.getCamara() == eCamara.CamaraFirstPerson) && _inGame);
        }
        GameMessenger.AddListener(GameMessageType.changecamera, new Action<int>(OnChangeCamera));
        previousPosition = Rigidbody.position;
        // Smallest half-extent of the collider bounds on any axis.
        minimumExtent = Mathf.Min(Mathf.Min(Collider.bounds.extents.x, Collider.bounds.extents.y), Collider.bounds.extents.z);
        partialExtent = minimumExtent * (1.0f - skinWidth);
        sqrMinimumExtent = minimumExtent * minimumExtent;
    }

    void FixedUpdate()
    {
        _velocidad = Rigidbody.velocity;

        if (InGame)
        {
            if (_finish)
            {
                // After the finish the input is held at full brake with no steering, so
                // WheelActions slows the vehicle and limitMovements keeps it from reversing.
                inputer.SetAxis(-1.0f, 0f);
            }

            // Forward speed is converted from m/s to km/h, so 25 m/s gives 90 km/h.
            Speedometer.SetSpeed(transform.position,Rigidbody.velocity.z * 3.6f);

            // RPM is recomputed for the current gear before ShiftGears, so the shift test uses
            // this step's speed.
            Engine.RPM = Engine.CalcEngineRPM(Engine.currentGear, Rigidbody.velocity.z);

            Engine.ShiftGears(Rigidbody.velocity.z);


            // Order matters: Turn sets the lateral speed, WheelActions takes braking off z,
            // limitMovements enforces the forward floor, and Nitro then adds forward speed.
            Turn();

            WheelActions(wheelF);
            WheelActions(wheelR);
            limitMovements();

            if (!_isIA)
            {
                Nitro(Time.fixedDeltaTime);
                ReportData();
            }         
            // CheckColision runs after the write-back so that its zeroing of the velocity is not
            // overwritten in this step.
            Rigidbody.velocity = _velocidad;
            CheckColision();
        }
        else
        {
            inputer.SetAxis(-1.0f, 0f);
        }
        // Lean, steering wheel and wheel visuals update even outside the game, but RotateBody only
        // applies the rotation while InGame.
        CalculateRotation();
        RotateBody(InGame);
        RotateVolante();
        WheelModelActions(wheelF);
        WheelModelActions(wheelR);
    }

    private void CheckColision(){
        //Impedir que el jugador atravise la IA
        Vector3 movement = previousPosition - Rigidbody.position;
        float sqrMag = movement.sqrMagnitude; 
        float dist = Mathf.Sqrt(sqrMag); 
        RaycastHit hit;
        // The ray starts one unit up and one forward of the vehicle and points along this step's
        // displacement; the sphere sweep covers that distance, which is 0 when the vehicle did not
        // move.
        Ray rayo = new Ray(transform.position + Vector3.up + Vector3.forward, transform.position - previousPosition);
        Debug.DrawRay(rayo.origin, rayo.direction, Color.magenta);
        if (Physics.SphereCast(rayo, 0.25f, out hit, dist)) {
            if (hit.collider.tag == "IACarCollider")
            {
                // Outside Race mode, the first pass through an AI car counts as a crash. In every
                // other case the vehicle is stopped dead.
                if (!Collided && Game.Instance.getGameMode() != eGameMode.Race)
                {
                    IACarController iaCar = hit.transform.gameObject.GetComponentInParent<IACarController>();
                    colliderAction(iaCar);
                }
                else
                {
                    Rigidbody.velocity = Vector3.zero;
                }
            }
        }
        // Updated on every call so that the next sweep covers only one step of movement.
        previousPosition = Rigidbody.position; 

    }

    // ----------------- MECANICA NUEVA ------------------
    private void Turn()
    {

        var direction = 0.0f;
        // Inside FixedUpdate, Time.deltaTime equals the fixed step. With acceleration 1 and a step
        // of 0.02, the factor moves 0.02 per step, taking 50 steps to go from 0 to 1.
        var reduction = Time.deltaTime * Handling.HandlingAcceleration;
        if (_inputerFactor < inputer.horizontal)
        {
            _inputerFactor += reduction;
        }
        if (_inputerFactor > inputer.horizontal)
        {
            _inputerFactor -= reduction;
        }
        // This snaps to zero when there is no input and the factor is within one step of it, so
        // the value does not hover around 0.
        if(inputer.horizontal == 0 && Mathf.Abs(_inputerFactor) < reduction){
            _inputerFactor = 0f;
        }

        var lateral = Handling.HandlingMaxSpeed;
        // Maps the factor from -1..1 onto 0..1 for the Lerp. For example, a factor of 0.5 gives
        // 0.75, which with a lateral value of 5 yields a direction of 2.5.
        var rotationFactor = (_inputerFactor + 1f) * .5f;
        direction = Mathf.Lerp(-lateral, lateral, rotationFactor);

        //Limitante para la pista
        var pos = transform.position;
        // Steering further outward is cancelled past ±4.75; limitMovements separately clamps the
        // position at ±5.
        if (pos.x > 4.75f && inputer.horizontal > 0)
        {
            direction = 0f;
        }
        if (pos.x < -4.75f && inputer.horizontal < 0)
        {
            direction = 0f;
        }
        // Lateral speed is scaled by the handling curve at the fraction of top speed; at 50 km/h
        // with MaxKPH 100 the curve is read at 0.5.
        _velocidad.x = direction * _handlingCurve.Evaluate(speedometer.KPH / MaxKPH);
    }

    private void CalculateRotation()
    {
        // Wraps the angles read in the previous RotateBody into -180..180; only x is carried into
        // the applied rotation.
        if (_rotacion.x > 180)
        {
            _rotacion.x = _rotacion.x - 360;
        }
        if (_rotacion.y > 180)
        {
            _rotacion.y = _rotacion.y - 360;
        }
        if (_rotacion.z > 180)
        {
            _rotacion.z = _rotacion.z - 360;
        }

        if (!Collided && !_finish)
        {
            _anguloY_FP = 0f;

            // The first-person lean moves toward horizontal × max only while it is below the
            // maximum, otherwise it eases back to 0. With a step of 0.02 and a factor of 5 it
            // closes 10% of the gap per step.
            if (inputer.horizontal != 0f && Mathf.Abs(_anguloZ_FP) < _anguloMaximoRotacionBodyFP)
            {
                _anguloZ_FP = Mathf.Lerp(_anguloZ_FP, inputer.horizontal * _anguloMaximoRotacionBodyFP, Time.fixedDeltaTime * _anguloMaximoRotacionBodyFPFActor);
            }
            else
            {
                _anguloZ_FP = Mathf.Lerp(_anguloZ_FP, 0, Time.fixedDeltaTime * _anguloMaximoRotacionBodyFPFActor);
            }
            _anguloY_TP = Mathf.Lerp(_anguloY_TP, 1f * inputer.horizontal, Time.fixedDeltaTime);
            // The third-person roll reaches up to 20 degrees only above 20 km/h; below that it
            // relaxes slowly toward 0.
            if (speedometer.KPH > 20)
            {
                if (inputer.horizontal != 0f && Mathf.Abs(_anguloZ_TP) < 20)
                {
                    _anguloZ_TP = Mathf.Lerp(_anguloZ_TP, inputer.horizontal * 20f, Time.fixedDeltaTime * 10f);
                }
                else
                {
                    _anguloZ_TP = Mathf.Lerp(_anguloZ_TP, 0, Time.fixedDeltaTime * 10f);
                }
            }
            else
            {
                _anguloZ_TP = Mathf.Lerp(_anguloZ_TP, 0, Time.fixedDeltaTime);
            }
        }
        else
        {
            // After a crash or the finish, every lean angle eases toward 0 at one fixed step per
            // tick.
            _anguloY_FP = Mathf.Lerp(_anguloY_FP, 0, Time.fixedDeltaTime);
            _anguloY_TP = Mathf.Lerp(_anguloY_TP, 0, Time.fixedDeltaTime);
            _anguloZ_FP = Mathf.Lerp(_anguloZ_FP, 0, Time.fixedDeltaTime);
            _anguloZ_TP = Mathf.Lerp(_anguloZ_TP, 0, Time.fixedDeltaTime);

        }
    }

    /// <summary>
    /// Returns pitch from the current body, yaw from the chosen lean set and negated roll. After a
    /// crash or the finish, the third-person set is always used.
    /// </summary>
    public Vector3 GetCalculatedRotation(bool firstPersonCamera)
    {
        if (!Collided && !_finish)
        {
            if (firstPersonCamera)
            {
                return new Vector3(_rotacion.x, _anguloY_FP, -_anguloZ_FP);
            }
            else
            {
                return new Vector3(_rotacion.x, _anguloY_TP, -_anguloZ_TP);
            }
        }
        else
        {
            return new Vector3(_rotacion.x, _anguloY_TP, -_anguloZ_TP);
        }
    }

    private void RotateBody(bool ingame)
    {
        // The current euler angles are read even when not in game, so the wrap in
        // CalculateRotation works from the real body orientation.
        _rotacion = transform.eulerAngles;
        if (ingame)
        {
            _rotacion = GetCalculatedRotation(_firstPersonCamera);
            transform.eulerAngles = _rotacion;
        }
    }

    private void Nitro(float dt)
    {
        // The nitro force is passed to the engine, which raises maxRPM by a factor of (1 + nitro).
        engine.NitroFactor = _nitro.NitroForce;

        if (Engine.RPM < Engine.maxRPM)
        {
            // Forward speed grows by nitro × dt × 10 while the engine is below its limit; force
            // 0.5 with dt 0.02 adds 0.1 m/s per step.
            _velocidad.z += _nitro.NitroForce * dt * 10;
        }

        // The nitro sound is requested every step while nitro is active and the game state is
        // Playing, and stopped every step otherwise.
        if (_nitro.NitroForce > 0f && Game.Instance.getGameState() == eGameState.Playing)
        {
            //Se activao Nitro
            this.SoundController.playBackNitroSound();
        }
        else
        {
            this.SoundController.StopBackNitroSound();
        }
    }

    private void limitMovements()
    {
        if (!_finish)
        {
            // Before the finish, any forward speed under 20 km/h is raised to 5.555556 m/s, which
            // is 20 km/h. After the finish, z speed is only kept from going negative.
            if (_velocidad.z * 3.6f < 20f)
            {
                _velocidad.z = 5.555556f;
            }
        }
        else
        {
            if (_velocidad.z < 0)
            {
                _velocidad.z = 0;
            }
        }

        //Limitante para la pista
        var pos = transform.position;
        // The position is hard-clamped to x in ±5 regardless of velocity.
        if (pos.x > 5f)
        {
            pos.x = 5f;
        }
        if (pos.x < -5f)
        {
            pos.x = -5f;
        }
        transform.position = pos;
    }



    private void RotateVolante()
    {

        if (_Volante != null)
        {
            var angle = 0f;
            // In third person the angle stays 0, so the steering wheel is centred. In first person
            // the local z is wrapped to ±180 and eased toward horizontal × _AnguloMaximoVolante.
            if (_firstPersonCamera)
            {
                var rot = _Volante.localEulerAngles.z;
                if (rot > 180)
                {
                    rot = rot - 360;
                }
                if (rot < -180)
                {
                    rot = rot + 360;
                }
                angle = Mathf.Lerp(rot, inputer.horizontal * _AnguloMaximoVolante, Time.deltaTime * 5);
            }
            _Volante.localEulerAngles = new Vector3(_Volante.localEulerAngles.x, _Volante.localEulerAngles.y, angle);

        }
    }

    private void ReportData()
    {
        if (!_isIA)
        {
            // Each time more than 10 m of forward travel builds up, 10 is broadcast and the
            // baseline jumps to the current z, so any excess over 10 is not carried forward.
            if ((transform.position.z - _lastdistance) > 10)
            {

                GameMessenger.Broadcast(GameMessageType.distancemts, 10);
                _lastdistance = transform.position.z;
            }

            if (speedometer.KPH > 120)
            {
                _highspeedTimer += Time.fixedDeltaTime;
                if (_highspeedTimer > 1)
                {
                    GameMessenger.Broadcast(GameMessageType.highspeedseconds, 1);
                    _highspeedTimer -= 1;
                }

                // In TwoWay, time spent left of x = 0 above 120 km/h counts as bad direction.
                if(transform.position.x < 0 && _game.getGameMode() == eGameMode.TwoWay){

                    _badDirectionTimer += Time.fixedDeltaTime;
                    if (_badDirectionTimer > 1)
                    {
                        GameMessenger.Broadcast(GameMessageType.baddirectionseconds, 1);
                        _badDirectionTimer -= 1;
                    }
                }

                Debug.Log("Velocidad: " + speedometer.KPH);

            }
            // CollisionVelocityKPH is reset after broadcasting, so a single hit above 150 km/h
            // sends extremedie only once.
            if (Collided && CollisionVelocityKPH > 150f)
            {
                CollisionVelocityKPH = 0;
                GameMessenger.Broadcast(GameMessageType.extremedie);
            }
        }
    }

    /// <summary>
    /// Speed in km/h at the last hit on an AI vehicle or the road, set in Collision.
    /// </summary>
    private float CollisionVelocityKPH = 0;

    private void WheelActions(Wheel wheel)
    {
        float torque = 0f;
        // Motor torque is applied only while throttling and below the rev limit, and it shrinks as
        // RPM rises, following getInstantForce.
        if (Engine.RPM < Engine.maxRPM && inputer.vertical > 0f)
        {
            float instantForce = Engine.getInstantForce();
            torque += instantForce * inputer.vertical;
        }

        wheel.collider.motorTorque = torque;

        float breakForce = 0;
        if (inputer.vertical < 0)
        {
            breakForce = BreakSystem.breakForce;
        }

        // Braking is taken off world z directly. This method runs for both wheels, so with
        // breakForce 10 and dt 0.02 the vehicle loses 0.4 m/s per step.
        _velocidad -= breakForce * Vector3.forward * Time.fixedDeltaTime;

    }

    private void WheelModelActions(Wheel wheel)
    {
        RaycastHit hit;
        Vector3 wheelPosition = wheel.collider.transform.TransformPoint(wheel.collider.center);

        // Casts down from the wheel centre over suspension travel plus radius, scaled by the
        // vehicle's y scale. On a hit the visual wheel sits one radius above the ground; otherwise
        // it hangs at full suspension extension.
        if (Physics.Raycast(wheelPosition, -wheel.collider.transform.up, out hit, (wheel.collider.suspensionDistance + wheel.collider.radius) * transform.localScale.y))
        {
            wheel.transform.position = hit.point + (wheel.collider.transform.up * transform.localScale.y * wheel.collider.radius);

        }
        else
        {
            wheel.transform.position = wheelPosition - (wheel.collider.transform.up * transform.localScale.y * wheel.collider.suspensionDistance);
        }

        // Spin is advanced by (forward speed ÷ circumference) × 6 degrees each step and wrapped
        // once it passes 360.
        wheel.rotationValue += (Rigidbody.velocity.z / _longitudRueda) * 6f;

        if (wheel.rotationValue > 360)
        {
            wheel.rotationValue -= 360;
        }

        wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler(wheel.rotationValue, 0f, 0f);
    }

    void OnCollisionEnter(Collision col)
    {
        // Only the player vehicle reacts to contacts, and only while InGame.
        if (InGame && !_isIA)
        {
            Collision(col);
        }
    }

    void Collision(Collision col)
    {
        // Tagged AI vehicles without an IACarController parent are treated like the road, losing
        // 10% speed. Both kinds record the impact speed, and AI vehicles also play the crash
        // sound.
        if (col.gameObject.tag == "IACarCollider" || col.gameObject.tag == "IACarRace")
        {
            IACarController iaCar = col.gameObject.GetComponentInParent<IACarController>();
            if (iaCar != null)
            {
                CollisionIACar(iaCar, col);
            }
            else
            {
                CollisionIAMoto();
            }
            this.SoundController.playCrashSound();
            CollisionVelocityKPH = speedometer.KPH;
        }

        if (col.gameObject.tag == "Road")
        {
            CollisionRoad();
            CollisionVelocityKPH = speedometer.KPH;
        }
    }

    private void CollisionRoad()
    {
        Rigidbody.velocity *= 0.9f;
        Debug.Log("Road");
    }

    private void CollisionIAMoto()
    {
        Rigidbody.velocity *= 0.9f;
    }

    private void CollisionIACar(IACarController iaCar, Collision col)
    {
        // Every contact with an AI car is counted, whether or not it leads to a crash.
        _crashCounter++;
        float speed = Mathf.Abs(Speedometer.KPH);
        ContactPoint contact = col.contacts[0];
        // A side hit is a contact whose normal points mostly along x. A normal mostly along
        // positive z gives the player a 1 m/s forward nudge.
        bool iasocket = Mathf.Abs(contact.normal.x) > .5f && Mathf.Abs(contact.normal.z) < .5f;
        bool manual_forward = inputer.horizontal != 0;
        bool collisionIACarTarget = Mathf.Abs(contact.normal.x) < Mathf.Abs(contact.normal.z) && contact.normal.z > 0;
        if(collisionIACarTarget){
            Rigidbody.velocity += Vector3.forward;
        }
        if (!iasocket || manual_forward)
        {
            // Because && binds tighter than ||, this passes when the AI car is not moving forward,
            // or when the player is over CollisionMinVelocity and the AI car is ahead. Side hits
            // count only while the player is steering.
            if (!(iaCar.getForward()) || speed > Game.Instance.CollisionMinVelocity && (iaCar.transform.position.z > transform.position.z))
            {
                if (!Collided && Game.Instance.getGameMode() != eGameMode.Race)
                {
                    colliderAction(iaCar);
                }
            }
        }
    }

    private void colliderAction(IACarController iaCar)
    {
        // The AI car's player-collision flag is set only if it is not already set.
        iaCar.setCollision();
        if(!iaCar.getPlayerCarCollision())
        {
            iaCar.setPlayerCarCollision();
        }
        Collided = true;
        ChangeModel(false);
        // Position and the Y and Z rotations are frozen, leaving only rotation about X free.
        Rigidbody.constraints =  RigidbodyConstraints.FreezePosition
                                    | RigidbodyConstraints.FreezeRotationY
                                    | RigidbodyConstraints.FreezeRotationZ;
    }

    private void OnDestroy()
    {
        // A new delegate with the same target and method compares equal, so this removes the
        // one added in Start, for every car.
        GameMessenger.RemoveListener(GameMessageType.changecamera, new Action<int>(OnChangeCamera));
    }

    private void OnChangeCamera(int id)
    {
        // Camera changes only swap the model for the player; id values are compared with
        // eCamara.CamaraFirstPerson.
        if (!_isIA)
        {
            ChangeModel(id == (int)eCamara.CamaraFirstPerson);
        }
    }

    public Inputer getInputer()
    {
        return inputer;
    }

    public float getInputerVertical()
    {
        if (inputer != null)
        {
            return inputer.vertical;
        }
        else
        {
            // Returns full throttle when no Inputer exists yet, that is, before Awake.
            return 1f;
        }
    }

    public eBike getCarType()
    {
        return _carType;
    }

    public float getWheelRadius()
    {
        return wheelR.collider.radius;
    }

    public bool getBrakePlayer()
    {
        return _brakePlayer;
    }

    public Rigidbody Rigidbody
    {
        get
        {
            return _rigidbody;
        }
        set
        {
            _rigidbody = value;
        }
    }

    public bool Collided
    {
        get
        {
            return _collided;
        }
        set
        {
            _collided = value;
        }
    }

    public Game Game
    {
        get
        {
            return _game;
        }
        set
        {
            _game = value;
        }
    }

    public bool InGame
    {
        get
        {
            return _inGame;
        }
        set
        {
            _inGame = value;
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

    public bool IsIA
    {
        get
        {
            return _isIA;
        }
        set
        {
            _isIA = value;
        }
    }

    public Speedometer Speedometer
    {
        get
        {
            return speedometer;
        }
        set
        {
            speedometer = value;
        }
    }

    public Transform CameraFPSTarget
    {
        get
        {
            return _cameraFPSTarget;
        }
    }

    public Engine Engine
    {
        get
        {
            return engine;
        }
        set
        {
            engine = value;
        }
    }

    public BreakSystem BreakSystem
    {
        get
        {
            return breakSystem;
        }
        set
        {
            breakSystem = value;
        }
    }

    public Handling Handling
    {
        get
        {
            return handling;
        }
        set
        {
            handling = value;
        }
    }

    public Transform Volante
    {
        get
        {
            return _Volante;
        }
        set
        {
            _Volante = value;
        }
    }

    public Collider Collider
    {
        get
        {
            return _collider;
        }
        set
        {
            _collider = value;
        }
    }

    public int MaxKPH
    {
        get
        {
            return _maxKPH;
        }
    }

    public Transform DriverPivot
    {
        get
        {
            return _driverPivot;
        }
    }

    public bool Finish
    {
        get
        {
            return _finish;
        }
        set
        {
            _finish = value;
        }
    }

    public float getSpeedLevel()
    {
        return Engine.getLevel();
    }

    public float getMaxSpeedLevel()
    {
        return Engine.getMaxLevel();
    }

    public float getNextSpeedLevel()
    {
        return Engine.getNextLevel();
    }

    public BikeNitro getNitro()
    {
        return _nitro;
    }

    private void ChangeModel(bool hd)
    {
        // AI vehicles are forced onto the low-detail model. _firstPersonCamera follows the chosen
        // model and drives both the lean choice and the steering wheel; a null model is skipped.
        if (_isIA)
        {
            hd = false;
        }
        _firstPersonCamera = hd;
        if (_modelHD != null)
        {
            _modelHD.gameObject.SetActive(hd);
        }
        if (_modelLD != null)
        {
            _modelLD.gameObject.SetActive(!hd);
        }

        if (hd)
        {
            _Model = _modelHD;
        }
        else
        {
            _Model = _modelLD;
        }
    }

    public void raceCollision()
    {
        // Sets the velocity to 20 km/h straight forward with no lateral motion.
        _rigidbody.velocity = new Vector3(0, 0, 5.555556f);
    }
}
