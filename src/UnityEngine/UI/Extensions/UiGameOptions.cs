/*
 * Drives a pause and options panel. On Start it checks whether a Game instance exists and picks
 * the main-menu or in-game layout, then toggles paired on/off button objects to match the sound,
 * music, control-mode and language settings. Sound, music and language handlers write their
 * settings at once, but the chosen control mode stays in _inputMode until checkControlsChanged
 * writes it back as the panel is left by back, surrender, restart or menu. Cloud save and load are
 * chains of callbacks: login if needed, a confirmation popup, a waiting popup, then a saved-games
 * call whose callback removes the waiting popup and reports the result. Restart and menu set
 * _restartPressed or _menuPressed, so a purchase-offer popup or the BxWrapper lose callback can
 * finish whichever action was chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
using Language;

namespace UnityEngine.UI.Extensions
{
    /// <summary>
    /// Component on the options panel object; its public methods are the targets of the panel's
    /// buttons.
    /// </summary>
    public class UiGameOptions : MonoBehaviour
    {
        [SerializeField]
        private GameObject _btnResume;
        [SerializeField]
        private GameObject _btnRrestart;
        [SerializeField]
        private GameObject _btnSurrender;
        [SerializeField]
        private GameObject _btnSoundEnabled;
        [SerializeField]
        private GameObject _btnSoundDisabled;
        [SerializeField]
        private GameObject _btnMusicEnabled;
        [SerializeField]
        private GameObject _btnMusicDisabled;
        /// <summary>
        /// The Input1 pair shows the Tilt mode and the Input2 pair shows any other mode, so exactly
        /// one of each pair is active after setControlsButtons.
        /// </summary>
        [SerializeField]
        private GameObject _btnInput1On;
        [SerializeField]
        private GameObject _btnInput1Off;
        [SerializeField]
        private GameObject _btnInput2On;
        [SerializeField]
        private GameObject _btnInput2Off;
        /// <summary>
        /// Only one of the two titles is active: Options in the main menu, Pause in game.
        /// </summary>
        [SerializeField]
        private GameObject _TitlePause;
        [SerializeField]
        private GameObject _TitleOptions;
        /// <summary>
        /// Shows the last cloud save time, or nothing when no save time is known.
        /// </summary>
        [SerializeField]
        private Text _txtSave;

        /// <summary>
        /// Flag buttons for the seven supported languages; setFlag leaves exactly one of them
        /// active.
        /// </summary>
        [SerializeField]
        private GameObject _btnEn;
        [SerializeField]
        private GameObject _btnEs;
        [SerializeField]
        private GameObject _btnPt;
        [SerializeField]
        private GameObject _btnDe;
        [SerializeField]
        private GameObject _btnFr;
        [SerializeField]
        private GameObject _btnRu;
        [SerializeField]
        private GameObject _btnIt;
        /// <summary>
        /// Cloud save and load controls, shown only in the main-menu layout.
        /// </summary>
        [SerializeField]
        private GameObject _cloudOptions;

        /// <summary>
        /// Set to false once the panel starts leaving, so a second goBack or goSurrender press does
        /// not repeat the exit.
        /// </summary>
        private bool _enabled = true;
        /// <summary>
        /// True when the panel was opened during a game, meaning Game.Instance was not null at
        /// Start.
        /// </summary>
        private bool _inGame;
        /// <summary>
        /// Pending control mode; Configuration only receives it in checkControlsChanged.
        /// </summary>
        private eControls _inputMode;
        /// <summary>
        /// Read once at Start; it decides whether restart and menu may show a purchase offer or go
        /// through BxWrapper.OnLose.
        /// </summary>
        private ePlayerStatType _PlayerStatType;
        /// <summary>
        /// The two flags record which action the purchase-offer callbacks must complete after the
        /// offer closes.
        /// </summary>
        private bool _restartPressed;
        private bool _menuPressed;

        // Use this for initialization
        void Start()
        {
            // Read here and not again, so a change in player type while the panel is open does not
            // affect restart or menu.
            _PlayerStatType = GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType();

            _inputMode = Configuration.Instance.getControls();
            // No Game instance means the panel was opened from the main menu rather than from a
            // paused game.
            if (Game.Instance == null)
            {
                _inGame = false;

            }
            else
            {
                _inGame = true;
            }

            // Passing !_inGame ensures the in-game branch of setMainMenuOptions, which reads
            // Game.Instance, only runs when a game exists.
            setMainMenuOptions(!_inGame);

			setControlsButtons();

			setFlag();


			// Runs after setFlag so the save-date prefix uses the language setFlag has just
			// applied.
			showSaveDate();
        }

		private void showSaveDate()
		{

            

			// DateTime.MinValue is treated as never saved; any later time is shown.
			DateTime lastSaveTime = Configuration.Instance.Time.getGPSLastSaveTime();
            if (lastSaveTime > DateTime.MinValue)
            {
                // Gives the localized txtLastSave string, a space, then the DateTime's default
                // string form, for example the prefix followed by the save date and time.
                _txtSave.text = System.String.Format("{0} {1}", LanguageSettings.GetString("txtLastSave"), lastSaveTime);
            }
            else
            {
                _txtSave.text = System.String.Empty;
            }

		}

        private void setControlsButtons()
        {


            // Tilt turns on the first pair; every other mode, Buttons included, turns on the
            // second.
            if (_inputMode == eControls.Tilt)
            {

                _btnInput1On.SetActive(true);
                _btnInput1Off.SetActive(false);

                _btnInput2On.SetActive(false);
                _btnInput2Off.SetActive(true);


            }
            else
            {

                _btnInput1On.SetActive(false);
                _btnInput1Off.SetActive(true);

                _btnInput2On.SetActive(true);
                _btnInput2Off.SetActive(false);
            }

        }

        /// <summary>
        /// Changes only the local choice and the buttons; Configuration is left as it was until
        /// checkControlsChanged runs.
        /// </summary>
        private void setInputMode(eControls control)
        {
            _inputMode = control;
            setControlsButtons();
        }

		/// <summary>
		/// Hides every flag and then shows the one for the current language. It also calls
		/// SetLanguage again, so a current language outside the seven, such as Japanese, is
		/// switched to English here.
		/// </summary>
		private void setFlag()
        {

			_btnEn.SetActive(false);
			_btnEs.SetActive(false);
			_btnPt.SetActive(false);
			_btnDe.SetActive(false);
			_btnFr.SetActive(false);
			_btnRu.SetActive(false);
			_btnIt.SetActive(false);


			switch (LanguageSettings.currenLanguage)
			{
			case SystemLanguage.English:
				LanguageSettings.SetLanguage (SystemLanguage.English);
				_btnEn.SetActive (true);
				break;
			case SystemLanguage.Spanish:
				LanguageSettings.SetLanguage (SystemLanguage.Spanish);
				_btnEs.SetActive (true);
				break;
			case SystemLanguage.Portuguese:
				LanguageSettings.SetLanguage (SystemLanguage.Portuguese);
				_btnPt.SetActive (true);
				break;

			case SystemLanguage.Russian:
				LanguageSettings.SetLanguage (SystemLanguage.Russian);
				_btnRu.SetActive (true);
				break;
			case SystemLanguage.Italian:
				LanguageSettings.SetLanguage (SystemLanguage.Italian);
				_btnIt.SetActive (true);
				break;
			case SystemLanguage.French:
				LanguageSettings.SetLanguage (SystemLanguage.French);
				_btnFr.SetActive (true);
				break;
			case SystemLanguage.German:
				LanguageSettings.SetLanguage (SystemLanguage.German);
				_btnDe.SetActive (true);
				break;
			default:
				LanguageSettings.SetLanguage (SystemLanguage.English);
				_btnEn.SetActive (true);
				break;
					
			}
				

        }

		/// <summary>
		/// Steps through the languages in a fixed ring: English, Spanish, Portuguese, Russian,
		/// Italian, French, German, then back to English. Any language outside the ring moves to
		/// English.
		/// </summary>
		public void changeLenguage()
		{
			AdVedioCallBack.Instance.RestartShowPauseAd ();
			SoundControllerUI.Instance.playButtonSound();

			SystemLanguage lenguage = LanguageSettings.currenLanguage;
			switch (lenguage)
			{
			case SystemLanguage.English:
                    lenguage = SystemLanguage.Spanish;
				break;
			case SystemLanguage.Spanish:
                lenguage = SystemLanguage.Portuguese;
				break;
			case SystemLanguage.Portuguese:
                lenguage = SystemLanguage.Russian;
				break;
			case SystemLanguage.Russian:
                lenguage = SystemLanguage.Italian;
				break;
			case SystemLanguage.Italian:
                lenguage = SystemLanguage.French;
				break;
			case SystemLanguage.French:
                lenguage = SystemLanguage.German;
				break;
			case SystemLanguage.German:
                lenguage = SystemLanguage.English;
				break;
			default:
				lenguage = SystemLanguage.English;
				break;
			}
	
			LanguageSettings.SetLanguage(lenguage);
			
			// setFlag updates the visible flag, and showSaveDate rebuilds the save text because
			// its prefix is localized.
			setFlag();
            showSaveDate();
		}

        /// <summary>
        /// With inmenu true, resume, restart and surrender are hidden, and the Options title and
        /// cloud options are shown. With inmenu false, the Pause title and resume are shown, and
        /// restart and surrender depend on the race mode. The false branch reads Game.Instance and
        /// Main.Instance.GhostBikeManager, so it needs a running game.
        /// </summary>
        public void setMainMenuOptions(bool inmenu)
        {
            _btnResume.gameObject.SetActive(!inmenu);
            _TitleOptions.SetActive(inmenu);
            _TitlePause.SetActive(!inmenu);
            if (inmenu)
            {

                _btnRrestart.gameObject.SetActive(false);
                _btnSurrender.gameObject.SetActive(false);


            }
            else
            {
                // The two race flags split race games by RaceMode; all other game modes leave both
                // flags false.
                bool raceMultiplayer = Game.Instance.GameMode == eGameMode.Race && Game.Instance.RaceMode == eRaceMode.RaceFBChallenge;
                bool raceLocal = Game.Instance.GameMode == eGameMode.Race && Game.Instance.RaceMode == eRaceMode.RaceGhostLocal;
                
                // A local ghost race or a local challenge gives surrender only. A challenge race
                // gives no restart, with surrender only while PlayChallenge is set. Any other game
                // gives restart only.
                if (raceLocal || Main.Instance.GhostBikeManager.PlayChallengeLocal)
                {
                    _btnRrestart.gameObject.SetActive(false);
                    _btnSurrender.gameObject.SetActive(true);
                }
                else
                {
                    if (raceMultiplayer)
                    {
                        _btnRrestart.gameObject.SetActive(false);
                        if (Main.Instance.GhostBikeManager.PlayChallenge)
                        {
                            _btnSurrender.gameObject.SetActive(true);
                        }
                        else
                        {
                            _btnSurrender.gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        _btnRrestart.gameObject.SetActive(true);
                        _btnSurrender.gameObject.SetActive(false);
                    }
                }


            }

			_cloudOptions.SetActive (inmenu);



            // Sound and music buttons are reread from Configuration on every call, whichever
            // layout was chosen.
            _btnSoundEnabled.SetActive(Configuration.Instance.getSound());
            _btnSoundDisabled.SetActive(!Configuration.Instance.getSound());
            _btnMusicEnabled.SetActive(Configuration.Instance.getMusic());
            _btnMusicDisabled.SetActive(!Configuration.Instance.getMusic());
        }

        void Update()
        {

            // Escape acts only when GuiManager.getIsFrontGui reports this panel's object as the
            // front GUI.
            if (Input.GetKeyDown(KeyCode.Escape)&&GuiManager.Instance.getIsFrontGui(gameObject))
            {
                goBack();
            }
        }


        /// <summary>
        /// Flips the stored sound setting and reads back the new value. AudioListener.volume is
        /// global, so 0 mutes every sound heard through the listener and 1 restores it.
        /// </summary>
        public void changeSound()
        {
			AdVedioCallBack.Instance.RestartShowPauseAd();
			SoundControllerUI.Instance.playButtonSound();
            Configuration.Instance.changeSound();
            bool ison = Configuration.Instance.getSound();
            _btnSoundEnabled.SetActive(ison);
            _btnSoundDisabled.SetActive(!ison);

            if (ison)
            {
                AudioListener.volume = 1.0f;
            }
            else
            {
                AudioListener.volume = 0.0f;
            }

            NortaVoController.Instance.ButtonPress("changeSound");

        }


        /// <summary>
        /// Unlike sound, this changes only the AudioSource on the object found by the name
        /// MusicSource. An active object with that name and an AudioSource must exist in the scene.
        /// </summary>
        public void changeMusic()
        {
			AdVedioCallBack.Instance.RestartShowPauseAd();
			SoundControllerUI.Instance.playButtonSound();
            Configuration.Instance.changeMusic();
            bool ison = Configuration.Instance.getMusic();
            _btnMusicEnabled.SetActive(ison);
            _btnMusicDisabled.SetActive(!ison);

            if (ison)
            {
                GameObject.Find("MusicSource").GetComponent<AudioSource>().volume = 1.0f;
            }
            else
            {
                GameObject.Find("MusicSource").GetComponent<AudioSource>().volume = 0.0f;
            }

            NortaVoController.Instance.ButtonPress("changeMusic");
        }

        /// <summary>
        /// Tilt and Buttons choices change only the pending mode and the buttons; the setting is
        /// stored when the panel is left.
        /// </summary>
        public void changeControls1()
        {
			AdVedioCallBack.Instance.RestartShowPauseAd();
			SoundControllerUI.Instance.playButtonSound();
            setInputMode(eControls.Tilt);
            NortaVoController.Instance.ButtonPress("changeControlsTilt");
        }

        public void changeControls2()
        {
			AdVedioCallBack.Instance.RestartShowPauseAd();
			SoundControllerUI.Instance.playButtonSound();
            setInputMode(eControls.Buttons);
            NortaVoController.Instance.ButtonPress("changeControlsButtons");
        }

        /// <summary>
        /// A logged-in player gets the confirmation popup at once; otherwise Login runs first and
        /// LoginToSave shows the same popup if login succeeds.
        /// </summary>
        public void SaveGame()
        {
            SoundControllerUI.Instance.playButtonSound();
            if (GooglePlayServicesHandler.Instance.Logued)
            {
                UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                txtPopup.SetProperties(ePopUpType.Desition, LanguageSettings.GetString("txtSaveGame"), LanguageSettings.GetString("txtSaveDescription"), SaveGameConfirm);
            }
            else
            {
                GooglePlayServicesHandler.Instance.Login(LoginToSave);
            }

            NortaVoController.Instance.ButtonPress("SaveGame");
        }



        /// <summary>
        /// A failed login ends the save flow with a notification that has no callback.
        /// </summary>
        private void LoginToSave(bool result)
        {
            if (result)
            {
                UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                txtPopup.SetProperties(ePopUpType.Desition, LanguageSettings.GetString("txtSaveGame"), LanguageSettings.GetString("txtSaveDescription"), SaveGameConfirm);
            }
            else
            {
                UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                txtPopup.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtNotLogged"), null);
            }
        }

        /// <summary>
        /// Only a positive answer continues. The waiting popup is added before Save so that
        /// SaveGameCallback's DestroyGui("UiWaiting") has a popup to remove.
        /// </summary>
        private void SaveGameConfirm(bool desition)
        {
            if (desition)
            {
                UIWaiting txtPopup = GuiManager.Instance.AddGui("UiWaiting").GetComponent<UIWaiting>();
                txtPopup.SetProperties(LanguageSettings.GetString("txtSaving"));

                GooglePlayServicesHandler.Instance.SavedGames.Save(SaveGameCallback);
            }
        }


        /// <summary>
        /// Does nothing if the panel's object is inactive when the save finishes. On success it
        /// also refreshes the last-save text.
        /// </summary>
        private void SaveGameCallback(bool success)
        {
            if (gameObject.activeSelf)
            {
                GuiManager.Instance.DestroyGui("UiWaiting");
                if (success)
                {
                    UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    txtPopup.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtSavedSucces"), LanguageSettings.GetString("txtSavedSuccesDescription"), null);

                    showSaveDate();
                }
                else
                {
                    UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    txtPopup.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtErrorDescription"), null);
                }

            }

        }

        /// <summary>
        /// When not logged in, the only effects are the button sound and the ButtonPress call.
        /// </summary>
        public void ShowSavedGames()
        {
            SoundControllerUI.Instance.playButtonSound();
            if (GooglePlayServicesHandler.Instance.Logued)
            {
                GooglePlayServicesHandler.Instance.SavedGames.ShowSavedGames();
            }

            NortaVoController.Instance.ButtonPress("ShowSavedGames");
        }

        /// <summary>
        /// Mirrors SaveGame: confirm at once if logged in, otherwise log in first and let
        /// LoginToLoad continue.
        /// </summary>
        public void OpenSavedGame()
        {
            SoundControllerUI.Instance.playButtonSound();
            if (GooglePlayServicesHandler.Instance.Logued)
            {
                UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                txtPopup.SetProperties(ePopUpType.Desition, LanguageSettings.GetString("txtLoadGame"), LanguageSettings.GetString("txtLoadDescription"), LoadGameConfirm);


            }
            else
            {

                GooglePlayServicesHandler.Instance.Login(LoginToLoad);
            }

            NortaVoController.Instance.ButtonPress("OpenSavedGame");
        }

        /// <summary>
        /// Skips the popups when the panel's object is no longer active.
        /// </summary>
        private void LoginToLoad(bool result)
        {
            if (gameObject.activeSelf)
            {
                if (result)
                {
                    UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    txtPopup.SetProperties(ePopUpType.Desition, LanguageSettings.GetString("txtLoadGame"), LanguageSettings.GetString("txtLoadDescription"), LoadGameConfirm);
                }
                else
                {
                    UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                    txtPopup.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtErrorDescription"), null);
                }
            }
        }

        /// <summary>
        /// Loading takes two steps: OpenSavedGame, then LoadSavedGame. The waiting popup added here
        /// stays up across both steps.
        /// </summary>
        private void LoadGameConfirm(bool desition)
        {
            if (desition)
            {
                UIWaiting txtPopup = GuiManager.Instance.AddGui("UiWaiting").GetComponent<UIWaiting>();
                txtPopup.SetProperties(LanguageSettings.GetString("txtLoadingCloud"));

                GooglePlayServicesHandler.Instance.SavedGames.OpenSavedGame(OpenSavedGameCallback);
            }
        }

        /// <summary>
        /// On success the waiting popup is left open and LoadSavedGame continues; only a failure
        /// removes the popup here. The played time and description arguments are not read.
        /// </summary>
        private void OpenSavedGameCallback(bool success, TimeSpan pPlayedTime, string Description)
        {
            if (success)
            {
                LoadSavedGame();
            }
            else
            {
                GuiManager.Instance.DestroyGui("UiWaiting");
                UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                txtPopup.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtErrorDescription"), null);
            }
        }

        private void LoadSavedGame()
        {
            GooglePlayServicesHandler.Instance.SavedGames.LoadSavedGame(LoadSavedGameCallback);
        }

        /// <summary>
        /// Removes the waiting popup first, whether or not the load succeeded, then reports the
        /// result.
        /// </summary>
        private void LoadSavedGameCallback(bool success)
        {
            GuiManager.Instance.DestroyGui("UiWaiting");
            if (success)
            {
                UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                txtPopup.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtLoadedSucces"), LanguageSettings.GetString("txtLoadedSuccesDescription"), null);
            }
            else
            {
                UIGenericPopUp txtPopup = GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>();
                txtPopup.SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtError"), LanguageSettings.GetString("txtErrorDescription"), null);
            }
        }


        /// <summary>
        /// The full-screen ad request and log line run on every press. Everything inside the
        /// _enabled block runs only once. In game, the game is resumed and this panel destroyed; in
        /// the menu, the GUI switches to UiPlay.
        /// </summary>
        public void goBack()
        {

            Adunion4Unity.Instance.ShowFullScreenAd("30");
            Adunion4Unity.Instance.logInformation("### button-uigameoption-goback");
            if (_enabled)
            {
                _enabled = false;
                checkControlsChanged();
                SoundControllerUI.Instance.playButtonSound();
                if (_inGame)
                {
                    Game.Instance.backFromPause();
                    GuiManager.Instance.DestroyGui(this.gameObject);
                }
                else
                {
                    GuiManager.Instance.ChangeGui("UiPlay");
                }
            }

            NortaVoController.Instance.ButtonPress("goBack");
        }

        /// <summary>
        /// Saves any pending control change, destroys the panel and then tells the game the player
        /// surrendered.
        /// </summary>
        public void goSurrender()
        {
            if (_enabled)
            {
                _enabled = false;
                checkControlsChanged();
                SoundControllerUI.Instance.playButtonSound();

                GuiManager.Instance.DestroyGui(this.gameObject);
                Game.Instance.setSurrender();

                NortaVoController.Instance.ButtonPress("goBack");
            }
        }

        /// <summary>
        /// Acts only outside challenge races, the same case in which setMainMenuOptions hides the
        /// restart button. Restart and resume are hidden so they cannot be pressed while the
        /// restart is pending.
        /// </summary>
        public void goRestart()
        {
            Adunion4Unity.Instance.ShowFullScreenAd("31");
            Adunion4Unity.Instance.logInformation("### button-uigameoption-restart");
            if ((Game.Instance.GameMode != eGameMode.Race) || Game.Instance.RaceMode != eRaceMode.RaceFBChallenge)
            {

                SoundControllerUI.Instance.playButtonSound();
                this._enabled = false;
                this._btnRrestart.SetActive(false);
                this._btnResume.SetActive(false);
                checkControlsChanged();

                this._restartPressed = true;

                // Players with one of the two spender stat types may see a purchase offer first,
                // and the offer callback then completes the restart. Without an offer, the restart
                // happens at once. All other types go through BxWrapper.OnLose.
                if ((this._PlayerStatType == ePlayerStatType.lowNPSpenders) || (this._PlayerStatType == ePlayerStatType.highNPSpenders))
                {
                    if (PushiapManager.Instance.GetShouldPushPack())
                    {
                        this.StartCoroutine(this.iShowPushiap());
                    }
                    else
                    {
                        this.goRestartCallback();
                    }
                }
                else
                {
                    // The restart runs when the lose ad closes.
                    BxWrapper.Instance.OnLose(this.goRestartCallback);
                }

                NortaVoController.Instance.ButtonPress("goRestart");
            }
        }

        /// <summary>
        /// Destroys the panel before Game.goRestart(false) restarts the game.
        /// </summary>
        void goRestartCallback()
        {
            _enabled = false;
            GuiManager.Instance.DestroyGui(this.gameObject);
            Game.Instance.goRestart(false);
        }

        /// <summary>
        /// Registers videoReward with AdVedioCallBack, then follows the same offer-or-lose-callback
        /// choice as goRestart, ending in goMenuCallback.
        /// </summary>
        public void goMenu()
        {
            Adunion4Unity.Instance.ShowFullScreenAd("33");
            AdVedioCallBack.Instance.SetCallback(this.videoReward);
            Adunion4Unity.Instance.logInformation("### button-uigameoption-menu");
            SoundControllerUI.Instance.playButtonSound();
            this._btnRrestart.SetActive(false);
            this._btnResume.SetActive(false);
            checkControlsChanged();
            this._menuPressed = true;

            if ((this._PlayerStatType == ePlayerStatType.lowNPSpenders) || (this._PlayerStatType == ePlayerStatType.highNPSpenders))
            {
                if (PushiapManager.Instance.GetShouldPushPack())
                {
                    this.StartCoroutine(this.iShowPushiap());
                }
                else
                {
                    this.goMenuCallback();
                }
            }
            else
            {
                // Same pattern as restart: goMenuCallback runs when the lose ad closes.
                BxWrapper.Instance.OnLose(this.goMenuCallback);
            }

            NortaVoController.Instance.ButtonPress("goMenu");
        }

        /// <summary>
        /// Main menu opens at the screen saved under the returnScreen key, or at UiMotoSelection
        /// when that key is absent.
        /// </summary>
        void goMenuCallback()
        {
            GuiManager.Instance.FirstGui = PlayerPrefs.GetString("returnScreen", ("UiMotoSelection"));
            Game.Instance.goMainMenu(false);
        }

        /// <summary>
        /// Restarts the pause ad timer and opens the privacy policy through
        /// GooglePlayServicesHandler.
        /// </summary>
        public void goPrivacy()
        {
			AdVedioCallBack.Instance.RestartShowPauseAd();
            GooglePlayServicesHandler.Instance.ShowPrivacyPolicy();
            NortaVoController.Instance.ButtonPress("goPrivacy");
        }

        /// <summary>
        /// Writes and logs the control mode only when it differs from the stored one, so calls
        /// after the first write do nothing.
        /// </summary>
        void checkControlsChanged()
        {
            if (Configuration.Instance.getControls() != this._inputMode)
            {
                Configuration.Instance.setControls(this._inputMode);
                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_selection,
                                                            "UiGameOptions",
                                                            eAnalyticsEvent.event_selection.ToString(),
                                                            "InputMode_Selected",
                                                            this._inputMode.ToString(),
                                                            0);
            }
        }

        IEnumerator iShowPushiap()
        {
            // WaitForSeconds counts scaled time, so multiplying by timeScale gives about one real
            // second at any nonzero scale; for example, at 0.5 it waits 0.5 scaled seconds, which
            // is 1 real second.
            yield return new WaitForSeconds(1 * Time.timeScale);

            // Starter packs go to StarterPackCallback, which can leave for the main menu after a
            // purchase; all other packs go to PushPackCallback.
            eStoreId pack = PushiapManager.Instance.GetPackToPush();
            if ((pack == eStoreId.StarterPack1) || (pack == eStoreId.StarterPack2))
            {
                GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>().SetPack(pack, StarterPackCallback, false);
            }
            else
            {
                GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>().SetPack(pack, PushPackCallback, false);
            }
        }

        /// <summary>
        /// Ignores the popup's result and completes whichever of menu or restart was pressed.
        /// </summary>
        void PushPackCallback(bool p)
        {
            if (this._menuPressed)
            {
                this.goMenuCallback();
            }

            if (this._restartPressed)
            {
                this.goRestartCallback();
            }
        }

        /// <summary>
        /// True sends the player to the main menu at UiMotoSelection after removing every GUI,
        /// regardless of which button was pressed. False completes the pending menu or restart as
        /// PushPackCallback does.
        /// </summary>
        void StarterPackCallback(bool p)
        {
            if (p)
            {
                GuiManager.Instance.DestroyAllGui();
                GuiManager.Instance.FirstGui = "UiMotoSelection";
                Game.Instance.goMainMenu(true);
            }
            else
            {
                if (this._menuPressed)
                {
                    this.goMenuCallback();
                }

                if (this._restartPressed)
                {
                    this.goRestartCallback();
                }
            }
        }

        /// <summary>
        /// Registered by goMenu; a true result grants 150 of currency coin1 through MyStore.
        /// </summary>
        public void videoReward(bool b) {
			if (b) {
				MyStore.Instance.GiveCoins(150,eCurrency.coin1);
			}
		}

		/// <summary>
		/// Runs whenever the panel is disabled or destroyed and stops the pause ad that several
		/// handlers restart with RestartShowPauseAd.
		/// </summary>
		public void OnDisable()
		{
			AdVedioCallBack.Instance.StopShowPauseAd();
		}



    }
}
