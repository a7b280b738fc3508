/*
 * Runs the game mode selection screen. The player picks one way, two way, race against the AI,
 * race against a local ghost or a challenge, plus day or night, and Play routes to the next screen
 * or scene. The choice lives in _gameMode, _raceMode and _nightMode: read from Configuration in
 * Start, changed by the go* handlers through SetButtons or setChallenge, and written back in
 * goPlay. When challenge mode is active, Start also picks between the login reward and challenge
 * buttons and may open a login or invite popup. Screen changes play the animator's exit state
 * first, and network paths check the connection and reset _active on failure so Play works again.
 */
using VELMENIX.ChallangeMatchmaking.Model;
using Facebook.Unity;
using Language.Components;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using VELMENIX.Social.Model;

namespace UnityEngine.UI.Extensions
{
    public class UiModeSelection : MonoBehaviour
    {
        /// <summary>
        /// Mode buttons; SetButtons and setChallenge highlight the chosen one through selectButton
        /// and clear the rest.
        /// </summary>
        [SerializeField] private ButtonModeSelection _buttonOneOnOne;
        [SerializeField] private ButtonModeSelection _buttonRaceVsGhost;
        [SerializeField] private ButtonModeSelection _buttonOnWay;
        [SerializeField] private ButtonModeSelection _buttonTwoWay;
        [SerializeField] private ButtonModeSelection _buttonChallenge;
        [SerializeField] private ButtonModeSelection _buttonLoginReward;
        [SerializeField] private ButtonModeSelection _buttonDay;
        [SerializeField] private ButtonModeSelection _buttonNight;
        [SerializeField] private GameObject _buttonPlay;
        [SerializeField] private Image _loadingWheel;
        [SerializeField] private GameObject _loadingScreen;

        /// <summary>
        /// Turned on in Start while challenge mode is active and turned off again there once the
        /// requirement test passes.
        /// </summary>
        [SerializeField] private GameObject _blockButtonsImage;
        [SerializeField] private GameObject _weatherBlockImage;

        [SerializeField] private StringLanguageSettings _loginText;

        [SerializeField] private GameObject _challengesCountContainer;
        [SerializeField] private GameObject _challengesMask;
        [SerializeField] private Text _challengesCount;


        private Animator _animator;

        /// <summary>
        /// Latch for goPlay: the first press clears it so repeated taps do nothing. Only the
        /// failure paths of goQuickmatch and loadChallengeUI set it back.
        /// </summary>
        private bool _active = true;
        /// <summary>
        /// Working selection; the mode reaches Configuration in goPlay or goWeatherSelection, and
        /// night mode only in goPlay.
        /// </summary>
        private eGameMode _gameMode;
        private bool _nightMode;
        private eRaceMode _raceMode;

