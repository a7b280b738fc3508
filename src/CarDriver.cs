/*
 * Drives the seated driver figure of a car. It switches between a low-detail body model and a
 * high-detail arms model by camera mode, feeds speed and steering into the body Animator each
 * frame, and plays arm animations from throttle input. On a crash it detaches the figure into a
 * physics ragdoll. Manubrio has to be assigned before Start for the arms to be spawned, and
 * CarController before Update reads its speedometer and collision state. Non-IA drivers follow
 * camera-change messages until OnDestroy removes the listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CarDriver : MonoBehaviour {

    [SerializeField]
    private eDriver _driverType;

    [SerializeField]
    private bool _isMale;

    [SerializeField]
    private Animator _animador = null;

    [SerializeField]
    private Transform _modeloLD = null;

    [SerializeField]
    private Transform _modeloHD = null;

    [SerializeField]
    private bool _debug;


    [SerializeField]
    private GameObject _arms = null;

    [SerializeField]
    private Price _price;
    public Price Price { get { return _price; } }

    private Transform _Model = null;

    private float timerTurn;
    private bool _choque;
    private float _vel = 0f;
    private float _dir = 0f;
    private CarController _carController;
    public GameObject Manubrio { get { return _manubrio; } set { _manubrio = value; } }

    private Inputer inputer;
    private AnimatorToRagdoll ragdoll;
    private bool _isIA;

    private void Start(){

        if (Game.Instance != null) {
            inputer = CarController.getInputer ();
        }


        if (_manubrio != null) {
            // The arms are first zeroed under the handlebar's parent and then reparented to the
            // handlebar itself, which keeps that world pose while making them follow the handlebar
            // from then on.
            GameObject go = GameObject.Instantiate<GameObject> (_arms);
            _actualArm = go.GetComponent<ArmController> ();
            _actualArm.Init (_isMale);
            go.transform.parent = _manubrio.transform.parent;
            go.transform.eulerAngles = Vector3.zero;
            go.transform.localPosition = Vector3.zero;
            go.transform.parent = _manubrio.transform;

            // The spawned arms replace the serialized high-detail model, so ChangeModel toggles
            // them against the body model.
            _modeloHD = go.transform;
        }

		if (!_isIA) {
			// High detail is used only with the first-person camera while a Game exists; otherwise
			// the low-detail body is shown.
			ChangeModel (Configuration.Instance.getCamara () == eCamara.CamaraFirstPerson && ( Game.Instance!= null));
			GameMessenger.AddListener (GameMessageType.changecamera, OnChangeCamera);
		} else {
			ChangeModel (false);
		}
        
		if( _isIA ){
			SkinnedMeshRenderer _meshRenderer = GetComponentInChildren<SkinnedMeshRenderer> ();
            if (null != _meshRenderer)
            {
                Material[] materials = _meshRenderer.materials;
                // Each material is replaced by a new copy and the array is written back, so edits
                // to this IA driver's materials stay on this instance; CurveMaterial is handed the
                // same copied array.
                for (int i = materials.Length-1; i >=0; --i)
                {
                    materials[i] = new Material(materials[i] ) ;
                }
                _meshRenderer.materials = materials;
                CurveMaterial curvematerial = GetComponent<CurveMaterial>();
                if (null != curvematerial)
                {
                    curvematerial.SetMaterials ( materials);
                }

            }
		}
    }


    private void Update()
    {
        // The _choque flag makes the crash sequence start only once, even though Collided stays
        // true on later frames.
        if (Game.Instance != null && CarController.Collided && !_choque)
        {
            Choque();
        }
        if (_animador == null)
        {
            // The Animator is looked up again every frame until one is found under this object.
            setAnimator();
        }
        if (!_choque && inputer != null && CarController.InGame && _animador != null)
        {
            bodyAnimationController();
        }

        if (_actualArm) {
            armAnimationController();
        }
    }

    private void setAnimator()
    {
        _animador = GetComponentInChildren<Animator>();
        if (_animador != null)
        {
            AnimatorToRagdoll ragdoll = GetComponent<AnimatorToRagdoll>();
            CarAnimationController cac = GetComponentInParent<CarAnimationController>();
            // The male or female controller from the parent CarAnimationController is applied only
            // when a ragdoll and that parent both exist; otherwise, with a handlebar present, the
            // reference is dropped so the lookup repeats next frame.
            if (ragdoll != null && _animador != null && cac != null)
            {
                if (_isMale)
                {
                    _animador.runtimeAnimatorController = cac.AnimatorMale;
                }
                else
                {
                    _animador.runtimeAnimatorController = cac.AnimatorFemale;
                }
            }
            else if (_manubrio != null)
            {
                _animador = null;
            }
        }
    }
	
	private void bodyAnimationController(){

        // The "vel" target is 1 above 100 KPH, 0 above 50 up to 100, and -1 at 50 or below; with t
        // = deltaTime * 5 at 60 fps (about 0.083), a value at 0 moves to about 0.083 in the first
        // frame toward 1.
        if (_carController.Speedometer.KPH > 100f)
            _vel = Mathf.Lerp(_vel, 1f,Time.deltaTime * 5f);
        else
            if (_carController.Speedometer.KPH > 50f)
            _vel = Mathf.Lerp(_vel,0f,Time.deltaTime * 5f);
        else
			_vel =  Mathf.Lerp(_vel,-1f,Time.deltaTime * 5f);
		
		// Steering is eased toward the raw horizontal input the same way, so the "dir" parameter
		// lags sudden input changes.
		_dir =  Mathf.Lerp(_dir,inputer.horizontal,Time.deltaTime * 5f);
		if( _animador.gameObject.activeSelf){
			_animador.SetFloat("dir" , _dir );
			_animador.SetFloat("vel" , _vel );
		}




	}
	
	private void armAnimationController(){
        // Zero throttle resets the arms, negative brakes, and any positive value accelerates.
        if (inputer.vertical == 0)
            _actualArm.animationReset();
        else
		if (inputer.vertical < 0)
			_actualArm.animationBrake();
		else
			_actualArm.animationAccelerate();
	}

    private void Choque()
    {
        // The low-detail body is forced on so the visible figure is the one that becomes the
        // ragdoll.
        ChangeModel(false);

        _choque = true;
        StartCoroutine(iChoque());
    }

    private IEnumerator iChoque() {
        // The detach waits one frame after the crash is flagged.
        yield return null;
        transform.parent = null;
        Rigidbody r = gameObject.AddComponent<Rigidbody>();
        r.mass = 100;
        // The velocity is set along world forward at 20 and the mass to 100 before the ragdoll
        // takes over.
        r.velocity = 20 * Vector3.forward;
        if (_animador != null)
        {
            // The Animator is disabled so it no longer poses the bones the ragdoll now moves.
            _animador.enabled = false;
        }
        ragdoll = GetComponent<AnimatorToRagdoll>();
        ragdoll.SetChildRigidBodiesKinimatic(false);
        // The spine gets the car's velocity at the moment of the crash, then child colliders are
        // enabled.
        ragdoll.FuerzaALaEspina(CarController.Rigidbody.velocity);
        ragdoll.SetChildCollider(true);
    }
 

	void OnDestroy(){
		if (!_isIA) {
			GameMessenger.RemoveListener (GameMessageType.changecamera, OnChangeCamera);
		}
	}

	private void OnChangeCamera(int id){
		// Any camera id other than first-person selects the low-detail model.
		ChangeModel (id == (int)eCamara.CamaraFirstPerson);
	}

	private void ChangeModel(bool hd){
		if (_modeloHD != null)
			_modeloHD.gameObject.SetActive (hd);
		if (_modeloLD != null)
			_modeloLD.gameObject.SetActive (!hd);
		
		if (hd)
			_Model = _modeloHD;
		else
			_Model = _modeloLD;

	}

	public void setMenuFocus(){
		if( _animador ){
			switch (_driverType) {
			case eDriver.DriverMale1:
				_animador.Play ("Man_idle_Akira");
				break;
			case eDriver.DriverMale2:
				_animador.Play ("Man_idle_Casual");
				break;
			case eDriver.DriverMale3:
				_animador.Play ("Man_idle_Racing");
				break;
			case eDriver.DriverFemale1:
				_animador.Play ("Girl_idle_Casual");
				break;
			case eDriver.DriverFemale2:
				_animador.Play ("Girl_idle_Casual");
				break;
			}
		}else{
			// Without an Animator yet, the call is retried every 0.01 seconds until one exists;
			// driver types with no case play nothing.
			Invoke ("setMenuFocus",0.01f);
		}

	}




	void OnCollisionEnter( Collision col){
		// Any physics contact after the car has collided keeps the low-detail model shown.
		if (_carController.Collided) {
			ChangeModel (false);
		}
	}

	public eDriver DriverType{ get { return _driverType;}}

	public bool IsIA{ get { return _isIA; } set { _isIA = value; } }


    public CarController CarController { get { return _carController; } set { _carController = value; } }
    private GameObject _manubrio;
    private ArmController _actualArm;
}
