/*
 * Runs the bike-selection screen. On Start it spawns one scaled, kinematic model for each entry of
 * a fixed bike list. It then builds a matching snap-scroll of buttons, centres the scroll on the
 * last viewed bike and starts a coroutine that eases the models into place. instantiateMoto is the
 * public way to select a bike: it sets _MotoSelected, gives the orbit camera a new target and
 * redraws the stat bars, prices and buttons through iShowBikeInfo. Bike, upgrade and paint
 * purchases go through the store with callbacks that save the result in Configuration and redraw
 * the same panel. Leaving the screen pulls every model away and swaps the GUI halfway through the
 * exit animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.EventSystems;
using Language;
using Language.Components;
using System;

/// <summary>
/// Needs an Animator, with the exit, BuyAnimation and CharacterSelection states or triggers, and a
/// UiMoto_UpgradesCoins on the same GameObject; both are fetched with GetComponent.
/// </summary>
public class UiMotoSelection : MonoBehaviour
{
    [SerializeField]
    HorizontalScrollSnap _hsp;
    [SerializeField]
    GameObject _btnPlay;
    [SerializeField]
    GameObject _btnBack;
    [SerializeField]
    GameObject _btnBuy;
    [SerializeField]
    GameObject _btnStore;
    [SerializeField]
    GameObject _btnCharacter;
    [SerializeField]
    GameObject _btnGet;
    [SerializeField]
    StringLanguageSettings _txtGetBike;
    [SerializeField]
    Text _textCoins;
    [SerializeField]
    GameObject _btnPrefab;
    [SerializeField]
    LevelBar _levelSpeed;
    [SerializeField]
    LevelBar _levelHandling;
    [SerializeField]
    LevelBar _levelBrake;
    [SerializeField]
    LevelBar _levelNitro;
    [SerializeField]
    List<GameObject> _motoList;
    [SerializeField]
    bool _canDrag;
    [SerializeField]
    UiMotoColors _uiMotoColors;

    /// <summary>
    /// Index in bikes of the last viewed bike, found by createScroll and handed to the scroll by
    /// centerPage. It stays 0 if that bike is not in the list.
    /// </summary>
    int startIndex;
    /// <summary>
    /// Display order of the bikes. Index i here matches _motoList[i] and the i-th scroll button.
    /// </summary>
    List<eBike> bikes = new List<eBike>();
    /// <summary>
    /// Highest max level of each stat across all models, used as the shared scale of the level
    /// bars. They start at 0, are recomputed on every info refresh and only ever grow.
    /// </summary>
    float _maxEngineLevel;
    float _maxBrakeLevel;
    float _maxNitroLevel;
    float _maxHandlingLevel;

    /// <summary>
    /// Describes the one pending store purchase so that buyUpgradeCallback knows what to save. Each
    /// new buy call overwrites it.
    /// </summary>
    eAccesory _BuyedAccesory;
    int _nextBuyedAaccesoryIndex;
    DragMouseOrbit _dragMouseOrbit;
    eBike _selectedCarType;
    GameObject _MotoSelected;
    GameObject _lookAt;
    /// <summary>
    /// Paint colour picked with goBuyPaintButtons. It is written to the bike config only after the
    /// paint purchase succeeds.
    /// </summary>
    Color _color = Color.black;
    /// <summary>
    /// Unselected bikes ease toward the off-screen point and the selected one toward the on-screen
    /// point, 6.5 units to its right on x.
    /// </summary>
    Vector3 _offScreenPosition = new Vector3(-7, 0, -2.5f);
    Vector3 _onScreenPosition = new Vector3(-.5f, 0, -2.5f);
    Vector3 _onScreenRotation = new Vector3(0, 100, 0);
    Camera cam;
    Animator _animator;
    /// <summary>
    /// Last pointer position of a drag. Vector3.zero means no drag is under way, and resetRotation
    /// sets it back to that.
    /// </summary>
    Vector3 _lastPosition = Vector3.zero;
    float _aspect;
    bool _inTutorial;

    public HorizontalScrollSnap Hsp
    {
        get { return _hsp; }
    }

    void Start()
    {          
        // Any tutorial state other than finished counts as in tutorial, which hides Back and
        // blocks Escape.
        _inTutorial = !(Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.finished);
        _btnBack.SetActive(!_inTutorial);
        // The models must exist before any selection, because getMoto searches _motoList.
        instantiateMotoList();
        RefreshTextCoins();

        // The Character button shows only if a non-zero character has been stored.
        _btnCharacter.SetActive((PlayerPrefs.GetInt("CharacterSelected", 0) != 0) ? true : false);

        // Read before createScroll so that it can find startIndex.
        _selectedCarType = Configuration.Instance.Bike.LastViewedBike;
        _dragMouseOrbit = FindObjectOfType(typeof(DragMouseOrbit)) as DragMouseOrbit;
        createScroll();

        Invoke("centerPage", .01f);
        // _btnPrefab is the template that createScroll clones. It is hidden only after the clones
        // are made, so they stay active.
        _btnPrefab.SetActive(false);
        _moveBikes = StartCoroutine(iMoveBikes());

        cam = FindObjectOfType(typeof(Camera)) as Camera;
        _aspect = cam.aspect;
        // Camera height grows with the distance of the aspect from 1.77 (16:9). For aspect 1.33,
        // objY is 0.22 and y becomes 1.52; at 1.77, y stays 1.3.
        float objY = Mathf.Abs(_aspect - 1.77f) / 2f;
        cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 1.3f + objY, cam.transform.localPosition.z);
        _animator = GetComponent<Animator>();

        ShowDailyGift();
    }

    void Update()
    {
        // Escape works as Back only while this screen is the front GUI and no tutorial is running.
        if (Input.GetKeyDown(KeyCode.Escape)
            && GuiManager.Instance.getIsFrontGui(gameObject)
            && !_inTutorial)
        {
            goBack();
        }
    }

    Coroutine _moveBikes;
    IEnumerator iMoveBikes() {
        // This runs until iMoveBikesBack stops it. Each frame the selected bike eases toward
        // the centre and the others ease off screen.
        while(true)
        {
            // Lerp with 4 * deltaTime closes about that fraction of the gap each frame, for
            // example about 6.7% per frame at 60 fps. The result is an ease-out that never fully
            // arrives.
            yield return null;
            for (int i = 0; i < _motoList.Count; i++)
            {
                if (_motoList[i] == _MotoSelected)
                {
                    _motoList[i].transform.position = Vector3.Lerp(_motoList[i].transform.position, _onScreenPosition, 4 * Time.deltaTime);
                }
                else
                {
                    _motoList[i].transform.position = Vector3.Lerp(_motoList[i].transform.position, _offScreenPosition, 4 * Time.deltaTime);
                    // Only the bikes leaving the screen are turned back to _onScreenRotation, so
                    // the selected bike keeps the yaw set by dragMoto.
                    _motoList[i].transform.eulerAngles = Vector3.Lerp(_motoList[i].transform.eulerAngles, _onScreenRotation, 4 * Time.deltaTime);
                }
            }
        }
    }

    IEnumerator iMoveBikesBack()
    {
        // Both write the same transforms, so the selected bike would be held on screen.
        StopCoroutine(_moveBikes);
        while (true)
        {
            yield return null;
            for (int i = 0; i < _motoList.Count; i++)
            {
                // Every bike, the selected one included, drifts toward a point 5 units further
                // left than _offScreenPosition, at half the speed of iMoveBikes. The loop never
                // exits, so it runs until its host stops.
                _motoList[i].transform.position = Vector3.Lerp(_motoList[i].transform.position, _offScreenPosition - new Vector3(5, 0, 0), 2 * Time.deltaTime);
                _motoList[i].transform.eulerAngles = Vector3.Lerp(_motoList[i].transform.eulerAngles, _onScreenRotation, 4 * Time.deltaTime);
            }
        }
    }

    void instantiateMotoList()
    {        
        // The order of these calls sets both the order of the scroll and the indices of _motoList.
        bikes.Add(eBike.Vespa);
        bikes.Add(eBike.YamahaXmax);
        bikes.Add(eBike.HusqvarnaNuda);
        bikes.Add(eBike.KawasakiVn900);
        bikes.Add(eBike.HondaXR650L);
        bikes.Add(eBike.HarleyChopper);        
        bikes.Add(eBike.YamahaXv750);
        bikes.Add(eBike.DucatiM1200);
        bikes.Add(eBike.HondaVt750);
        bikes.Add(eBike.BmwR1200);
        bikes.Add(eBike.KTMDakar);        
        bikes.Add(eBike.YamahaR1);
        bikes.Add(eBike.YamahaYZR);
        bikes.Add(eBike.DucatiPanigale1199);        
        bikes.Add(eBike.LotusC01);        

        _motoList = new List<GameObject>();
        cam = FindObjectOfType(typeof(Camera)) as Camera;
        _aspect = cam.aspect;
        // Scale grows with the aspect: 1.0 at a square screen and (1.77 - 1) / 5 + 1 ≈ 1.154 at
        // 16:9.
        float objScale = ((_aspect - 1f) / 5f) + 1f;

        for (int i = 0; i < bikes.Count; i++)
        {            
            // Each model starts at the off-screen point, already turned to _onScreenRotation, so
            // iMoveBikes can ease it in.
            GameObject moto = Instantiate( PrefabsList.Instance.getBike(bikes[i]), _offScreenPosition, Quaternion.Euler(_onScreenRotation));
            
            // When the bike's paint item has not been bought, the stored colour is reset to the
            // prefab default on every visit to this screen.
            if (!MyStore.Instance.FindAccesory(bikes[i], eAccesory.Paint, 0).IsBought())
			{
                Configuration.Instance.Bike.SetCarColorRGB(bikes[i], moto.GetComponent<CarAccesories>().DefaultColor);
            }
			// Removed so that each spawned model does not add another AudioListener to the scene.
			Destroy (moto.GetComponent<AudioListener>());
            moto.transform.localScale = Vector3.one * objScale;
            _motoList.Add(moto);
            // Kinematic so that physics does not fight the coroutines, which set the positions
            // directly.
            Rigidbody rb = moto.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.isKinematic = true;
            }
        }
    }

    /// <summary>
    /// Linear search by CarController type. The first match wins, and the method returns null when
    /// no model matches.
    /// </summary>
    GameObject getMoto(eBike pType)
    {
        GameObject moto = null;
        foreach (GameObject go in _motoList)
        {
            if (go.GetComponent<CarController>().getCarType() == pType)
            {
                moto = go;
                return moto;
            }
        }
        return moto;
    }

    public void instantiateMoto(eBike pMoto)
    {
        // Saved as LastViewedBike as well, so the next Start centres the scroll on this bike.
        _selectedCarType = pMoto;
        _MotoSelected = getMoto(pMoto);
        Configuration.Instance.Bike.LastViewedBike = _selectedCarType;
        // This empty object becomes a child of the bike and sits at its origin, giving the orbit
        // camera a target that moves with the bike. A new one is made on every selection, and the
        // previous one destroyed.
        if (_lookAt != null)
        {
            Destroy(_lookAt);
        }
        _lookAt = new GameObject();
        _lookAt.transform.parent = _MotoSelected.transform;
        _dragMouseOrbit.setTarget(_lookAt.transform);
        ShowBikeInfo();
    }

    void RefreshTextCoins() 
    {
        // "n0" gives group separators and no decimals, for example 12500 becomes 12,500 under an
        // English culture.
        _textCoins.text = MyStore.Instance.FindCurrency(eCurrency.coin1).stock.ToString("n0");
    }

    /// <summary>
    /// Public hook that only redraws the panel and the coin total.
    /// </summary>
    public void ShownTutorialCoins()
    {
        ShowBikeInfo();
    }

    void ShowBikeInfo()
    {
        RefreshTextCoins();
        StartCoroutine(iShowBikeInfo());
    }

    IEnumerator iShowBikeInfo()
    {
        yield return null;

        // The scale of the bars comes from every model, not just the selected one, so the last
        // argument of each setLevel is that stat's highest max level among all bikes.
        foreach (GameObject go in _motoList)
        {
            CarController moto = go.GetComponent<CarController>();
            if (moto.getMaxSpeedLevel() > _maxEngineLevel)
            {
                _maxEngineLevel = moto.getMaxSpeedLevel();
            }
            if (moto.Handling.getMaxLevel() > _maxHandlingLevel)
            {
                _maxHandlingLevel = moto.Handling.getMaxLevel();
            }
            if (moto.BreakSystem.getMaxLevel() > _maxBrakeLevel)
            {
                _maxBrakeLevel = moto.BreakSystem.getMaxLevel();
            }
            if (moto.getNitro().getMaxLevel() > _maxNitroLevel)
            {
                _maxNitroLevel = moto.getNitro().getMaxLevel();
            }
        }

        CarController selectedMoto = _MotoSelected.GetComponent<CarController>();
        _levelSpeed.setLevel(selectedMoto.getSpeedLevel(), selectedMoto.getMaxSpeedLevel(), selectedMoto.getNextSpeedLevel(), _maxEngineLevel);
        _levelHandling.setLevel(selectedMoto.Handling.getLevel(), selectedMoto.Handling.getMaxLevel(), selectedMoto.Handling.getNextLevel(), _maxHandlingLevel);
        _levelBrake.setLevel(selectedMoto.BreakSystem.getLevel(), selectedMoto.BreakSystem.getMaxLevel(), selectedMoto.BreakSystem.getNextLevel(), _maxBrakeLevel);
        _levelNitro.setLevel(selectedMoto.getNitro().getLevel(), selectedMoto.getNitro().getMaxLevel(), selectedMoto.getNitro().getNextLevel(), _maxNitroLevel);
        
        ProductCar carTicket = MyStore.Instance.FindCar(_selectedCarType);
        // A bike counts as owned when its store stock is positive.
        bool buyed = carTicket.stock > 0;
        // Play shows only for an owned bike, and only once the tutorial is finished.
        _btnPlay.SetActive(buyed && Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.finished );
        _btnCharacter.SetActive(buyed );

        CarAccesories carAcc = _MotoSelected.GetComponent<CarAccesories>();
        // An owned bike shows its saved colour as the selected swatch; a bike that is not owned
        // shows the prefab default.
        if (buyed)
        {
            setButtonsColors(carAcc.PaintsColors ,Configuration.Instance.Bike.GetCarColorRGB(selectedMoto.getCarType()));
        }
        else
        {
            setButtonsColors(carAcc.PaintsColors, carAcc.DefaultColor);
        }

        // Buy and Get never show together. With 1 free-bike credit an unowned bike shows Get, with
        // 0 it shows Buy, and an owned bike shows neither.
        bool freebike = Configuration.Instance.Bike.GetFreeBikes() > 0;
        _btnBuy.SetActive(!buyed && !freebike);
        _btnGet.SetActive(!buyed && freebike);
        _txtGetBike.SetAttribute(Configuration.Instance.Bike.GetFreeBikes());

        setUpgradeCoins(eAccesory.Speed, buyed);
        setUpgradeCoins(eAccesory.Brake, buyed);
        setUpgradeCoins(eAccesory.Handling, buyed);
        setUpgradeCoins(eAccesory.Nitro, buyed);

        UiMoto_UpgradesCoins textcoins = GetComponent<UiMoto_UpgradesCoins>();
        // The paint price stays 0 for a bike that is not owned, and 0 hides the paint box, because
        // SetCoins needs both buyed and coins > 0.
        int paintcoins = 0;
        if (buyed)
            paintcoins = MyStore.Instance.FindAccesory(_selectedCarType, eAccesory.Paint, 0).Price.Quantity;
        textcoins.SetCoins(paintcoins, eAccesory.Paint, buyed);
        // The bike-price box is driven only by ownership, so it shows for every bike that is not
        // owned.
        textcoins.SetBikeCoins(carTicket.Price.Quantity, buyed);
    }

    void setUpgradeCoins(eAccesory acc, bool buyed)
    {
        // Upgrade levels go up to 3. If the current level is 2, the price of level 3 is shown; if
        // it is 3, nextIndex is 4, the price is 0 and the box is hidden.
        int nextIndex = Configuration.Instance.Bike.GetAccesory(_selectedCarType, acc) + 1;
        int newaccesoryprice = 0;
        if ( nextIndex <= 3)
        {
            newaccesoryprice = MyStore.Instance.FindAccesory(_selectedCarType, acc, nextIndex).Price.Quantity;
        }
        else
        {
            newaccesoryprice = 0;
        }
        UiMoto_UpgradesCoins textcoins = GetComponent<UiMoto_UpgradesCoins>();
        textcoins.SetCoins(newaccesoryprice, acc, buyed);
    }

	void OnDestroy()
	{
		// The models were instantiated at the scene root, not under this screen, so they have to
		// be destroyed here along with it.
		for (int i = 0; i < _motoList.Count; i++)
		{
			Destroy(_motoList[i]);
		}
	}

    void createScroll()
    {
        Sprite icon = null;
        for (int i = 0; i < bikes.Count; i++)
        {
            GameObject button = Instantiate(_btnPrefab);
            eBike bikeType = bikes[i];

            // Marks the position of the last viewed bike for centerPage.
            if (bikeType == _selectedCarType)
            {
                startIndex = i;
            }
            
            // Scans every icon entry and uses the last one whose type matches.
            foreach (sMotoImage item in PrefabsList.Instance.GetBikeIcons())
            {
                if (item.type == bikeType)
                {
                    icon = item.image;
                }
            }

            // The index i passed here ties the button to bikes[i] and _motoList[i].
            button.GetComponent<ButtonMoto>().createButton(bikeType.ToString(), bikeType, this, i, icon);
            Hsp.AddChild(button);
        }
    }

    void centerPage()
    {
        _hsp.centerPage(startIndex);
    }

    void buyPaint()
    {
        // Paint is always item index 0. The callback recognises a paint purchase from
        // _BuyedAccesory.
        _BuyedAccesory = eAccesory.Paint;
        MyStore.Instance.BuyAccesory(_selectedCarType, _BuyedAccesory, 0, buyUpgradeCallback);
    }

    void buyUpgrade(eAccesory pType)
    {
        // Kept in a field because buyUpgradeCallback saves this level on success. Above level 3 no
        // purchase starts and no message shows.
        _nextBuyedAaccesoryIndex = Configuration.Instance.Bike.GetAccesory(_selectedCarType, pType) + 1;
        Debug.Log("_selectedCarType " + _selectedCarType + "pType" + pType+ " " + _nextBuyedAaccesoryIndex);
        if (_nextBuyedAaccesoryIndex <= 3)
        {                     
            _BuyedAccesory = pType;
            MyStore.Instance.BuyAccesory(_selectedCarType, pType, _nextBuyedAaccesoryIndex, buyUpgradeCallback);
        }
    }

    /// <summary>
    /// Shared result handler for paint and upgrades. It tells them apart through _BuyedAccesory,
    /// which the latest buy call set.
    /// </summary>
    void buyUpgradeCallback(bool p)
    {
        if (p)
        {            
            SoundControllerUI.Instance.playBuySound();
            if (_BuyedAccesory == eAccesory.Paint)
            {
                // Only r, g and b are copied, so the saved colour always has alpha 1.
                Configuration.Instance.Bike.SetCarColorRGB(_selectedCarType, new Color(_color.r, _color.g, _color.b));
                _uiMotoColors.buyPaintAttend();
            }
            else
            {
                Configuration.Instance.Bike.SetAccesory(_selectedCarType, _BuyedAccesory, _nextBuyedAaccesoryIndex);
            }

            // The model reloads its upgrades before the panel reads its levels again.
            _MotoSelected.GetComponent<CarAccesories>().loadUpgrades();
            ShowBikeInfo();

        }
        else
        {
            // On failure the player is offered the store; a yes goes through NotEnoughtCallback to
            // goStore.
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
                ePopUpType.Desition,
                LanguageSettings.GetString("txtError"),
                LanguageSettings.GetString("txtNotEnought") + "\n" +
                LanguageSettings.GetString("txtGoStore"),
                NotEnoughtCallback);
        }
    }

    /// <summary>
    /// Only asks for confirmation; GetMotoConfirm grants the bike.
    /// </summary>
    public void goGetFreeBike()
    {
        SoundControllerUI.Instance.playButtonSound();
        GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
            ePopUpType.Desition, 
            LanguageSettings.GetString("txtUnlock"), 
            LanguageSettings.GetString("txtAreYouSure"), 
            GetMotoConfirm);
        NortaVoController.Instance.ButtonPress("goGetFreeBike" + _selectedCarType.ToString());
    }

    void GetMotoConfirm(bool confirm)
    {
        if (confirm)
        {
            // Grants the bike and uses one free-bike credit, so 2 credits become 1. The redraw
            // then hides Get for this now-owned bike.
            MyStore.Instance.GiveCar(_selectedCarType);
            Configuration.Instance.Bike.SetFreeBikes(Configuration.Instance.Bike.GetFreeBikes() - 1);
            ShowBikeInfo();
        }
    }

    public void goBuyMoto()
    {
        ProductCar car = MyStore.Instance.FindCar(_selectedCarType);
        // Affordability is checked against the stock of the currency named in the price before any
        // dialog opens. If the player cannot afford it, the code goes straight to the failure
        // branch of BuyMotoCallback with a null transaction.
        bool canBuy = car.Price.Quantity <= MyStore.Instance.FindCurrency(car.Price.Currency).stock;
        if (canBuy)
        {
            SoundControllerUI.Instance.playButtonSound();
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
                ePopUpType.Desition,
                LanguageSettings.GetString("txtUnlock") + " " + car.description ,
                LanguageSettings.GetString("txtPrice") + " " + car.Price.Quantity.ToString("n0") + "\n"+ 
                LanguageSettings.GetString("txtAreYouSure"),
                BuyMotoConfirm);
        }
        else
        {
            BuyMotoCallback(null, false);
        }
        NortaVoController.Instance.ButtonPress("goBuyMoto" + _selectedCarType.ToString());
    }

    void BuyMotoConfirm(bool confirm)
    {
        if (confirm)
        {
            ProductCar car = MyStore.Instance.FindCar(_selectedCarType);
            MyStore.Instance.BuyCar(_selectedCarType, car.Price.Quantity, car.Price.Currency, BuyMotoCallback);
        }
    }

    void BuyMotoCallback(AlbeTix.Store.TransactionVirtual transaction, bool success)
    {
        if (success)
        {
			ProductCar car = MyStore.Instance.FindCar(_selectedCarType);
            Configuration.Instance.Bike.SetCar(_selectedCarType);
            if (!_inTutorial)
            {
                // Shows the spent amount as a negative coin number at the Buy button.
                FindObjectOfType<UiCoinPool>().ShowCoins(-MyStore.Instance.FindCar(_selectedCarType).Price.Quantity, _btnBuy.gameObject.transform.position);
                _btnPlay.SetActive(Configuration.Instance.GetTutorialState() == MenuTutorial.eTutorialState.finished);
                _btnCharacter.SetActive((PlayerPrefs.GetInt("CharacterSelected", 0) != 0) ? true : false);
            }
            else
            {
                FindObjectOfType<UiCoinPool>().ShowCoins(-MyStore.Instance.FindCar(_selectedCarType).Price.Quantity, _btnBuy.gameObject.transform.position);
                // In the tutorial, buying a bike leads straight to the character-selection prompt,
                // not to Play.
                showGoCharacterSelection(true);
            }
            _btnBuy.SetActive(false);
            ShowBikeInfo();
        }
        else
        {
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
                ePopUpType.Desition,
                LanguageSettings.GetString("txtError"),
                LanguageSettings.GetString("txtNotEnought") + "\n" +
                LanguageSettings.GetString("txtGoStore"),
                NotEnoughtCallback);
        }
    }
    /// <summary>
    /// Opens the store only when the player said yes in the failure dialog.
    /// </summary>
    void NotEnoughtCallback(bool p) 
    {
        if (p)
        {
            goStore();
        }
    }
    public void goDragMoto(bool pValue)
    {
        _canDrag = pValue;
    }
    public void dragMoto(BaseEventData pValue)
    {
        // The first event after resetRotation only records where the press began. Later events
        // turn the bike half a degree per pixel, so a 40 px drag to the left adds 20° of yaw.
        if (_lastPosition == Vector3.zero)
        {
            PointerEventData pe = (PointerEventData)pValue;
            _lastPosition = pe.pressPosition;
        }
        else
        {
            PointerEventData pe = (PointerEventData)pValue;
            float lefty = _MotoSelected.transform.eulerAngles.y + ((_lastPosition.x - pe.position.x) * .5f);
            _MotoSelected.transform.eulerAngles = new Vector3(_MotoSelected.transform.eulerAngles.x, lefty, _MotoSelected.transform.eulerAngles.z);
            _lastPosition = pe.position;
        }
    }

    public void goStore()
    {
        Adunion4Unity.Instance.ShowFullScreenAd(Adunion4Unity.KeySpot[3]);
        Adunion4Unity.Instance.logInformation("### button-uimoto-store");
        SoundControllerUI.Instance.playButtonSound();
        // Also stops iMoveBikes, because iMoveBikesBack stops it on its first run.
        StartCoroutine(iMoveBikesBack());
        GuiManager.Instance.LastGui = "UiMotoSelection";
        GarageBackground _gb = FindObjectOfType<GarageBackground>();
        if (_gb)
        {
            _gb.moveLeft();
        }
        StartCoroutine(animAndChangeGui("UiStore"));
        NortaVoController.Instance.ButtonPress("goStore");
    }

    /// <summary>
    /// The next dragMoto call then starts a new drag from the press position.
    /// </summary>
    public void resetRotation()
    {
        _lastPosition = Vector3.zero;
    }

    public void changeColor(float pValue) {}

    /// <summary>
    /// Previews the colour on the selected model only. Nothing is saved unless paint is bought.
    /// </summary>
    public void changeColor(Color  pColor)
    {
        CarAccesories carAccesories = _MotoSelected.GetComponent<CarAccesories>();
        carAccesories.SetCarColor(pColor);
    }

    public void setButtonsColors(List<Color> pColors, Color pColorSelected)
    {
        _uiMotoColors.setColorButtons(pColors);
        _uiMotoColors.selectButton(pColorSelected);
    }

    IEnumerator animAndChangeGui(string _targetGui) {
        _animator.Play("exit");
        // The GUI switches halfway through the exit clip, not at its end. The length is read a
        // frame after Play, once the animator has changed state.
        yield return null;
        float _time = _animator.GetCurrentAnimatorStateInfo(0).length/2;
        // For example, with a 1 s exit clip the GUI changes after about 0.5 s of frame time.
        while (_time > 0)
        {
            _time -= Time.deltaTime;
            yield return null;
        }
        GuiManager.Instance.ChangeGui(_targetGui);
    }

    public void goBack()
    {
        Adunion4Unity.Instance.ShowFullScreenAd(Adunion4Unity.KeySpot[1]);
        Adunion4Unity.Instance.logInformation("### button-uimoto-goback");
        SoundControllerUI.Instance.playButtonSound();
        GarageBackground _gb = FindObjectOfType<GarageBackground>();
        if (_gb)
        {
            _gb.moveLeft();
        }
        StartCoroutine(iMoveBikesBack());
        StartCoroutine(animAndChangeGui("UiPlay"));		
        NortaVoController.Instance.ButtonPress("goBack");
    }

    public void goNext()
    {
        Adunion4Unity.Instance.ShowFullScreenAd(Adunion4Unity.KeySpot[2]);
        Adunion4Unity.Instance.logInformation("### button-uimoto-next");
        // While the tutorial runs, Next leads to character selection; after it, to mode selection.
        if(Configuration.Instance.GetTutorialState() != MenuTutorial.eTutorialState.finished)
        {
            goCharacter();
        }
        else
        {
            goPlay();
        }
    }

    public void goCharacter()
    {
        Adunion4Unity.Instance.ShowFullScreenAd(Adunion4Unity.KeySpot[4]);
        Adunion4Unity.Instance.logInformation("### button-uimoto-character");
        SoundControllerUI.Instance.playButtonSound();
        GarageBackground _gb = FindObjectOfType<GarageBackground>();
        if (_gb)
        {
            _gb.moveRight();
        }
		// Stores the chosen bike before leaving, as goPlay also does.
		Configuration.Instance.Bike.SetCar(_selectedCarType);        
        StartCoroutine(iMoveBikesBack());
        StartCoroutine(animAndChangeGui("UiCharacterSelection"));
        NortaVoController.Instance.ButtonPress("goNext");
    }

    public void goPlay()
    {
        SoundControllerUI.Instance.playButtonSound();
        GarageBackground _gb = FindObjectOfType<GarageBackground>();
        if (_gb)
        {
            // Moves the background right twice, where goCharacter moves it once.
            _gb.moveRight();
            _gb.moveRight();
        }
        StartCoroutine(iMoveBikesBack());
        Configuration.Instance.Bike.SetCar(_selectedCarType);
        // Challenge mode picks the second mode-selection screen.
        if( !Main.Instance.GhostBikeManager.GetChallengeModeActive() )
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
    /// Each upgrade button goes through buyUpgrade, which ignores requests above level 3.
    /// </summary>
    public void goBuyUpgradeSpeed()
    {
        buyUpgrade(eAccesory.Speed);
        NortaVoController.Instance.ButtonPress("goBuyUpgradeSpeed");
    }
    public void goBuyUpgradeHandling()
    {
        buyUpgrade(eAccesory.Handling);
        NortaVoController.Instance.ButtonPress("goBuyUpgradeHandling");
    }
    public void goBuyUpgradeBrake()
    {
        buyUpgrade(eAccesory.Brake);
        NortaVoController.Instance.ButtonPress("goBuyUpgradeBrake");
    }
    public void goBuyUpgradeNitro()
    {
        buyUpgrade(eAccesory.Nitro);
        NortaVoController.Instance.ButtonPress("goBuyUpgradeNitro");
    }
    public void goBuyPaintButtons(Color pColor)
    {
        _color = pColor;
        buyPaint();
        NortaVoController.Instance.ButtonPress("goBuyPaintButtons");
    }
    /// <summary>
    /// pString is not used; a fixed name is logged.
    /// </summary>
    public void PressButton(string pString)
    {
        NortaVoController.Instance.ButtonPress("PressButton");
    }

    public void setInTutorial()
    {
        // Deferred so that it can be called before Start has set _animator; the coroutine waits
        // frame by frame until the animator exists.
        StartCoroutine(setInTutorialDelay());
    }

    IEnumerator setInTutorialDelay()
    {
        while (!_animator)
        {
            yield return null;
        }
        _animator.SetTrigger("BuyAnimation");
        _inTutorial = true;
        _btnPlay.SetActive(false);
        _btnBack.SetActive(false);
        _btnStore.SetActive(false);
        _animator.enabled = true;
        _btnCharacter.SetActive(false);
    }

    /// <summary>
    /// Leaves Character as the only way forward. Play and Back are hidden now and again when the
    /// popup is accepted.
    /// </summary>
    void showGoCharacterSelection(bool pValue)
    {
        _animator.SetTrigger("CharacterSelection");
        GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
            ePopUpType.Notification,
            LanguageSettings.GetString("txtTutorialTitle"),
            LanguageSettings.GetString("txtTutorialBuyCharacter"),
            acceptBuyCharacter);
        _btnCharacter.SetActive(true);
        _btnPlay.SetActive(false);
        _btnBack.SetActive(false);
    }

    void acceptBuyCharacter(bool pValue)
    {
        _btnCharacter.SetActive(true);
        _btnPlay.SetActive(false);
        _btnBack.SetActive(false);
    }

    void ShowDailyGift()
    {
        bool active = false;
        // DateTime.MinValue means no gift time is stored, and then the gift shows only after at
        // least one game this session. Otherwise it shows once that time has passed, or when the
        // app was opened from the daily-gift notification.
        DateTime time = DailyGiftManager.Instance.GetTime();
        if (time == DateTime.MinValue)
        {
            if (Configuration.Instance.GamesPlayedSession > 0)
            {
                active = true;
            }
        }
        else
        {
            if (time < DateTime.Now)
            {
                active = true;
            }
            // The notification is checked only while the flag is false, and the first check sets
            // it.
            if (!Configuration.Instance.OpenFromNotificationShowed)
            {
                Configuration.Instance.OpenFromNotificationShowed = true;
                string notification = NotificationsAdapter.GetInstance().GameOpenedFromNotification();
                if (notification == "NotificationDailyGift")
                {
                    active = true;
                }
            }
        }
        if (active)
        {
            GuiManager.Instance.AddGui("UiDailyGift");
        }
    }
}
