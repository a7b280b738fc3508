/*
 * Difficulty screen for two modes: an AI race picks an eIALevel, and a quickmatch picks an
 * opponent eBikeCategory. Start fills the four reward labels for the current mode, then, 0.1s
 * later, restores the previous choice by calling one of the four go methods. Each go method
 * highlights one button, sets both pending levels, saves the "difficulty" preference and reveals
 * Play. goPlay and goBack share the _active latch, so only the first press acts. Only a failed
 * quickmatch connection re-opens it.
 */
using Language;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace UnityEngine.UI.Extensions
{
    public class UiDifficultySelection : MonoBehaviour
    {
        #region SerializeFields
        [SerializeField]
        private ButtonModeSelection _buttonEasy;
        [SerializeField]
        private ButtonModeSelection _buttonNormal;
        [SerializeField]
        private ButtonModeSelection _buttonHard;
        [SerializeField]
        private ButtonModeSelection _buttonExtreme;
        [SerializeField]
        private GameObject _buttonPlay;
        [SerializeField]
        private Text RewardEasy;
        [SerializeField]
        private Text RewardNormal;
        [SerializeField]
        private Text RewardHard;
        [SerializeField]
        private Text RewardExtreme;
        [SerializeField]
        private GameObject _loadingScreen;
        #endregion //SerializeFields

        #region Privatefields
        /// <summary>
        /// Pending AI level; it is written to Configuration only when Play is pressed and it
        /// differs from the stored one.
        /// </summary>
        private eIALevel _ialevel;
        /// <summary>
        /// Pending quickmatch tier, kept alongside _ialevel so a choice is valid in either mode.
        /// </summary>
        private eBikeCategory _quickmatchLevel;
        private eRaceMode _racemode;
        private Animator _animator;
        /// <summary>
        /// Latch that makes goPlay and goBack act once; goBack never resets it because the screen
        /// is replaced.
        /// </summary>
        private bool _active = true;
        #endregion //Privatefields

        #region MonoBehaviour

        void Start()
        {
            _loadingScreen.SetActive(false);
            _racemode = Configuration.Instance.getRaceMode();

            _buttonPlay.SetActive(false);

            if (_racemode == eRaceMode.RaceIA)
            {
                // AI rewards are base score times the coin coefficient. For example, a base of 100
                // with a coefficient of 3 shows "300".
                RewardEasy.text = (ScoresManager.Instance.BaseScoreWinRaceBasic * ScoresManager.Instance.CoeficienteScoreCoins).ToString("n0");
                RewardNormal.text = (ScoresManager.Instance.BaseScoreWinRaceMedium * ScoresManager.Instance.CoeficienteScoreCoins).ToString("n0");
                RewardHard.text = (ScoresManager.Instance.BaseScoreWinRaceHard * ScoresManager.Instance.CoeficienteScoreCoins).ToString("n0");
                RewardExtreme.text = (ScoresManager.Instance.BaseScoreWinRaceExtreme * ScoresManager.Instance.CoeficienteScoreCoins).ToString("n0");
            }
            else
            {
                // Quickmatch rewards depend on the player's own bike category against each
                // opponent tier, from initial up to gold.
                eBikeCategory myCategory = PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory;
                RewardEasy.text = ScoresManager.Instance.getWinRaceReward(myCategory, eBikeCategory.initial).ToString("n0");
                RewardNormal.text = ScoresManager.Instance.getWinRaceReward(myCategory, eBikeCategory.bronze).ToString("n0");
                RewardHard.text = ScoresManager.Instance.getWinRaceReward(myCategory, eBikeCategory.silver).ToString("n0");
                RewardExtreme.text = ScoresManager.Instance.getWinRaceReward(myCategory, eBikeCategory.gold).ToString("n0");
            }

            _ialevel = Configuration.Instance.getIALevel();
            _quickmatchLevel = Configuration.Instance.GetQuickmatchLevel();
            // Invoke looks the method up by name, so renaming setDefaultOptions silently stops the
            // default selection.
            Invoke("setDefaultOptions", 0.1f);
            _animator = GetComponent<Animator>();
        }
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
            {
                goBack();
            }
        }
        #endregion //MonoBehaviour

        #region PrivateMethods
        /**
		Metodo para setear las opciones por defecto
		*/
        private void setDefaultOptions()
        {
            if (_racemode == eRaceMode.RaceIA)
            {
                // An AI race restores the saved string, and any unknown value falls back to Easy.
                // The go methods also play the scroll sound and log, so restoring does too.
                switch (PlayerPrefs.GetString("difficulty", "Easy"))
                {
                    case "Easy": { goEasy(); break; }
                    case "Normal": { goNormal(); break; }
                    case "Hard": { goHard(); break; }
                    case "Extreme": { goExtreme(); break; }
                    default: { goEasy(); break; }
                }
            }
            else
            {
                // Quickmatch restores from the configured tier instead of PlayerPrefs. Picking any
                // tier still rewrites the saved AI "difficulty" string.
                switch (_quickmatchLevel)
                {
                    case global::eBikeCategory.initial: { goEasy(); break; }
                    case global::eBikeCategory.bronze: { goNormal(); break; }
                    case global::eBikeCategory.silver: { goHard(); break; }
                    case global::eBikeCategory.gold: { goExtreme(); break; }
                    default: { goEasy(); break; }
                }
            }
        }

        /// <summary>
        /// Plays the exit animation and switches GUI halfway through it. For example, a 0.8s exit
        /// state switches after about 0.4s.
        /// </summary>
        private IEnumerator animAndChangeGui(string _targetGui)
        {
            _animator.Play("exit");
            // Waits half of the exit state's length, read a frame after Play, once the animator
            // has changed state.
            yield return null;
            var _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2;
            while (_time > 0)
            {
                _time -= Time.deltaTime;
                yield return null;
            }
            GuiManager.Instance.ChangeGui(_targetGui);
        }

        #endregion //PrivateMethods
        #region PublicMethods
        public void goBack()
        {
            // The ad and the log run on every press, even after _active has been cleared.
            Adunion4Unity.Instance.ShowFullScreenAd("28");
            Adunion4Unity.Instance.logInformation("### button-uidifficulty-goback");
            if (_active)
            {
                _active = false;
                SoundControllerUI.Instance.playButtonSound();
                // The return screen depends on whether challenge mode is active.
                if (!Main.Instance.GhostBikeManager.GetChallengeModeActive())
                {
                    // Tira para atras al menú de seleccion de modos
                    StartCoroutine(animAndChangeGui("UiModeSelection"));
                }
                else
                {
                    StartCoroutine(animAndChangeGui("UiModeSelectionV2"));
                }

                NortaVoController.Instance.ButtonPress("goBack");
            }
        }

        /**
		Metodo para ir a dificultad facil
		*/
        public void goEasy()
        {
            // Each go method follows the same pattern: it selects exactly one button and clears
            // the other three, so the highlight stays exclusive.
            Adunion4Unity.Instance.logInformation("### botton-uidifficulty-easy");
            SoundControllerUI.Instance.playScrollSound();
            _ialevel = eIALevel.Easy;
            _buttonEasy.selectButton(true);
            _buttonNormal.selectButton(false);
            _buttonHard.selectButton(false);
            _buttonExtreme.selectButton(false);
            PlayerPrefs.SetString("difficulty", "Easy");
            _buttonPlay.SetActive(true);
            NortaVoController.Instance.ButtonPress("goEasy");

            // Easy maps to the initial tier, mirroring the mapping in setDefaultOptions.
            _quickmatchLevel = eBikeCategory.initial;
        }

        public void goNormal()
        {
            Adunion4Unity.Instance.logInformation("### button-uidifficuly-normal");
            SoundControllerUI.Instance.playScrollSound();
            _ialevel = eIALevel.Normal;
            _buttonEasy.selectButton(false);
            _buttonNormal.selectButton(true);
            _buttonHard.selectButton(false);
            _buttonExtreme.selectButton(false);
            PlayerPrefs.SetString("difficulty", "Normal");
            _buttonPlay.SetActive(true);
            NortaVoController.Instance.ButtonPress("goNormal");

            // Normal maps to the bronze tier.
            _quickmatchLevel = eBikeCategory.bronze;
        }

        public void goHard()
        {
            Adunion4Unity.Instance.logInformation("### button-uidifficulty-hard");
            SoundControllerUI.Instance.playScrollSound();
            _ialevel = eIALevel.Hard;
            _buttonEasy.selectButton(false);
            _buttonNormal.selectButton(false);
            _buttonHard.selectButton(true);
            _buttonExtreme.selectButton(false);
            PlayerPrefs.SetString("difficulty", "Hard");
            _buttonPlay.SetActive(true);
            NortaVoController.Instance.ButtonPress("goHard");

            // Hard maps to the silver tier.
            _quickmatchLevel = eBikeCategory.silver;
        }
        
        public void goExtreme()
        {
            Adunion4Unity.Instance.logInformation("### button-uidifficulty-extreme");
            SoundControllerUI.Instance.playScrollSound();
            _ialevel = eIALevel.Extreme;
            _buttonEasy.selectButton(false);
            _buttonNormal.selectButton(false);
            _buttonHard.selectButton(false);
            _buttonExtreme.selectButton(true);
            PlayerPrefs.SetString("difficulty", "Extreme");
            _buttonPlay.SetActive(true);
            NortaVoController.Instance.ButtonPress("goExtreme");

            // Extreme maps to the gold tier.
            _quickmatchLevel = eBikeCategory.gold;
        }

        /**
		Metodo para empezar el juego en el modo seleccionado
		*/
        public void goPlay()
        {
            // As in goBack, the ad shows before the _active check.
            Adunion4Unity.Instance.ShowFullScreenAd("29");
            Adunion4Unity.Instance.logInformation("### button-uidifficulty-play");
            if (_active)
            {
                _active = false;
                NortaVoController.Instance.ButtonPress("goPlay");

                if (_racemode == eRaceMode.RaceIA)
                {
                    // Configuration is written and the analytics event sent only when the level
                    // actually changed.
                    if (_ialevel != Configuration.Instance.getIALevel())
                    {
                        Configuration.Instance.setIALevel(_ialevel);
                        Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_selection, "UiDifficultySelection", eAnalyticsEvent.event_selection.ToString(), "Difficulty_RaceIA_Selected", Configuration.Instance.getIALevel().ToString(), 0);
                    }
                    SoundControllerUI.Instance.playButtonSound();
                    // The loading overlay is added before the scene load starts.
                    GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                    GuiManager.Instance.LoadScene(eScenes.SceneInGame);
                }
                else
                {
                    if (_quickmatchLevel != Configuration.Instance.GetQuickmatchLevel())
                    {
                        Configuration.Instance.SetQuickmatchLevel(_quickmatchLevel);
                        // The quickmatch event reports the pending tier, which now equals the
                        // configured one.
                        Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_selection, "UiDifficultySelection", eAnalyticsEvent.event_selection.ToString(), "Difficulty_Quickmatch_Selected", _quickmatchLevel.ToString(), 0);
                    }
                    SoundControllerUI.Instance.playButtonSound();
                    goQuickmatch();
                }
            }
        }

        /// <summary>
        /// Clears any challenge and takes a local ghost bike for the chosen tier. It copies that
        /// bike's weather and night settings into the configuration, then shows the loading screen
        /// while connectivity is checked.
        /// </summary>
        private void goQuickmatch()
        {
            Main.Instance.GhostBikeManager.SetNoChallenge();

            GhostBike gbike = Main.Instance.GhostBikeManager.GetGhostBikeLocal(_quickmatchLevel, true);

            Configuration.Instance.SetWeatherRaceMode(gbike.Weather);
            Configuration.Instance.SetNightRaceMode(gbike.Night);

            _loadingScreen.SetActive(true);
            Main.Instance.ChallengesWebService.GetInternetConnectionAvailable(connected =>
            {
                _loadingScreen.SetActive(false);
                if (connected)
                {
                    // When online, the searching-players screen receives the ghost bike and a
                    // callback that adds the loading overlay and loads the in-game scene.
                    GuiManager.Instance.ChangeGui("UiSearchingPlayers").GetComponent<UiSearchingPlayers>().SetProperties(5f, 8f, gbike,
                        () => {
                            GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                            GuiManager.Instance.LoadScene(eScenes.SceneInGame);
                        });
                }
                else
                {
                    GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning,
                        LanguageSettings.GetString("txtNoInternetTitle"),
                        LanguageSettings.GetString("txtNoInternetDesc"),
                        b => { });
                    // Offline is the only path that re-opens the latch, so Play can be pressed
                    // again after the warning.
                    _active = true;
                }
            });
        }
        #endregion //PublicMethods
    }
}
