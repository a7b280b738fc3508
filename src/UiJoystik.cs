/*
 * Gathers driving input each frame and sends it to the player's CarController inputer. Update
 * clears both axes, and during the game state reads touch buttons, then tilt, then Unity input
 * axes, so later sources override earlier ones. Steering, throttle/brake, horn and nitro are then
 * passed to the car. Touch buttons set their flags through the public press methods, and Start
 * shows the tilt or the button control set depending on the configured control mode.
 */
using UnityEngine;
using TouchControlsKit;
using UnityEngine.UI.Extensions;
using UnityEngine.UI;
public class UiJoystik : MonoBehaviour {

	[SerializeField]
	private GameObject Input1;
	[SerializeField]
	private GameObject Input2;
    [SerializeField]
	private float _acelerometerDebug;
    [SerializeField]
    private Image _glowBrake;
    [SerializeField]
    private Image _glowThrottle;
	
	private eControls _inputmode;
	private bool _touchBrake;
	private bool _touchAccelerate;
	private bool _touchTurnLeft;
	private bool _touchTurnRight;
	private bool _touchHorn;
	private bool _touchNitro;
	
	private Game _game;
	private CarController _car;
	
	/// <summary>
	/// Steering (X) and throttle/brake (Y) in the -1..1 range, rebuilt from zero every frame.
	/// </summary>
	private float _ejeX;
	private float _ejeY;
	[SerializeField]
	private float _acelerometerFactor = 5f;

	void Start () {
		_game = Game.Instance;
		_inputmode = Configuration.Instance.getControls ();

		Input1.SetActive (false);
		Input2.SetActive (false);

		if (_inputmode == eControls.Tilt) {
			Input1.SetActive(true);
		} 
		else if (_inputmode == eControls.Buttons) {
			Input2.SetActive(true);
		}
	}
	
	void Update () {
			// Outside the game state both axes stay zero, so the car gets no throttle or steering
			// while paused.
			_ejeX = 0;
			_ejeY = 0;
		if (_game.getGameState () == eGameState.game) {
			if (Input.GetKeyDown (KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject)){
				pressPause ();
			}
			leerTouch ();
			leerAcelerometro ();
			leerInputAxis ();


		}

		if (_car != null) {
			// Se setean los valores de el vehiculo
			SetCarAxis ();
        }else {
            _car = _game.getPlayerBike().GetComponent<CarController>();	
		}

        ButtonColors();
	}

    private void ButtonColors()
    {
        // Negative Y lights the brake glow fully and dims throttle to 0.39 alpha, positive Y does
        // the reverse, and zero dims both.
        if (_ejeY < 0f)
        {
            _glowBrake.color = new Color(_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 1);
            _glowThrottle.color = new Color(_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 0.39f);
        }
        else if (_ejeY > 0f)
        {
            _glowBrake.color = new Color(_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 0.39f);
            _glowThrottle.color = new Color(_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 1);
        }
        else
        {
            _glowBrake.color = new Color(_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 0.39f);
            _glowThrottle.color = new Color(_glowBrake.color.r, _glowBrake.color.g, _glowBrake.color.b, 0.39f);
        }

    }

	void SetCarAxis(){
		// Nothing is sent while the car has no inputer. SetAxis takes Y before X.
		if (_car.getInputer () != null) {
			_car.getInputer ().SetAxis (_ejeY ,_ejeX);
			_car.getInputer().SetHorn(_touchHorn);
			_car.getInputer().SetNitro(_touchNitro);
		}
    }
	
	void leerInputAxis(){
		float x = Input.GetAxis ("Horizontal");
		float y = Input.GetAxis ("Vertical");
		bool pressAccelerate = Input.GetButton("Fire1");
		bool pressBrake = Input.GetButton("Fire2");
	
		// Axes snap to full values past a dead zone of 0.1 vertically and 0.05 horizontally. Fire1
		// and Fire2 override the vertical axis, and brake wins when both are held because it is
		// checked last.
		if(y>0.1f){
			_ejeY = 1;
		}
		if(y<-0.1f){
			_ejeY = -1;
		}
		if(x>0.05f){
			_ejeX = 1;
		}
		if(x<-0.05f){
			_ejeX = -1;
		}
		if(pressAccelerate){
			_ejeY = 1;
		}
		if(pressBrake){
			_ejeY = -1;
		}
	}

	void leerAcelerometro(){
		if (_inputmode == eControls.Tilt) {
			// Tilt replaces button steering set earlier in the frame, but is overridden when the
			// Horizontal axis passes its dead zone afterwards.
			_ejeX = Mathf.Clamp(Input.acceleration.x * _acelerometerFactor,-1f,1f);
		}
	}

	void leerTeclado(){
		if (Input.GetKey ("n")) {
			_touchNitro = true;	
		}
		if (Input.GetKey (KeyCode.A)) {
			_ejeX = -1;
		}
		if (Input.GetKey (KeyCode.D)) {
			_ejeX = 1;
		}
		if (Input.GetKey (KeyCode.W)) {
			_ejeY = 1;
		}
		if (Input.GetKey (KeyCode.S)) {
			_ejeY = -1;
		}
	}
	
	void leerTouch(){
		// Nitro also forces full throttle, and brake is checked last so it wins over both.
		if (_touchAccelerate || _touchNitro) {
			_ejeY = 1;
		}
		if (_touchBrake) {
			_ejeY = -1;
		}
		
		// Touch steering is read only in Buttons mode. Left is checked after right, so left wins
		// if both are held.
		if(_inputmode == eControls.Buttons){
			if(_touchTurnRight){
				_ejeX = 1;
			}
			if(_touchTurnLeft){
				_ejeX = -1;
			}
		}
	}


	public float EjeX {
		get {
			return _ejeX;
		}
	}

	public float EjeY {
		get {
			return _ejeY;
		}
	}

	public void pressThrottle (bool pVale){
		_touchAccelerate = pVale;
    }
   
	public void pressBrake(bool pVale){
		_touchBrake = pVale;
	}
	
	public void pressLeft(bool pVale){
		_touchTurnLeft = pVale;
	}
	
	public void pressRight(bool pVale){
		_touchTurnRight = pVale;
	}
	
	public void pressNitro(bool pValue){
		_touchNitro = pValue;
	}

	public void pressCamera(){		
		FindObjectOfType<CameraController>().changeCamera();
        // After the switch, the new camera choice is reported as an analytics event and saved as a
        // custom dimension.
        Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_selection, "UiJoystik", eAnalyticsEvent.event_selection.ToString(), "Camera_Selected", Configuration.Instance.getCamara().ToString(),0);
        Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_selection, eCustomDimension.camera, Configuration.Instance.getCamara().ToString());

	}
	
	public void pressPause(){		
		if (_game.getGameState () == eGameState.game) {
			_game.setGameState (eGameState.pause);
		}
    }

}
