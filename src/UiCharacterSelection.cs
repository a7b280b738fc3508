/*
 * Rider selection screen. It spawns one 3D model for each of the five drivers off screen and fills
 * a horizontal snap scroll with one button per driver. The model chosen through
 * instantiateCharacter slides onto the stage while the others slide away. The chosen driver's
 * store product decides through RefreshButtons whether the play and bike buttons or the buy or
 * free-unlock buttons show. Every navigation method starts iMoveCharacterBack, which stops
 * iMoveCharacter, and changes gui only after half of the exit animation has played. Tutorial mode
 * hides back, bike and store and sends purchases to tutorial popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using AlbeTix.Store;
using Language;
using Language.Components;
using UnityEngine.EventSystems;

public class UiCharacterSelection : MonoBehaviour
{

	[SerializeField] HorizontalScrollSnap 	_hsp;
	[SerializeField]
	private GameObject _btnPrefab;
	[SerializeField]
	private Text _textCoins;
	[SerializeField]
	private GameObject _btnPlay;
	[SerializeField]
	private GameObject _btnBack;
	[SerializeField]
	private GameObject _btnMoto;
    [SerializeField]
    private GameObject _btnBuy;
    [SerializeField]
    private GameObject _btnStore;
    [SerializeField]
    private Text _textPrice;
    [SerializeField]
    private GameObject _btnGet;
    [SerializeField]
    private StringLanguageSettings _txtGetDriver;

	/// <summary>
	/// The array order sets each driver's scroll index and its model's list position.
	/// </summary>
	private eDriver[] 			drivers 			= new eDriver[5];
	[SerializeField]
	private bool 				_canDrag=false;
	[SerializeField]
	private List<GameObject> 	_characterList;
	private eDriver 			_selectedCharacterType;
	private GameObject 			_selectedCharacter;
	/// <summary>
	/// Unselected models are parked here; iMoveCharacterBack pushes them 5 units further left.
	/// </summary>
	private Vector3 			_offScreenPosition 	= new Vector3(-10.0f, 0f, -2.5f);
	private Vector3 			_onScreenPosition 	= new Vector3(-0.1f, -0.2f, -2.5f);
	private Vector3 			_onScreenRotation 	= new Vector3(0f, 180f,0f);
	/// <summary>
	/// Scroll page of the last viewed driver; fillScroll finds it and centerPage uses it.
	/// </summary>
	private int 				startIndex 			= 0;
	private DragMouseOrbit 		_dragMouseOrbit;
	/// <summary>
	/// Vector3.zero means no drag is in progress, so the first drag event only records the press
	/// position.
	/// </summary>
	private Vector3 			_lastPosition 		= Vector3.zero;

	[SerializeField]
	private List<sCharacterImage> _listImage;
	Camera cam;	
	float 					_aspect;

	public HorizontalScrollSnap Hsp
	{
		get
		{
			return _hsp;
		}
	}

	/// <summary>
	/// Inspector entry pairing a driver with its button sprite.
	/// </summary>
	[System.Serializable]
	private struct sCharacterImage 
	{
		public eDriver type;
		public Sprite image;
	}

    void Start()
    {
        // Stays true until the tutorial state is finished; it hides the back button and disables
        // Escape.
        _inTutorial = !(Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.finished);
		_btnBack.SetActive(!_inTutorial);

        drivers[0] = eDriver.DriverMale1;
        drivers[1] = eDriver.DriverFemale1;
        drivers[2] = eDriver.DriverMale2;
        drivers[3] = eDriver.DriverFemale2;
        drivers[4] = eDriver.DriverMale3;

		// The last viewed driver sets the scroll page the screen opens on.
		_selectedCharacterType = Configuration.Instance.LastDriverViewed;

		// Replaces any list set in the inspector, so only the models spawned below are tracked.
		_characterList = new List<GameObject>();
        
		instantiateCharacterList();

		_dragMouseOrbit = FindObjectOfType<DragMouseOrbit>();
		fillScroll();
		// Centering is deferred by a short Invoke instead of running inside Start with the scroll
		// fill.
		Invoke("centerPage",0.01f);
		// The template is hidden only after fillScroll has cloned it, because copies of an
		// inactive object would also be inactive.
		_btnPrefab.SetActive(false);
		RefreshTextCoins();
        // The handle is kept so iMoveCharacterBack can stop this coroutine.
        _moveCharacter = StartCoroutine(iMoveCharacter());

		cam = FindObjectOfType<Camera>();
		_aspect = cam.aspect;

		// The camera is raised as the aspect ratio moves away from 1.77; for example, an aspect of
		// 1.33 gives _t = 0.22 and a height of 1.52.
		float _t = (Mathf.Abs(_aspect - 1.77f)/2.0f);	
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 1.3f + _t , cam.transform.localPosition.z);

		// Set last in Start; setInTutorialDelay waits on this field, so setInTutorial can be
		// called before Start.
		_animator = GetComponent<Animator>();


    }

    /// <summary>
    /// Runs until this object is destroyed, easing every model, the selected one included, toward a
    /// point 5 units beyond the off-screen spot and back to the 180 degree facing.
    /// </summary>
    IEnumerator iMoveCharacterBack()
    {
		// Both write the same transforms, so the selected rider would be held on stage.
		StopCoroutine(_moveCharacter);
		while(true)
		{
			yield return null;
			
			foreach (var character in _characterList)
			{
					// A Lerp factor of 2 times deltaTime covers about 3.3 percent of the remaining
					// distance per frame at 60 fps, so motion slows as the model nears the target.
					character.transform.position= Vector3.Lerp(character.transform.position, _offScreenPosition - new Vector3(5,0,0), 2f * Time.deltaTime);
					character.transform.eulerAngles= Vector3.Lerp(character.transform.eulerAngles, _onScreenRotation, 4f * Time.deltaTime);	
			}
		}
    }

	Coroutine _moveCharacter;
	/// <summary>
	/// Every frame, eases the selected model toward the stage and all the others off screen at
	/// about 6.7 percent of the remaining distance per frame at 60 fps.
	/// </summary>
	IEnumerator iMoveCharacter()
	{
		while(true)
		{
			yield return null;
			
			foreach (var character in _characterList)
			{
				// Only unselected models are turned back to the 180 degree facing, so a rotation
				// made by dragging the selected model is kept.
				if(character == _selectedCharacter)
				{	
					character.transform.position= Vector3.Lerp(character.transform.position, _onScreenPosition, 4f * Time.deltaTime);
				}
				else
				{
					character.transform.position= Vector3.Lerp(character.transform.position, _offScreenPosition, 4f * Time.deltaTime);
					character.transform.eulerAngles= Vector3.Lerp(character.transform.eulerAngles, _onScreenRotation, 4f * Time.deltaTime);	
				}
			}
		}
	}

	void instantiateCharacterList()
	{
		cam = FindObjectOfType<Camera>();
		_aspect = cam.aspect;
		// The models shrink slightly on wider screens; an aspect of 1.33 gives a scale of 1.042,
		// and 2.0 gives 0.975.
		float _t = (1.75f - _aspect) / 10.0f;
		float _realScale =  _t + 1;

        for(int i = 0; i < drivers.Length; i++)
        {
            GameObject auxCharacter = Instantiate(PrefabsList.Instance.getDriver(drivers[i]), _offScreenPosition, Quaternion.Euler(_onScreenRotation));
			auxCharacter.transform.eulerAngles = _onScreenRotation;
			auxCharacter.transform.localScale = Vector3.one*_realScale;
			_characterList.Add(auxCharacter);
        }
    }

	/// <summary>
	/// Returns the first model whose CarDriver type matches, or null when none does.
	/// </summary>
	GameObject getCharacter(eDriver pType)
	{
		GameObject _character = null;
		foreach(var character in _characterList)
		{
			if(character.GetComponent<CarDriver>().DriverType == pType)
			{
				_character = character;
				return _character;
			}
		}
		return _character;
	}

	private void fillScroll()
	{

        // Declared outside the loop: a driver with no entry in _listImage gets the previous
        // driver's sprite, or null if it is the first.
        Sprite _spriteImage = null;

		for(int i = 0; i < drivers.Length ; i++)
		{
			//Instantiate the button and set it as child of the scroll snap object

			GameObject _button = Instantiate(_btnPrefab);

            eDriver _thisCharacter = drivers[i];

            if(_thisCharacter == _selectedCharacterType)
            {
                startIndex = i;
            }

            // When several entries share a driver, the last one wins.
            foreach(var auxCharacter in _listImage)
            {
                if(auxCharacter.type == _thisCharacter)
                    _spriteImage = auxCharacter.image;
            }

			// The button receives this screen and its index, so pressing it can reach this screen.
			_button.GetComponent<ButtonCharacter>().createButton(_thisCharacter,this,i,_spriteImage);

			Hsp.AddChild(_button);

		}        
	}

	void centerPage()
	{
		_hsp.centerPage (startIndex);
	}
	
	/// <summary>
	/// Makes pChar the selection, remembers it as the last viewed driver and focuses its model. It
	/// then reads the store product to set the buttons and the price.
	/// </summary>
	public void instantiateCharacter(eDriver pChar)
	{
		_selectedCharacterType = pChar;
		_selectedCharacter = getCharacter(pChar);
		Configuration.Instance.LastDriverViewed = _selectedCharacterType;
		_selectedCharacter.GetComponent<CarDriver>().setMenuFocus();

		ProductDriver _driverTicket 		= MyStore.Instance.FindDriver(_selectedCharacterType);
		if(_driverTicket == null){Debug.Log("driverTicket Null");}
		// A stock above zero counts as owned.
		bool _signedUp 		= _driverTicket.stock > 0.0f;

        RefreshButtons(_signedUp);

        _textPrice.text = _driverTicket.Price.Quantity.ToString();
	}

    /// <summary>
    /// The models are spawned without a parent, so they are not removed with this screen and must
    /// be destroyed here.
    /// </summary>
    void OnDestroy()
	{
		for (int i = 0; i < _characterList.Count; i++) 
		{
			Destroy(_characterList[i]);
		}
    }

	void Update () 
	{
        if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject) && !_inTutorial)
		{
			goBack();
		}
	}

	#region Buttons

    /// <summary>
    /// Also set by setInTutorialDelay; it chooses between the coin animation and the tutorial
    /// popups after a purchase.
    /// </summary>
    private bool _inTutorial;

	/// <summary>
	/// Popup callback that ignores its argument. After a successful Facebook login it sets the
	/// Facebook challenge race mode, grants the login reward once and opens UiChallenge. If the
	/// login fails, nothing else happens.
	/// </summary>
	void goLoginFacebook(bool pValue)
	{
        FacebookManagerRTTM.Instance.Login(result =>
        {
            if (FacebookManagerRTTM.Instance.isPlayerLogged)
            {
                Configuration.Instance.setGameMode(eGameMode.Race);
                Configuration.Instance.setRaceMode(eRaceMode.RaceFBChallenge);

                Configuration.Instance.setLoginRewardShowed();
                MyStore.Instance.GiveCoins(ScoresManager.Instance.GetLoginReward(), eCurrency.coin1);

				StartCoroutine(animAndChangeGui("UiChallenge"));
            }
        });
	}

    /// <summary>
    /// Popup callback for the tutorial purchase. The screen it opens depends on whether challenge
    /// mode is active.
    /// </summary>
    void goModeSelection(bool pValue)
    {
		Adunion4Unity.Instance.logInformation("### button-uicharater-bikeselect");
		
        PlayerPrefs.SetInt("CharacterSelected",1);
		if(!Main.Instance.GhostBikeManager.GetChallengeModeActive())
		{
        	StartCoroutine(animAndChangeGui("UiModeSelection"));
		}
		else
		{
			StartCoroutine(animAndChangeGui("UiModeSelectionV2"));
		}
    }

    private Animator _animator;

    /// <summary>
    /// Plays the exit animation and switches gui after half of its length; a 1 second clip waits
    /// about 0.5 seconds of scaled time.
    /// </summary>
    IEnumerator animAndChangeGui(string _targetGui)
    {
        _animator.Play("exit");
        // The state changes on the animator's next update, so its length is read a frame later.
        yield return null;
        float _time = _animator.GetCurrentAnimatorStateInfo(0).length/2.0f;//seconds
        while(_time>0)
        {
            _time -= Time.deltaTime;
            yield return null;
        }
        GuiManager.Instance.ChangeGui(_targetGui);
    }

	/// <summary>
	/// Moves the garage background left twice, slides all models away and returns to UiPlay.
	/// </summary>
	public void goBack()
	{
		Adunion4Unity.Instance.ShowFullScreenAd("16");
		Adunion4Unity.Instance.logInformation("### button-uimoto-back");
		SoundControllerUI.Instance.playButtonSound();

		GarageBackground _garageBG = FindObjectOfType<GarageBackground>();
		if(_garageBG){
			_garageBG.moveLeft();
			_garageBG.moveLeft();
		}

		// Started by name; it stops iMoveCharacter so the two coroutines do not both move the
		// models.
		StartCoroutine("iMoveCharacterBack");

        StartCoroutine(animAndChangeGui("UiPlay"));
        NortaVoController.Instance.ButtonPress("goBack");
	}

	/// <summary>
	/// Same as goBack, but the background moves left only once and the bike selection screen opens.
	/// </summary>
	public void goMoto()
	{
		Adunion4Unity.Instance.ShowFullScreenAd("18");
		Adunion4Unity.Instance.logInformation("### button-uicharater-bike");
		SoundControllerUI.Instance.playButtonSound();

		GarageBackground _garageBG = FindObjectOfType<GarageBackground>();
		if(_garageBG){
			_garageBG.moveLeft();
		}

		StartCoroutine("iMoveCharacterBack");

        StartCoroutine(animAndChangeGui("UiMotoSelection"));
        NortaVoController.Instance.ButtonPress("goMoto");
	}
	
	public void goNext()
	{
		Adunion4Unity.Instance.ShowFullScreenAd("17");
		Adunion4Unity.Instance.logInformation("### button-uicharater-next");
		SoundControllerUI.Instance.playButtonSound();

		GarageBackground _garageBG = FindObjectOfType<GarageBackground>();
		if(_garageBG){
			_garageBG.moveRight();
		}

        PlayerPrefs.SetInt("CharacterSelected", 1);

        // The selected driver is committed to the configuration only here or on a successful
        // purchase; merely viewing a driver does not commit it.
        Configuration.Instance.setDriverType(_selectedCharacterType);

        StartCoroutine("iMoveCharacterBack");

		if(!Main.Instance.GhostBikeManager.GetChallengeModeActive())
		{
        	StartCoroutine(animAndChangeGui("UiModeSelection"));
        }
		else
		{
			StartCoroutine(animAndChangeGui("UiModeSelectionV2"));
		}

        NortaVoController.Instance.ButtonPress("goNext");
	}

    /// <summary>
    /// Asks for confirmation before spending one of the free driver unlocks on the selected driver.
    /// </summary>
    public void goGetFreeDriver()
    {
        SoundControllerUI.Instance.playButtonSound();
        GuiManager.Instance.AddGui("UiGenericPopUp").
        GetComponent<UIGenericPopUp>().
        SetProperties(ePopUpType.Desition,
                          Language.LanguageSettings.GetString("txtUnlock"),        // title
                          Language.LanguageSettings.GetString("txtAreYouSure"),       // text
                       GetDriverConfirm);
        NortaVoController.Instance.ButtonPress("GetFreeDriver" + _selectedCharacterType.ToString());
    }

    private void GetDriverConfirm(bool confirm)
    {
        if (confirm)
        {
            //Get The driver :)
            MyStore.Instance.GiveDriver(_selectedCharacterType);
            // Lowers the free driver count by one after granting the driver.
            int _d = Configuration.Instance.Bike.GetFreeDrivers()-1;
            Configuration.Instance.Bike.SetFreeDrivers(_d);
            RefreshButtons(confirm);
        }
    }

	/// <summary>
	/// The purchase popup appears only when the driver is not owned, but the button press is
	/// reported either way.
	/// </summary>
	public void goBuyDriver()
	{
		SoundControllerUI.Instance.playButtonSound();

        ProductDriver _driver = MyStore.Instance.FindDriver(_selectedCharacterType);

        // The price uses the n0 format with group separators and no decimals, for example 1500 as
        // 1,500 in English cultures.
        if (_driver.stock == 0)
        {
            GuiManager.Instance.AddGui("UiGenericPopUp").
            GetComponent<UIGenericPopUp>().
            SetProperties(ePopUpType.Desition,
            			  Language.LanguageSettings.GetString("txtUnlock")+ " " + _driver.description,        // title
            			  Language.LanguageSettings.GetString("txtPrice") + " " + _driver.Price.Quantity.ToString("n0") + "\n" + Language.LanguageSettings.GetString("txtAreYouSure"),       // text
                          goBuyDriverConfirm);                                   // delegate
        }

        NortaVoController.Instance.ButtonPress("BuyDriver"+_selectedCharacterType.ToString());
	}
    private void goBuyDriverConfirm(bool _confirm)
    {
        if (_confirm)
        {
            ProductDriver _driver = MyStore.Instance.FindDriver(_selectedCharacterType);

            //Buy driver!
            MyStore.Instance.BuyDriver(_selectedCharacterType,_driver.Price.Quantity,_driver.Price.Currency,goBuyDriverCallback);
        }
    }
    /// <summary>
    /// On success, commits the driver and then either shows coins flying off the buy button for the
    /// negative price or, in the tutorial, shows a popup. That popup leads to mode selection, or to
    /// Facebook login when the app was opened from a dynamic link. On failure, a popup offers the
    /// store.
    /// </summary>
    private void goBuyDriverCallback(TransactionVirtual transaction, bool success)
    {
        if (success)
        {
            ProductDriver _driver = MyStore.Instance.FindDriver(_selectedCharacterType);

            // The purchase is successful
            Configuration.Instance.setDriverType(_selectedCharacterType);

            if (!_inTutorial)
            {
                FindObjectOfType<UiCoinPool>().ShowCoins(-MyStore.Instance.FindDriver(_selectedCharacterType).Price.Quantity, _btnBuy.gameObject.transform.position);
            }
            else
            {
				if(!Configuration.Instance.OpenFromDynamicLink)
				{
            	GuiManager.Instance.AddGui("UiGenericPopUp")
            	          .GetComponent<UIGenericPopUp>()
            	          .SetProperties(ePopUpType.Notification,
            	                         Language.LanguageSettings.GetString("txtTutorialTitle"),       // title
            	                         Language.LanguageSettings.GetString("txtTutorialCanPlay"),       // text
            	                         goModeSelection);    
				}
				else
				{
					GuiManager.Instance.AddGui("UiGenericPopUp")
            	          .GetComponent<UIGenericPopUp>()
            	          .SetProperties(ePopUpType.Notification,
            	                         Language.LanguageSettings.GetString("txtTutorialTitle"),       // title
            	                         Language.LanguageSettings.GetString("txtTutorialCanPlayFacebook"),       // text
            	                         goLoginFacebook);    
				}
            }

            RefreshTextCoins();
            RefreshButtons(success);
        }
        else
        {
            GuiManager.Instance.AddGui("UiGenericPopUp").
            GetComponent<UIGenericPopUp>().
            SetProperties(ePopUpType.Desition,
                          Language.LanguageSettings.GetString("txtError"),        // title
                          Language.LanguageSettings.GetString("txtNotEnought")+"\n" + Language.LanguageSettings.GetString("txtGoStore"),       // text
                          NotEnoughtCallback);                                   // delegate
        }
    }

	/// <summary>
	/// A yes answer to the not-enough-coins popup opens the store.
	/// </summary>
	private void NotEnoughtCallback(bool p)
	{
		if(p)
		{
			goStore();
		}
	}

    /// <summary>
    /// With buyed true, play and bike show. Otherwise Get shows if any free unlocks remain and Buy
    /// shows if none do; for example, an unowned driver with 2 free unlocks shows only Get.
    /// </summary>
    private void RefreshButtons(bool buyed)
    {
		bool driversAvailable = Configuration.Instance.Bike.GetFreeDrivers() > 0;
        _btnPlay.SetActive(buyed);
        _btnMoto.SetActive(buyed);
        _btnBuy.SetActive(!buyed && !driversAvailable);
        _btnGet.SetActive(!buyed && driversAvailable);

        _txtGetDriver.SetAttribute(new object[] { Configuration.Instance.Bike.GetFreeDrivers() });
    }

    public void ShownTutorialCoins()
    {
        RefreshTextCoins();
        RefreshButtons(false);
    }

	public void goDragDriver(bool pValue)
	{
		_canDrag = pValue;
	}

	/// <summary>
	/// Turns the selected model about its Y axis by half a degree per pixel of horizontal drag;
	/// dragging 40 pixels left adds 20 degrees.
	/// </summary>
	public void dragDriver(BaseEventData pValue)
	{
		if(_lastPosition == Vector3.zero)
		{
			PointerEventData _e = (PointerEventData)pValue;
			_lastPosition = _e.pressPosition;
		}
		else
		{
			float _mouseSpeed	= 0.5f;
			PointerEventData _data = (PointerEventData)pValue;
			float _angleY = _selectedCharacter.transform.eulerAngles.y + (_lastPosition.x - _data.position.x) * _mouseSpeed;
			_selectedCharacter.transform.eulerAngles = new Vector3(_selectedCharacter.transform.eulerAngles.x,
			                                               		   _angleY,
			                                               		   _selectedCharacter.transform.eulerAngles.z);
			_lastPosition = _data.position;			
		}

	}

	/// <summary>
	/// Clears the drag marker so the next drag starts afresh; the model keeps its current rotation.
	/// </summary>
	public void resetRotation()
	{
		_lastPosition= Vector3.zero;
	}

	public void goStore()
	{
		Adunion4Unity.Instance.ShowFullScreenAd("19");
		Adunion4Unity.Instance.logInformation("### button-uicharater-store");
		SoundControllerUI.Instance.playButtonSound();


		StartCoroutine("iMoveCharacterBack");
		// Records this screen as LastGui before switching to the store.
		GuiManager.Instance.LastGui = "UiCharacterSelection";
        StartCoroutine(animAndChangeGui("UiStore"));

		GarageBackground _garageBG = FindObjectOfType<GarageBackground>();
		if(_garageBG){
			_garageBG.moveRight();
		}

        NortaVoController.Instance.ButtonPress("goStore");
	}

    public void pressButton(string pString)
    {
        NortaVoController.Instance.ButtonPress(pString);
    }
	#endregion

	public void RefreshTextCoins()
	{
		_textCoins.text = MyStore.Instance.FindCurrency(eCurrency.coin1).stock.ToString("n0");
	}

    public void setInTutorial()
    {
        StartCoroutine(setInTutorialDelay());
    }

    /// <summary>
    /// Waits until Start has set _animator, then forces tutorial mode, hides the bike, back and
    /// store buttons and plays the buy animation.
    /// </summary>
    IEnumerator setInTutorialDelay()
    {
        while(!_animator)
        {
            yield return null;
        }
        _inTutorial = true;
		_btnMoto.SetActive(false);
		_btnBack.SetActive(false);
		_btnStore.SetActive(false);
        RefreshTextCoins();
        _animator.SetTrigger("BuyAnimation");
    }
}
