/*
 * Drives the end-of-run results screen: it fills score, coin and record labels, offers reward and
 * purchase buttons, and sends the player to a restart or the main menu. Start reads the player's
 * spending type and, in the challenge race mode, the ghost manager's send and play flags. It then
 * runs setButtons and setTexts and counts a played game. Finally it either shows a pack offer two
 * seconds later or, failing that, a rating prompt the same way. The restart, menu, reward and
 * purchase handlers share _enabled as a one-action gate, and their ad, server-check and purchase
 * callbacks reopen it. _scoreCoins holds the run's coins and grows when a reward animation
 * finishes.
 */
using System;
using System.Collections;
using Language;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine.UI.Extensions
{
    public partial class UiGameOver : MonoBehaviour
    {
        [SerializeField]
        GameObject _btnRemoveAds;
        [SerializeField]
        GameObject _btnDoubleReward;
        [SerializeField]
        GameObject _btnMultiplicadorCoins;
        [SerializeField]
        GameObject _btnRestart;
        [SerializeField]
        GameObject _imgMultiplicadorCoins;

        [SerializeField]
        GameObject _distanceObject;
        [SerializeField]
        GameObject _bestTimeObject;
        [SerializeField]
        GameObject _oppositeDistanceObject;
        [SerializeField]
        GameObject _timeObject;
        [SerializeField]
        GameObject _weatherObject;
        [SerializeField]
        GameObject _winRaceObject;

        [SerializeField]
        StringLanguageSettings _textBtnReward;
        [SerializeField]
        StringLanguageSettings _textBtnMultiplicadorCoins;
        [SerializeField]
        StringLanguageSettings _textBtnRestart;

        [SerializeField]
        Text LabelMoney;
        [SerializeField]
        Text LabelScore;
        [SerializeField]
        Text LabelGameOver;

        [SerializeField]
        Text LabelCheckPoint;
        [SerializeField]
        Text InfoLabelDistance;
        [SerializeField]
        Text InfoLabelHighSpeedTime;
        [SerializeField]
        Text InfoLabelOverTakes;
        [SerializeField]
        Text InfoLabelOppositeDistance;
        [SerializeField]
        Text InfoLabelCheckpoints;
        [SerializeField]
        Text InfoLabelWeather;

        [SerializeField]
        Text MoneyLabelDistance;
        [SerializeField]
        Text MoneyLabelHighSpeedTime;
        [SerializeField]
        Text MoneyLabelOverTakes;
        [SerializeField]
        Text MoneyLabelOppositeDistance;
        [SerializeField]
        Text MoneyLabelCheckpoints;
        [SerializeField]
        Text MoneyLabelWeather;

        [SerializeField]
        Text txtRecord;
        [SerializeField]
        Text txtBestTimeValue;
        [SerializeField]
        Text txtTimeValue;

        [SerializeField]
        private GameObject _footerButtons;

        eGameMode _gameMode;

        int _scoreCoins;
        Game _game;
        float _totalscore;
        /// <summary>
        /// Set after one successful rewarded video, so that setButtons hides the double-reward
        /// button from then on.
        /// </summary>
        bool _videoViewed = false;
        ePlayerStatType _PlayerStatType;
        /// <summary>
        /// True when this run's result is being sent as a challenge; it hides restart and makes
        /// goRestart do nothing.
        /// </summary>
        bool _sendChallenge = false;
        bool _playChallenge = false;
        /// <summary>
        /// Cleared when restart or menu begins, so a second press is ignored. Failed server checks
        /// and the reward and purchase callbacks set it back to true.
        /// </summary>
        bool _enabled = true;

        private void Start()
        {
            _game = Game.Instance;

            _PlayerStatType = GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType();

            // The challenge flags are read only in this race mode; in every other mode both stay
            // false.
            if (_game.GameMode == eGameMode.Race && _game.RaceMode == eRaceMode.RaceFBChallenge)
            {                
                _sendChallenge = Main.Instance.GhostBikeManager.SendChallenge;
                _playChallenge = Main.Instance.GhostBikeManager.PlayChallenge;
            }

            // setButtons must run after the challenge flags are read, since it hides restart when
            // a challenge is being sent.
            setButtons();
            setTexts();

            Configuration.Instance.PushRate.addGamePlayed();

            // The pack offer takes priority; the rating prompt is considered only when no pack
            // should be pushed. Either path hides the footer until its two-second delay ends.
            if (showIap())
            {
                _footerButtons.SetActive(false);
                StartCoroutine(iShowPushiap());
            }
            else
            {
                pushRate();
            }
        }

        void Update()
        {
            // Escape acts as the menu button, ad included, but only while this screen is
            // frontmost.
            if (Input.GetKeyDown(KeyCode.Escape)
                    && GuiManager.Instance.getIsFrontGui(gameObject))
            {
                goMainMenu();
            }
        }

        bool showIap()
        {
            PushiapManager pushiapManager = new PushiapManager();
            bool result = pushiapManager.GetShouldPushPack();
            return result;
        }

        void pushRate()
        {
            if (Configuration.Instance.PushRate.getCanShowRate())
            {
                _footerButtons.SetActive(false);
                // The session is marked as rated before the delayed prompt actually opens.
                Configuration.Instance.PushRate.setRatedInSession(true);
                StartCoroutine(iShowRate());
            }
        }

        void setButtons()
        {
            // Double reward needs an available rewarded ad, no video already watched and the
            // remote switch. The coin multiplier needs its own switch and the product not yet
            // bought.
            bool showRewardedCoinsX2 = BxWrapper.Instance.IsRewardedAdAvailableToShow() && !_videoViewed && Configuration.Instance.Pushiap.GetShowRewardedCoinsX2();
            bool showMultiplicadorCoins = Configuration.Instance.Pushiap.GetShowMultiplicadorCoins() && !((AlbeTix.Store.Product)MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins)).IsBought();            

            _btnRemoveAds.SetActive(false);
            _btnDoubleReward.SetActive(showRewardedCoinsX2);
            _btnMultiplicadorCoins.SetActive(showMultiplicadorCoins);

            // When only one of the two buttons shows, it moves to the midpoint of both positions
            // to stay centred. For example, buttons at x = -100 and x = 100 leave the visible one
            // at x = 0. When both or neither show, positions are unchanged.
            if (showRewardedCoinsX2 && !showMultiplicadorCoins)
                _btnDoubleReward.transform.position = (_btnDoubleReward.transform.position + _btnMultiplicadorCoins.transform.position) * 0.5f;

            if (!showRewardedCoinsX2 && showMultiplicadorCoins)
                _btnMultiplicadorCoins.transform.position = (_btnDoubleReward.transform.position + _btnMultiplicadorCoins.transform.position) * 0.5f;
                       

            // Restart is hidden while sending a challenge or playing a local challenge.
            if (_sendChallenge || Main.Instance.GhostBikeManager.PlayChallengeLocal)
            {
                _btnRestart.SetActive(false);
            }
        }

        void setTexts()
        {
            _gameMode = _game.getGameMode();
            string _scoreCheckPoints = string.Empty;
            float _scoreCheckpointsCoins = 0f;

            eRaceMode raceMode = Configuration.Instance.getRaceMode();

            // Both challenge modes share one layout: race time and best time replace the distance,
            // wrong-way and weather rows. The rematch label replaces restart only when playing a
            // received challenge.
            if(raceMode == eRaceMode.RaceFBChallenge)
            {
                _distanceObject.SetActive(false);
                _bestTimeObject.SetActive(true);

                _oppositeDistanceObject.SetActive(false);
                _timeObject.SetActive(true);

                _weatherObject.SetActive(false);

                if(_playChallenge)
                    _textBtnRestart.SetIdString("txtRematch");
            }
            else if (raceMode == eRaceMode.RaceGhostLocal)
            {
                _distanceObject.SetActive(false);
                _bestTimeObject.SetActive(true);

                _oppositeDistanceObject.SetActive(false);
                _timeObject.SetActive(true);

                _weatherObject.SetActive(false);

                if (_playChallenge)
                    _textBtnRestart.SetIdString("txtRematch");
            }
            else
            {
                _distanceObject.SetActive(true);
                _bestTimeObject.SetActive(false);

                _oppositeDistanceObject.SetActive(true);
                _timeObject.SetActive(false);

                _weatherObject.SetActive(true);
            }

            if (_gameMode == eGameMode.Race)
            {
                _scoreCheckPoints = string.Empty;
                LabelCheckPoint.text = LanguageSettings.GetString("txtWinRace");

                // Best time is stored per bike category, so category 2 reads the key
                // player_best_time_2. A missing key shows 0.00s, and F2 shows 12.3 as 12.30s.
                string bestTimeKey = "player_best_time_" + (int)_game.getPlayerBike().GetComponent<CarController>().BikeCategory;
                txtBestTimeValue.text = PlayerPrefs.GetFloat(bestTimeKey, 0).ToString("F2") + "s";
                txtTimeValue.text = _game.getFinishRaceTime().ToString("F2") + "s";

                // This title may be overwritten just below when the win row is shown.
                if (_sendChallenge)
                {
                    LabelGameOver.text = LanguageSettings.GetString("txtChallengeSended");
                }

                // The win-or-lose row appears in every race mode except the local challenge mode
                // when no challenge is being played. A loss puts zero coins in the checkpoint
                // money row.
                if (_game.getRaceMode() != eRaceMode.RaceFBChallengeLocal ||
                    (_game.getRaceMode() == eRaceMode.RaceFBChallengeLocal && _playChallenge))
                {
                    _winRaceObject.SetActive(true);

                    if (_game.getWinRace())
                    {
                        LabelGameOver.text = LanguageSettings.GetString("txtYouWon");
                        _scoreCheckpointsCoins = ScoresManager.Instance.Coins.WinRace;
                    }
                    else
                    {
                        LabelGameOver.text = LanguageSettings.GetString("txtYouLose");
                        _scoreCheckpointsCoins = 0;
                    }
                }
                else
                {
                    _winRaceObject.SetActive(false);
                }
            }
            else
            {
                // Outside races the checkpoint row shows the checkpoint count and its coins; in
                // races the same row carries the win-race label and coins.
                LabelCheckPoint.text = LanguageSettings.GetString("txtCheckpoints");
                LabelGameOver.text = LanguageSettings.GetString("txtGameOver");
                _scoreCheckPoints = ScoresManager.Instance.Checkpoints.ToString("n0");
                _scoreCheckpointsCoins = ScoresManager.Instance.Coins.Checkpoints;
            }

            _totalscore = ScoresManager.Instance.Score.Total;
            _scoreCoins = ScoresManager.Instance.Coins.Total;

            // A new record is saved at once, before the labels are filled, so txtRecord shows the
            // new value on either branch.
            if (_totalscore > Configuration.Instance.Scores.getHighScore())
            {
                Configuration.Instance.Scores.setHighScore(_totalscore);
                txtRecord.text = _totalscore.ToString("n0");
            }
            else
            {
                txtRecord.text = Configuration.Instance.Scores.getHighScore().ToString("n0");
            }

            // Distance is divided by 1000, so 12345 becomes "12.3 Km"; the n formats add group
            // separators for the current culture.
            InfoLabelDistance.text = (ScoresManager.Instance.Distance / 1000f).ToString("n1") + " Km";
            InfoLabelOppositeDistance.text = ScoresManager.Instance.BadDirectionSeconds.ToString("n1") + " s";
            InfoLabelHighSpeedTime.text = ScoresManager.Instance.HighSpeedTime.ToString("n1") + "s";
            InfoLabelOverTakes.text = ScoresManager.Instance.Overtakes.ToString("n0");

            InfoLabelCheckpoints.text = _scoreCheckPoints;
            InfoLabelWeather.text = GetWeatherString();

            MoneyLabelDistance.text = ScoresManager.Instance.Coins.Distance.ToString("n0");
            MoneyLabelOppositeDistance.text = ScoresManager.Instance.Coins.BadDirectionSeconds.ToString("n0");
            MoneyLabelHighSpeedTime.text = ScoresManager.Instance.Coins.HighSpeedSeconds.ToString("n0");
            MoneyLabelOverTakes.text = ScoresManager.Instance.Coins.Overtakes.ToString("n0");
            
            MoneyLabelCheckpoints.text = _scoreCheckpointsCoins.ToString("n0");
            MoneyLabelWeather.text = ScoresManager.Instance.Coins.Weather.ToString("n0");

            // Floored so that fractional scores never show.
            LabelScore.text = Mathf.FloorToInt(_totalscore).ToString("n0");
            LabelMoney.text = Mathf.FloorToInt(_scoreCoins).ToString("n0");

            _imgMultiplicadorCoins.SetActive(((AlbeTix.Store.Product)MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins)).IsBought());

            // reward_percent defaults to 200, which the factor 0.01 turns into a multiplier of 2,
            // shown as "x2!".
            _textBtnReward.SetText("x" + (BxWrapper.Instance.GetIntProperty("reward_percent", 200) * 0.01f).ToString("n0") + "!");
            // The multiplier offer shows twice this run's coins, so 340 coins display as "680!".
            _textBtnMultiplicadorCoins.SetText((Mathf.FloorToInt(ScoresManager.Instance.Coins.Total * 2)).ToString("n0") + "!");

            // If the multiplier is already owned, the coin animation starts as soon as the screen
            // opens.
            ShowMultiplicadorCoins();
        }

        string GetWeatherString()
        {
            string result = string.Empty;
            string strWeather = string.Empty;

            // Builds a day or night word plus a weather word: English puts the weather first, and
            // other languages put day or night first. A weather value not listed leaves the
            // weather word empty, so only the day or night word and a space remain.
            if (!Configuration.Instance.getNightMode())
                result = LanguageSettings.GetString("txtDay");
            else
                result = LanguageSettings.GetString("txtNight");

            switch (WeatherController.Instance.GetWeather())
            {
                case eWeather.cleared:
                    strWeather = LanguageSettings.GetString("txtCleared");
                    break;
                case eWeather.storm:
                    strWeather = LanguageSettings.GetString("txtStormy");
                    break;
                case eWeather.fog:
                    strWeather = LanguageSettings.GetString("txtCloudy");
                    break;
                case eWeather.snow:
                    strWeather = LanguageSettings.GetString("txtSnowy");
                    break;
                default:
                    break;
            }

            if(LanguageSettings.currenLanguage == SystemLanguage.English)
                return strWeather + " " + result;
            else
                return result + " " + strWeather;
        }
        
        void ShowMultiplicadorCoins()
        {
            // Only animates the money label by the purchased multiplier; no coins are given here.
            if (((AlbeTix.Store.Product)MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins)).IsBought())
                StartCoroutine(iShowDoubleReward(ScoresManager.Instance.MultiplicadorCoinsIAP));
        }

        IEnumerator iShowPushiap()
        {
            yield return new WaitForSeconds(2f);

            // Starter packs get StarterPackCallback so that a purchase can send the player to bike
            // selection; other packs open with no callback.
            eStoreId pack = PushiapManager.Instance.GetPackToPush();

            if (pack == eStoreId.StarterPack1 || pack == eStoreId.StarterPack2)
            {
                GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>().SetPack(pack, StarterPackCallback);
            }
            else
            {
                GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>().SetPack(pack);
            }

            // The footer comes back once the offer is open, undoing the hide done in Start.
            _footerButtons.SetActive(true);
        }

        IEnumerator iShowRate()
        {
            yield return new WaitForSeconds(2f);
            GuiManager.Instance.AddGui("UiRate");
            _footerButtons.SetActive(true);
        }

        void StarterPackCallback(bool p)
        {
            // On a completed purchase every GUI is destroyed and the main menu opens on bike
            // selection.
            if (p)
            {
                GuiManager.Instance.DestroyAllGui();
                GuiManager.Instance.FirstGui = "UiMotoSelection";
                Game.Instance.goMainMenu(true);                
            }
        }

        public void goRestart()
        {
            // The full-screen ad and the log run on every press, before the _enabled gate is
            // checked.
            Adunion4Unity.Instance.ShowFullScreenAd("32");
            Adunion4Unity.Instance.logInformation("### button-uigameover-restart");

            if (_enabled && !_sendChallenge)
            {
                _enabled = false;
                SoundControllerUI.Instance.playScrollSound();
                _footerButtons.SetActive(false);

                // Playing a challenge needs the server. On success, the player is set to send a
                // challenge back to Player1's FacebookId and then restarts. On failure, the gate
                // and footer are restored so the player can try again.
                if (_playChallenge)
                {
                    UnityEngine.Object.FindObjectOfType<UIServerChallengeCheck>().CheckServer(delegate(bool serverOk)
                    {
                        if (serverOk)
                        {
                            GhostBikeManager ghostBikeManager = Main.Instance.GhostBikeManager;
                            ghostBikeManager.SetSendChallenge(ghostBikeManager.Challenge.Player1.PlayerIdCollection.FacebookId, ghostBikeManager.IsRandomPlayer);
                            // Players of either spender stat type restart directly; all others go
                            // through OnLose, which is handed goRestarCallback.
                            if (_PlayerStatType == ePlayerStatType.lowNPSpenders || _PlayerStatType == ePlayerStatType.highNPSpenders)
                            {
                                goRestarCallback();
                            }
                            else
                            {
                                BxWrapper.Instance.OnLose(goRestarCallback);
                            }
                        }
                        else
                        {
                            _enabled = true;
                            _footerButtons.SetActive(true);
                        }
                    });
                }
                else if (_PlayerStatType == ePlayerStatType.lowNPSpenders || _PlayerStatType == ePlayerStatType.highNPSpenders)
                {
                    goRestarCallback();
                }
                else
                {
                    BxWrapper.Instance.OnLose(goRestarCallback);
                }

                NortaVoController.Instance.ButtonPress("GoRestart");
            }
        }

        void goRestarCallback()
        {
            // A local ghost race restarts against a fresh ghost. After the server check, a ghost
            // at the quickmatch level is chosen and its weather and night setting are applied to
            // the next race. The searching screen then runs before loading and restart.
            if (_gameMode == eGameMode.Race && _game.RaceMode == eRaceMode.RaceGhostLocal)
            {
                UnityEngine.Object.FindObjectOfType<UIServerChallengeCheck>().CheckServer(delegate(bool serverOk)
                {
                    if (serverOk)
                    {
                        GuiManager.Instance.DestroyGui(gameObject);

                        GhostBike ghostBikeLocal = Main.Instance.GhostBikeManager.GetGhostBikeLocal(Configuration.Instance.GetQuickmatchLevel(), true);
                        Debug.Log("gbike name " + ghostBikeLocal.PlayerName);

                        Configuration.Instance.SetWeatherRaceMode(ghostBikeLocal.Weather);
                        Configuration.Instance.SetNightRaceMode(ghostBikeLocal.Night);

                        GuiManager.Instance.ChangeGui("UiSearchingPlayers").GetComponent<UiSearchingPlayers>().SetProperties(5f, 8f, ghostBikeLocal, delegate
                        {
                            GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                            _game.goRestart(true);
                        });
                    }
                    else
                    {
                        _enabled = true;
                        _footerButtons.SetActive(true);
                    }
                });
            }
            else
            {
                // Every other mode tears down this screen and restarts at once.
                GuiManager.Instance.DestroyGui(base.gameObject);
                _game.goRestart(true);
            }
        }

        public void goMainMenu()
        {
            // The video ad and its callback are set on every press, so a completed video grants
            // 150 coins even though navigation below is gated.
            Adunion4Unity.Instance.ShowVideoAd("33");
            AdVedioCallBack.Instance.SetCallback(b => { if (b) MyStore.Instance.GiveCoins(150, eCurrency.coin1); });
            Adunion4Unity.Instance.logInformation("### button-uigameover-menu");

            if (_enabled)
            {
                _enabled = false;
                SoundControllerUI.Instance.playScrollSound();

                _footerButtons.SetActive(false);

                // Same spender rule as restart: either spender type leaves at once, and the rest
                // pass through OnLose with goMainMenuCallback.
                if (_PlayerStatType == ePlayerStatType.lowNPSpenders || _PlayerStatType == ePlayerStatType.highNPSpenders)
                {
                    goMainMenuCallback();
                }
                else
                {
                    BxWrapper.Instance.OnLose(goMainMenuCallback);
                }

                NortaVoController.Instance.ButtonPress("GoMainMenu");
            }
        }

        void goMainMenuCallback()
        {
            // Returns to the screen stored under returnScreen, or to bike selection when none is
            // stored.
            string returnScreen = PlayerPrefs.GetString("returnScreen", "UiMotoSelection");
            GuiManager.Instance.FirstGui = returnScreen;
            _game.goMainMenu(true);
        }

        public void goDoubleReward()
        {
            Adunion4Unity.Instance.logInformation("### button-uigameover-dublereward");

            // _enabled is not cleared here, but the callback sets it to true whatever the outcome.
            if (_enabled)
            {
                SoundControllerUI.Instance.playScrollSound();
                Adunion4Unity.Instance.ShowVideoAd("14");
                AdVedioCallBack.Instance.SetCallback(goDoubleRewardCallback);
            }

        }

        void goDoubleRewardCallback(bool value)
        {
            _enabled = true;

            if (value)
            {
                _videoViewed = true;
                // setButtons runs after _videoViewed is set, which hides the double-reward button.
                setButtons();
                Debug.Log("DoubleReward  " + _scoreCoins);
                // With reward_percent 200 the multiplier is 2 and the bonus is floor((2 - 1) ×
                // 340) = 340, so a run's 340 coins become 680. At 150 the bonus is floor(0.5 ×
                // 340) = 170. The multiplier button then offers twice the multiplied total, 340 ×
                // 2 × 2 = 1360.
                float multiplyAmount = BxWrapper.Instance.GetIntProperty("reward_percent", 200) * 0.01f;
                int coinsToAdd = Mathf.FloorToInt((multiplyAmount - 1) * _scoreCoins);
                Debug.Log("_scoreCoins " + _scoreCoins + " final coins " + coinsToAdd);
                _textBtnMultiplicadorCoins.SetText(((_scoreCoins * multiplyAmount) * 2).ToString("n0") + "!");

                MyStore.Instance.GiveCoins(coinsToAdd, eCurrency.coin1);

                // The animation recomputes the same bonus from _scoreCoins, which it raises only
                // at its end.
                StartCoroutine(iShowDoubleReward(multiplyAmount));               

                Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_reward, "UiGameOver", eAnalyticsEvent.event_reward.ToString(),
                    "WatchReward", "RewardAd", 1);

                Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_reward, eCustomDimension.rewarded_viewed, "1");
            }
            else
            {
                // A failed or skipped video shows an error popup and grants nothing.
                GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>()
                      .SetProperties(ePopUpType.Notification, LanguageSettings.GetString("txtPackRewarded"),
                                     LanguageSettings.GetString("txtRewardedError"));
            }
        }

        IEnumerator iShowDoubleReward(float rewardMultiplier)
        {
            yield return new WaitForSeconds(0.5f);

            Animator _animator = GetComponent<Animator>();
            _animator.Play("ui_game_over_reeward_coins");

            float maxtime = 2f;
            float timer = 0f;
            float amount = 0;
            // The bonus is floor((multiplier - 1) × _scoreCoins), the same formula
            // goDoubleRewardCallback grants, so a multiplier of 2 on 340 coins animates 340 extra.
            int coinsToAdd = Mathf.FloorToInt((rewardMultiplier - 1) * _scoreCoins);

            while (timer < maxtime)
            {
                timer += Time.deltaTime;

                if (timer > maxtime)
                    timer = maxtime;

                // Each frame moves amount toward the bonus by the fraction timer/maxtime, so it
                // climbs quickly at first. Clamping the timer at maxtime makes the last step land
                // exactly on the bonus.
                amount = Mathf.Lerp(amount, coinsToAdd, (timer / maxtime));

                LabelMoney.text = Mathf.FloorToInt(_scoreCoins + amount).ToString("n0");

                yield return null;
            }

            // _scoreCoins takes the bonus only after the animation, so any later reward builds on
            // the raised total.
            _scoreCoins += coinsToAdd;
            _animator.Stop();
        }
        
        void goMultiplicadorCoinsCallback(bool p)
        {
            _enabled = true;

            if (p)
            {
                // After the purchase, setButtons sees the product as bought and hides the
                // multiplier button.
                setButtons();
                _imgMultiplicadorCoins.SetActive(((AlbeTix.Store.Product)MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins)).IsBought());
                // Grants the run's coin total once more. The animation then uses
                // MultiplicadorCoinsIAP as its own multiplier.
                MyStore.Instance.GiveCoins(_scoreCoins, eCurrency.coin1);
                ShowMultiplicadorCoins();
            }
        }

        public void goMultiplicadorCoins()
        {
            Adunion4Unity.Instance.logInformation("### button-uigameover-multiplicadorcoin");

            if (_enabled)
            {
                SoundControllerUI.Instance.playScrollSound();
                // The purchase screen reports back through goMultiplicadorCoinsCallback; _enabled
                // is not cleared here.
                GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>()
                     .SetPack(eStoreId.MultiplicadorCoins, goMultiplicadorCoinsCallback);
            }
        }
    }
}