        void Start()
        {
            // setDefaultOptions reads _gameMode and _raceMode, which are assigned a few lines
            // below, so by the time it runs 0.1 seconds later they hold the stored values.
            Invoke("setDefaultOptions", 0.1f);
            _loadingScreen.SetActive(false);
            _animator = GetComponent<Animator>();

            _gameMode = Configuration.Instance.getGameMode();
            _raceMode = Configuration.Instance.getRaceMode();
            _nightMode = Configuration.Instance.getNightMode();
            
            // Login, reward and challenge popups are all skipped unless challenge mode is active.
            if (Main.Instance.GhostBikeManager.GetChallengeModeActive())
            {

                    if (_blockButtonsImage)
                    {
                        //activates the block image
                        _blockButtonsImage.SetActive(true);


                        // Same three-part test as goChallenge and loginAndReward: any one of the
                        // three being true unlocks the challenge.
                        if (Configuration.Instance.GetTutorialControlsShowed() ||
                              Configuration.Instance.OpenFromDynamicLink ||
                              !Configuration.Instance.ChallengeRequirements())
                        {//if the requirements are complete, disable block image
                            _blockButtonsImage.SetActive(false);
                        }
                    }

                    // Login reward and challenge are shown as alternatives; exactly one of the two
                    // buttons ends up active.
                    if (Configuration.Instance.getLoginRewardShowed() || FacebookManagerRTTM.Instance.isPlayerLogged)
                    {//if login done then the login reward button can not be showned
                        _buttonLoginReward.gameObject.SetActive(false);
                        _buttonChallenge.gameObject.SetActive(true);
                    }
                    else
                    {//if login pending the login reward button must be activated and challenge button hidden
                        _buttonLoginReward.gameObject.SetActive(true);
                        _buttonChallenge.gameObject.SetActive(false);
                    }

                    //Shows a popup to invite facebook login
                    //if Facebook is not logged AND login popup not showed AND enough matches played in this session

                    if (!FacebookManagerRTTM.Instance.isPlayerLogged && !Configuration.Instance.getLoginRewardPopupShowed() &&
                        Configuration.Instance.GamesPlayedSession >= BxWrapper.Instance.GetIntProperty("matches_played_to_show_login_facebook", 3))
                    {
                        // Plain notification popup with no callback.
                        GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification,
                            Language.LanguageSettings.GetString("txtLoginToGetRewardTitle"), Language.LanguageSettings.GetString("txtLoginToGetReward"));
                        Configuration.Instance.setLoginRewardPopupShowed();
                    }

                    //Sets the content of the login reward button
                    if (_buttonLoginReward.gameObject.activeSelf)
                    {
                        //if active we will show to the player the reward he can get when login
                        _loginText.SetAttribute(ScoresManager.Instance.GetLoginReward());
                    }
                    else if (FacebookManagerRTTM.Instance.isPlayerLogged &&
                                Configuration.Instance.getQuickMatchPlayed() >= BxWrapper.Instance.GetIntProperty("quickmatch_plays_to_invite", 3) &&
                                !Configuration.Instance.getShowInvite())
                    {
                        //mark the invite as shown
                        Configuration.Instance.ShowInvite();
                        //if logged and played several matches we must invite player to challenge others
                        GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Desition, Language.LanguageSettings.GetString("txtInviteToChallengeTitle"),
                            Language.LanguageSettings.GetString("txtInviteToChallengeDescription"),
                             InviteToChallengeResult);
                    }
               
                
            }

        }

        void InviteToChallengeResult(bool pResult)
        {
            // Runs only when the player accepts the invite popup. It creates a dynamic link for
            // the player's server id (the one a receiver befriends) with both other arguments empty.
            if (pResult)
            {
                DynamicLinksManager _dynamicLinkManager = FindObjectOfType<DynamicLinksManager>();
                Main.Instance.ChallengesWebService.GetPlayerByFacebookId(FacebookManagerRTTM.Instance.userLocalId, (player) =>
                    _dynamicLinkManager.createLongDynamicLink(player.PlayerId, "", ""));
            }
        }

        void setDefaultOptions()
        {
            // Restores the stored selection. A Race mode whose race mode matches none of the three
            // cases selects no button; an unlisted game mode falls back to one way.
            switch (_gameMode)
            {
                case eGameMode.OneWay:
                    goOneWay();
                    break;

                case eGameMode.Race:

                    switch (_raceMode)
                    {
                        case eRaceMode.RaceIA:
                            goOneOnOne();
                            break;

                        case eRaceMode.RaceGhostLocal:
                            goRaceVsGhost();
                            break;

                        case eRaceMode.RaceFBChallenge:
                            goChallenge();
                            break;
                    }

                    break;

                case eGameMode.TwoWay:
                    goTwoWay();
                    break;

                default:
                    goOneWay();
                    break;
            }
        }

        void Update()
        {
            // Escape acts as the back button only while this screen is the front GUI.
            if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
            {
                goBack();
            }

            if (_loadingScreen.activeSelf)
            {
                // Turns the wheel one degree per frame, so its speed follows the frame rate.
                _loadingWheel.rectTransform.Rotate(0, 0, -1);
            }
        }

        /// <summary>
        /// Runs as a coroutine, so callers return at once and the screen switch follows some frames
        /// later.
        /// </summary>
        IEnumerator animAndChangeGui(string _targetGui)
        {
            _animator.Play("exit");

            // Waits half the length of the exit clip before changing screen, so the switch happens
            // mid-animation. The length is read a frame after Play, once the state has changed.
            yield return null;
            float _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2;

            while (_time > 0)
            {
                _time -= Time.deltaTime;
                yield return null;
            }
            GuiManager.Instance.ChangeGui(_targetGui);
        }

        /// <summary>
        /// Same timing as animAndChangeGui, but at the halfway point it shows the loading screen
        /// instead of changing screen; the caller changes screen later.
        /// </summary>
        IEnumerator animExit()
        {
            _animator.Play("exit");
            yield return null;

            float _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2;

            while (_time > 0)
            {
                _time -= Time.deltaTime;
                yield return null;
            }
            _loadingScreen.SetActive(true);
        }

        IEnumerator animNextGui(string _targetGui)
        {
            // Waits until the current animator state has played through once (normalizedTime
            // reaches 1), letting the exit clip started by animExit finish before the loading
            // screen is hidden and the screen changes.
            while (_animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            {
                yield return null;
            }
            _loadingScreen.SetActive(false);
            GuiManager.Instance.ChangeGui(_targetGui);
        }

        public void goBack()
        {
			Adunion4Unity.Instance.ShowFullScreenAd("24");

            Adunion4Unity.Instance.logInformation("### button-uimode-goback");
            SoundControllerUI.Instance.playButtonSound();

            // When a GarageBackground exists, moveLeft is called on it twice before the screen
            // animates back to UiMotoSelection.
            GarageBackground _garageBackground = FindObjectOfType<GarageBackground>();

            if (_garageBackground)
            {
                _garageBackground.moveLeft();
                _garageBackground.moveLeft();
            }

            StartCoroutine(animAndChangeGui("UiMotoSelection"));
            NortaVoController.Instance.ButtonPress("goBack");
        }

        public void goOneWay()
        {
            Adunion4Unity.Instance.logInformation("### button-uimode-oneway");
            SetButtons(eGameMode.OneWay);
        }
        
        public void goTwoWay()
        {
            Adunion4Unity.Instance.logInformation("### button-uimode-twoway");
            SetButtons(eGameMode.TwoWay);
        }

        public void goOneOnOne()
        {
			Adunion4Unity.Instance.ShowFullScreenAd("27");

            Adunion4Unity.Instance.logInformation("### button-uimode-oneonone");
            SetButtons(eGameMode.Race,eRaceMode.RaceIA);
        }

        public void goRaceVsGhost()
        {
            Adunion4Unity.Instance.logInformation("### button-uimode-racevsghost");
            SetButtons(eGameMode.Race, eRaceMode.RaceGhostLocal);
        }

        /// <summary>
        /// Does nothing unless the requirement test passes. On success it selects the challenge and
        /// hides the weather block image.
        /// </summary>
        public void goChallenge()
        {
            if (Configuration.Instance.GetTutorialControlsShowed() ||
                Configuration.Instance.OpenFromDynamicLink ||
                !Configuration.Instance.ChallengeRequirements()) //if the requirements are complete
            {
                setChallenge();
                if (_weatherBlockImage)
                {
                    _weatherBlockImage.SetActive(false);
                }
            }
        }

        public void goLoginReward()
        {
            Adunion4Unity.Instance.logInformation("### button-uimode-login");
            // The connection check is asynchronous; loginAndReward receives its result.
            Main.Instance.ChallengesWebService.GetInternetConnectionAvailable(loginAndReward);
        }

        public void goDay()
        {
            SoundControllerUI.Instance.playScrollSound();
            _buttonDay.selectButton(true);
            _buttonNight.selectButton(false);
            // Only the local choice changes here; Configuration gets it when goPlay runs.
            _nightMode = false;
            NortaVoController.Instance.ButtonPress("goDay");
        }

        public void goNight()
        {
            SoundControllerUI.Instance.playScrollSound();
            _buttonDay.selectButton(false);
            _buttonNight.selectButton(true);
            _nightMode = true;
            NortaVoController.Instance.ButtonPress("goNight");
        }

        public void goPlay()
        {
			Adunion4Unity.Instance.ShowFullScreenAd("25");

            Adunion4Unity.Instance.logInformation("### button-uimode-play");

            if (_active)
            {
                _active = false;

                //check if _gameMode is not race or (race vs ghost)
                bool notRaceOrVsGhost = !(_gameMode == eGameMode.Race) || (_gameMode == eGameMode.Race && _raceMode == eRaceMode.RaceGhostLocal);

                // All three choices are stored before any route is taken, so the next screen or
                // scene can read them from Configuration.
                Configuration.Instance.setNightMode(_nightMode);
                Configuration.Instance.setGameMode(_gameMode);
                Configuration.Instance.setRaceMode(_raceMode);



                if (notRaceOrVsGhost)
                {
                    // Of these modes only the local ghost race goes through quick match; one way
                    // and two way load the game scene straight away, behind the loading overlay.
                    if (_raceMode == eRaceMode. RaceGhostLocal)
                    {
                        goQuickmatch();
                    }
                    else
                    {
                        GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                        GuiManager.Instance.LoadScene(eScenes.SceneInGame);
                    }
                }
                else
                {
                    // What remains is Race with RaceIA, which picks a difficulty, and any other
                    // race mode, which goes the challenge route.
                    if (_raceMode == eRaceMode.RaceIA)
                    {
                        StartCoroutine(animAndChangeGui("UiDifficultySelection"));
                    }
                    else
                    {
                        {
                            loadChallengeUI();
                        }
                    }
                }

                SoundControllerUI.Instance.playButtonSound();
                NortaVoController.Instance.ButtonPress("goPlay");
            }
        }

        public void goWeatherSelection()
        {
			Adunion4Unity.Instance.ShowFullScreenAd("26");

            Adunion4Unity.Instance.logInformation("### button-uimode-weather");

            //check if the game mode is not race or race is not vs ghost
            bool weatherSelectable = !(_gameMode == eGameMode.Race) || (_gameMode == eGameMode.Race && _raceMode != eRaceMode.RaceGhostLocal);

            if (weatherSelectable)
            {
                Configuration.Instance.setGameMode(_gameMode);
                Configuration.Instance.setRaceMode(_raceMode);
                StartCoroutine(animAndChangeGui("UiWeatherSelection"));
                NortaVoController.Instance.ButtonPress("goWeatherSelection");
            }


        }

        private void SetButtons(eGameMode mode)
        {
            // Non-race modes store RaceIA as the race mode, so one way and two way reach the scene
            // load in goPlay rather than quick match.
            SetButtons(mode,eRaceMode.RaceIA);
        }
        private void SetButtons(eGameMode mode,eRaceMode racemode)
        {
            // Records UiMotoSelection under returnScreen; setChallenge records UiChallenge under
            // the same key.
            PlayerPrefs.SetString("returnScreen", "UiMotoSelection");

            if (_weatherBlockImage)
            {
                _weatherBlockImage.SetActive(false);
            }
            
            // if in a normal mode, one way or race is selected the button for challenge can not be selected
            _buttonOneOnOne.selectButton(mode == eGameMode.Race && racemode == eRaceMode.RaceIA);

            // Optional button: left untouched when it isn't assigned.
            if (_buttonRaceVsGhost)
            {
                _buttonRaceVsGhost.selectButton(mode == eGameMode.Race && racemode == eRaceMode.RaceGhostLocal);
            }
            
            _buttonOnWay.selectButton(mode == eGameMode.OneWay);
            _buttonTwoWay.selectButton(mode == eGameMode.TwoWay);
            if (_buttonChallenge)
            {
                _buttonChallenge.selectButton(false);
            }
            

            _gameMode = mode;
            _raceMode = racemode;

            // Builds the event name from the enum names: Race with RaceGhostLocal gives
            // "goRace_RaceGhostLocal", while OneWay gives "goOneWay" with no suffix.
            String _button = "go";
            _button += mode;
            if (mode == eGameMode.Race)
                _button += "_"+racemode;

            NortaVoController.Instance.ButtonPress(_button);
            SoundControllerUI.Instance.playScrollSound();
        }

        /// <summary>
        /// Counterpart of SetButtons for the challenge: always Race with RaceFBChallenge, only the
        /// challenge button highlighted, and "goRace_RaceFBChallenge" sent as the event name.
        /// </summary>
        private void setChallenge()
        {
            PlayerPrefs.SetString("returnScreen", "UiChallenge");

            _buttonOneOnOne.selectButton(false);
            _buttonRaceVsGhost.selectButton(false);
            _buttonOnWay.selectButton(false);
            _buttonTwoWay.selectButton(false);
            _buttonChallenge.selectButton(true);

            _gameMode = eGameMode.Race;
            _raceMode = eRaceMode.RaceFBChallenge;

            String _button = "go";
            _button += eGameMode.Race;
            _button += "_" + _raceMode;

            NortaVoController.Instance.ButtonPress(_button);
            SoundControllerUI.Instance.playScrollSound();
        }

        private void goQuickmatch()
        {
            Adunion4Unity.Instance.logInformation("### button-uimode-quickmatch");

            // The exit animation runs alongside the setup below, and the loading screen appears
            // halfway through it.
            StartCoroutine(animExit());

            //Disable Challenge mode
            Main.Instance.GhostBikeManager.SetNoChallenge();

            //Get the bike of the user
            eBikeCategory categotyBike = PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory;

            //set the category (by level) for the match
            Configuration.Instance.SetQuickmatchLevel(categotyBike);

            //build the ghostBike with weather and bike category (by level)
            GhostBike gbike = Main.Instance.GhostBikeManager.GetGhostBikeLocal(categotyBike, true);

            //set the weather for the match
            Configuration.Instance.SetWeatherRaceMode(gbike.Weather);
            Configuration.Instance.SetNightRaceMode(gbike.Night);

            //Check if Internet connection is available
            Main.Instance.ChallengesWebService.GetInternetConnectionAvailable((bool connected) =>
           {
               // A connection is required; the match setup above is already stored in
               // Configuration whichever branch runs.
               if (connected)
               { //Internet connection is available
                   
                   // The searching screen gets the ghost bike built above and a callback that
                   // shows the loading overlay and loads the game scene.
                   GuiManager.Instance.ChangeGui("UiSearchingPlayers").GetComponent<UiSearchingPlayers>().
                       SetProperties(5, 8, gbike, () =>
                       {
                           GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                           GuiManager.Instance.LoadScene(eScenes.SceneInGame);
                       });

               }
               else
               { //Internet connection is not runing, show message
                   // Closing the popup hides the loading screen and replays the ui_mode_selection
                   // state, undoing animExit.
                   GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning,
                       Language.LanguageSettings.GetString("txtNoInternetTitle"), Language.LanguageSettings.GetString("txtNoInternetDesc"),
                       (bool b) =>
                       {
                           _loadingScreen.SetActive(false);
                           _animator.Play("ui_mode_selection");
                       });

                   // Re-enables Play, which goPlay had latched off.
                   _active = true;

               }
           });

        }

        /// <summary>
        /// Challenge route from goPlay: it needs a connection and a logged-in player, and logs in
        /// first when needed.
        /// </summary>
        private void loadChallengeUI()
        {
            StartCoroutine(animExit());

            Main.Instance.ChallengesWebService.GetInternetConnectionAvailable((bool connected) =>
            {
                if (connected)
                { //se procede si hay internet

                    // Already logged in: go straight to UiChallenge once the exit animation has
                    // finished.
                    if (FacebookManagerRTTM.Instance.isPlayerLogged)
                        StartCoroutine(animNextGui("UiChallenge"));
                    else
                    {
                        Debug.Log("FBLogin No Rewarded");
                        // The outcome is judged by isPlayerLogged after the callback, not by the
                        // ILoginResult passed in.
                        FacebookManagerRTTM.Instance.Login((ILoginResult callback) =>
                        {
                            if (FacebookManagerRTTM.Instance.isPlayerLogged)
                            {
                                StartCoroutine(animNextGui("UiChallenge"));
                            }
                            else
                            {
                                // Failed login gets a popup and the same restore and _active reset
                                // as the no-connection branch.
                                GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification,
                                    Language.LanguageSettings.GetString("txtConectFacebookToChallengeTitle"), Language.LanguageSettings.GetString("txtConectFacebookToChallenge"),
                                     (bool b) =>
                                     {
                                         _loadingScreen.SetActive(false);
                                         _animator.Play("ui_mode_selection");
                                     });
                                _active = true;
                            }
                        });
                    }

                }
                else
                { // Internet connection is not runing, show message
                    GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning,
                    Language.LanguageSettings.GetString("txtNoInternetTitle"), Language.LanguageSettings.GetString("txtNoInternetDesc"),
                    (bool b) =>
                    {
                        _loadingScreen.SetActive(false);
                        _animator.Play("ui_mode_selection");
                    });
                    _active = true;
                }
            });
        }

        /// <summary>
        /// Lists the unlock conditions, each on its own dashed line: the txtPlaySingleRace and
        /// txtLoginToGetRewardTitle texts.
        /// </summary>
        public void ChallengeLockedPopup(){

            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification,
                  Language.LanguageSettings.GetString("txtToUnlockTitle"), Language.LanguageSettings.GetString("txtToUnlockDesc") +
                  "\n -"+ Language.LanguageSettings.GetString("txtPlaySingleRace") +
                  "\n -" + Language.LanguageSettings.GetString("txtLoginToGetRewardTitle"));

        }

        /// <summary>
        /// Same popup as ChallengeLockedPopup without the login line.
        /// </summary>
        public void QuickMatchLockedPopup()
        {

            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification,
                  Language.LanguageSettings.GetString("txtToUnlockTitle"), Language.LanguageSettings.GetString("txtToUnlockDesc") +
                  "\n -" + Language.LanguageSettings.GetString("txtPlaySingleRace"));

        }

        //with internet and the requirements complete, log the player in facebook and give the login reward
        private void loginAndReward(bool pInternetAvailable)
        {
            // With a connection but a failing requirement test, nothing happens and no popup is
            // shown.
            if (pInternetAvailable)
            {
                if (Configuration.Instance.GetTutorialControlsShowed() ||
                    Configuration.Instance.OpenFromDynamicLink ||
                    !Configuration.Instance.ChallengeRequirements())
                {
                    FacebookManagerRTTM.Instance.Login((ILoginResult callback) =>
                    {
                        if (FacebookManagerRTTM.Instance.isPlayerLogged)
                        {
                            // On a successful login the reward is marked as given, the buttons
                            // swap, coins animate from the challenge button and the reward is
                            // credited in coin1.
                            Configuration.Instance.setLoginRewardShowed();
                            _buttonLoginReward.gameObject.SetActive(false);
                            _buttonChallenge.gameObject.SetActive(true);

                            FindObjectOfType<UiCoinPool>().ShowCoins(ScoresManager.Instance.GetLoginReward(), _buttonChallenge.gameObject.transform.position);
                            MyStore.Instance.GiveCoins(ScoresManager.Instance.GetLoginReward(), eCurrency.coin1);//increase coins for reward

                            // goChallenge runs 0.1 seconds later and selects the challenge if its
                            // requirement test passes.
                            Invoke("goChallenge", 0.1f);
                        }
                        else
                        {
                            // Null callback: nothing further happens when this popup closes.
                            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification,
                                Language.LanguageSettings.GetString("txtConectFacebookToChallengeTitle"), Language.LanguageSettings.GetString("txtConectFacebookToChallenge"),null);
                        }
                    });
                }
            }
            else
            { // Internet connection is not runing, show message
                // Warning popup with an empty callback; unlike the goPlay routes, no loading
                // screen or _active needs restoring here.
                GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning,
                    Language.LanguageSettings.GetString("txtNoInternetTitle"), Language.LanguageSettings.GetString("txtNoInternetDesc"),
                    (bool b) =>
                    {
                    });
            }

        }

    }
}
