/*
 * Keeps one run's score counters, fed by GameMessenger events, and turns them every frame into a
 * points breakdown and a coins breakdown. Init reads the game configuration and remote integer
 * properties, resets the counters, picks the race win reward and sets the weather and night bonus.
 * Start runs Init and then subscribes the handlers, and an initIngame message runs Init again. The
 * handlers only add to counters, some of them only above a speed threshold. CalcScores rebuilds
 * _score from those counters and then _coins from _score, using the percentage for the current
 * game mode.
 */
using UnityEngine;
using AlbeTix;
using AlbeTix.Store;

public class ScoresManager : MonoBehaviour
{

    /// <summary>
    /// Filled on first access to Instance and kept after that.
    /// </summary>
    private static ScoresManager _instance = null;

    /// <summary>
    /// Points per counted overtake. CalcScores multiplies the overtake count by this value.
    /// </summary>
    [SerializeField()]
    private int _baseScoreOverTake = 100;

    [SerializeField()]
    private int _baseScoreHighSpeedTime = 100;

    /// <summary>
    /// Points per metre of accumulated distance.
    /// </summary>
    [SerializeField()]
    private int _baseScoreDistance = 1;

    [SerializeField()]
    private int _baseScorBadDirectionTime = 100;

    /// <summary>
    /// Added to the checkpoint multiplier once per checkpoint outside race mode, so 3 checkpoints
    /// give 0.3.
    /// </summary>
    [SerializeField()]
    private float _baseScoreMultiplierCheckpoint = 0.1f;

    /// <summary>
    /// Fixed win scores for races against the AI, chosen by AI level in Init.
    /// </summary>
    [SerializeField()]
    private int _baseScoreWinRaceBasic = 1000;

    [SerializeField()]
    private int _baseScoreWinRaceMedium = 2000;

    [SerializeField()]
    private int _baseScoreWinRaceHard = 5000;

    [SerializeField()]
    private int _baseScoreWinRaceExtreme = 10000;

    /// <summary>
    /// Percentages (2 means 2%) that CoeficienteScoreCoins turns into a points-to-coins factor for
    /// each game mode. Init can replace them with remote properties.
    /// </summary>
    [SerializeField()]
    private int _PorcentajeScoreCoinsRace = 2;

    [SerializeField()]
    private int _PorcentajeScoreCoinsOneWay = 2;

    [SerializeField()]
    private int _PorcentajeScoreCoinsTwoWay = 2;

    /// <summary>
    /// Fallback values passed with the coins_win_* property lookups in getWinRaceReward.
    /// </summary>
    [SerializeField()]
    private int _baseScoreWinBronze = 600;

    [SerializeField()]
    private int _baseScoreWinSilver = 1500;

    [SerializeField()]
    private int _baseScoreWinGold = 3000;

    /// <summary>
    /// Holds the same breakdown for points (_score) and for coins (_coins). Total is the sum of the
    /// other fields.
    /// </summary>
    public struct sScore
    {
        public int Distance;
        public int Overtakes;
        public int HighSpeedSeconds;
        public int BadDirectionSeconds;
        public int Checkpoints;
        public int WinRace;
        /// <summary>
        /// Bonus computed from the weather and night multiplier. It is 0 when distance isn't
        /// tracked.
        /// </summary>
        public int Weather;
        public int Total;
    }

    /// <summary>
    /// Raw counters for the current run. Init resets them and the message handlers add to them.
    /// </summary>
    private float _distanceMts = 0f;
    private int _overtakes = 0;
    private float _highSpeedSeconds = 0f;
    private int _checkpoints = 0;
    private float _badDirectionSeconds = 0f;
    private bool _winRace = false;
    /// <summary>
    /// False in local ghost races and challenge races. Distance messages are then ignored and no
    /// weather bonus applies.
    /// </summary>
    private bool _computeDistance = true;

    private bool _modoRace = false;
    private bool _modoGhost = false;

    /// <summary>
    /// Category of the opponent in ghost and challenge races, set only by Init.
    /// </summary>
    private eBikeCategory _bikeCategory;

    /// <summary>
    /// Largest high-speed total reached since Init.
    /// </summary>
    private float _lastHighSpeedTime = 0f;

    /// <summary>
    /// Recomputed in each non-race CalcScores as checkpoints times the per-checkpoint step.
    /// </summary>
    private float _checkpointsScoreMultiplier = 0f;
    /// <summary>
    /// Win bonus, in points, added to the score once onWinRace has fired in race mode.
    /// </summary>
    private float _winRaceBaseScore = 0f;
    private float _winRaceScore = 0f;
    /// <summary>
    /// Sum of the night bonus (0.2) and the weather bonus (0.3 for storm, 0.1 for fog or snow).
    /// Night with a storm gives 0.5.
    /// </summary>
    private float _weatherBonusMultiplier = 0f;

    /// <summary>
    /// Both structs are rewritten every frame by CalcScores.
    /// </summary>
    private sScore _score;
    private sScore _coins;
    
    /// <summary>
    /// Finds the scene's ScoresManager lazily and caches it. It returns null if none exists.
    /// </summary>
    public static ScoresManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = GameObject.FindObjectOfType(typeof(ScoresManager)) as ScoresManager;

            return _instance;
        }
    }

    /// <summary>
    /// Called from Start and again on each initIngame message, so every run starts from zeroed
    /// counters and current configuration.
    /// </summary>
    private void Init()
    {
        // Each lookup passes the current field value as the second argument, so the inspector
        // value serves as the fallback.
        _PorcentajeScoreCoinsOneWay = BxWrapper.Instance.GetIntProperty("PercentScoreCoinsOneWay", _PorcentajeScoreCoinsOneWay);
        _PorcentajeScoreCoinsTwoWay = BxWrapper.Instance.GetIntProperty("PercentScoreCoinsTwoWay", _PorcentajeScoreCoinsTwoWay);
        _PorcentajeScoreCoinsRace = BxWrapper.Instance.GetIntProperty("PercentScoreCoinsRace", _PorcentajeScoreCoinsRace);

        _winRace = false;
        _overtakes = 0;
        _highSpeedSeconds = 0f;
        _lastHighSpeedTime = 0f;
        _distanceMts = 0f;
        _badDirectionSeconds = 0f;
        _checkpoints = 0;
        _winRaceScore = 0f;
        // Login reward base, later scaled by GetLoginReward. It stays 0 until Init has run.
        _loginRewardCoins = BxWrapper.Instance.GetIntProperty("reward_percent", 1000);
        

        _winRaceBaseScore = 0f;

		// Only race mode gives a win bonus. Other modes use checkpoints in CalcScores instead.
		_modoRace = Configuration.Instance.getGameMode() == eGameMode.Race;

        if (_modoRace)
        {
            eRaceMode raceMode = Configuration.Instance.getRaceMode();
            GhostBikeManager ghostBikeManager = Main.Instance.GhostBikeManager;

            // Only ghost races and challenges that are actually played pay a category-based win
            // reward; other race modes keep 0 unless they are RaceIA.
            if (raceMode == eRaceMode.RaceGhostLocal || (raceMode == eRaceMode.RaceFBChallenge && ghostBikeManager.PlayChallenge))
            {
                // Category of the local player's configured bike, read from its prefab's
                // CarController.
                eBikeCategory multiplayerBikeCategory = PrefabsList.Instance.getBike(
                    Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory;

                if (raceMode == eRaceMode.RaceFBChallenge)
                {
                    // The opponent category comes from the challenge ghost or from the quickmatch
                    // level, depending on the race mode.
                    _bikeCategory = ghostBikeManager.GetGhostBikeWebService(false).Category;
                }
                else
                {
                    _bikeCategory = Configuration.Instance.GetQuickmatchLevel();
                }

                // getWinRaceReward gives a coin amount. Dividing by the race coin coefficient
                // turns it into points, and CalcScores multiplies it back. With 2%, 600 becomes
                // about 30000 points, which converts back to roughly 600 coins.
                _winRaceBaseScore = getWinRaceReward(multiplayerBikeCategory, _bikeCategory);

                _winRaceBaseScore = _winRaceBaseScore / CoeficienteScoreCoins;
            }
            // Racing the AI pays a fixed win score by AI level; an unlisted level leaves it at 0.
            if (raceMode == eRaceMode.RaceIA)
            {
                switch (Configuration.Instance.getIALevel())
                {
                    case eIALevel.Easy:
                        _winRaceBaseScore = BaseScoreWinRaceBasic;
                        break;
                    case eIALevel.Normal:
                        _winRaceBaseScore = BaseScoreWinRaceMedium;
                        break;
                    case eIALevel.Hard:
                        _winRaceBaseScore = BaseScoreWinRaceHard;
                        break;
                    case eIALevel.Extreme:
                        _winRaceBaseScore = BaseScoreWinRaceExtreme;
                        break;
                }

            }
        }

        // These two flags repeat the race-mode checks above to decide whether distance is tracked.
        bool _multiplayerMode = Configuration.Instance.getGameMode() == eGameMode.Race 
            && Configuration.Instance.getRaceMode() == eRaceMode.RaceGhostLocal;

        bool _mpMode = Configuration.Instance.getGameMode() == eGameMode.Race
            && Configuration.Instance.getRaceMode() == eRaceMode.RaceFBChallenge;

        _computeDistance = !_multiplayerMode && !_mpMode;

        if ( _computeDistance )
        {
            // The weather multiplier is only recomputed when distance is tracked. CalcScores
            // ignores it otherwise.
            float preNightBonusMultipier = 0f;
            float weatherBonusMultipier = 0f;
            if (Configuration.Instance.getNightMode())
            {
                preNightBonusMultipier = 0.2f;
            }

            switch (Configuration.Instance.getWeather())
            {
                case eWeather.storm:
                    weatherBonusMultipier = 0.3f;
                    break;
                case eWeather.fog:
                    weatherBonusMultipier = 0.1f;
                    break;
                case eWeather.snow:
                    weatherBonusMultipier = 0.1f;
                    break;
                default:
                    break;
            }

            _weatherBonusMultiplier = weatherBonusMultipier + preNightBonusMultipier;
        }
    }

    /// <summary>
    /// The opponent category picks the base reward (bronze property for initial and bronze
    /// opponents, then silver, then gold), and the local category scales it. A weaker local bike
    /// earns more, so a gold opponent beaten on silver with the 3000 default gives 4500. Categories
    /// that aren't listed give 0.
    /// </summary>
    public float getWinRaceReward(eBikeCategory pLocalUserCategoryy, eBikeCategory pOponentCategory)
    {
        float _winRewardScore = 0f;

        switch (pOponentCategory)
        {
            case eBikeCategory.initial:
                switch (pLocalUserCategoryy)
                {
                    case eBikeCategory.initial:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze);
                        break;
                    case eBikeCategory.bronze:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze);
                        break;
                    case eBikeCategory.silver:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze) * 0.75f;
                        break;
                    case eBikeCategory.gold:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze) * 0.5f;
                        break;
                    default:
                        break;
                }
                // Only an initial-category opponent halves the result. A silver local bike against
                // it gives 600 × 0.75 × 0.5 = 225.
                _winRewardScore *= 0.5f;
                break;
            case eBikeCategory.bronze:
                switch (pLocalUserCategoryy)
                {
                    case eBikeCategory.initial:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze);
                        break;
                    case eBikeCategory.bronze:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze);
                        break;
                    case eBikeCategory.silver:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze) * 0.75f;
                        break;
                    case eBikeCategory.gold:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_bronze", _baseScoreWinBronze) * 0.5f;
                        break;
                    default:
                        break;
                }
                break;
            case eBikeCategory.silver:
                switch (pLocalUserCategoryy)
                {
                    case eBikeCategory.initial:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_silver", _baseScoreWinSilver) * 1.5f;
                        break;
                    case eBikeCategory.bronze:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_silver", _baseScoreWinSilver) * 1.5f;
                        break;
                    case eBikeCategory.silver:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_silver", _baseScoreWinSilver) * 1f;
                        break;
                    case eBikeCategory.gold:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_silver", _baseScoreWinSilver) * 0.75f;
                        break;
                    default:
                        break;
                }
                break;
            case eBikeCategory.gold:
                switch (pLocalUserCategoryy)
                {
                    case eBikeCategory.initial:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_gold", _baseScoreWinGold) * 2f;
                        break;
                    case eBikeCategory.bronze:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_gold", _baseScoreWinGold) * 2f;
                        break;
                    case eBikeCategory.silver:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_gold", _baseScoreWinGold) * 1.5f;
                        break;
                    case eBikeCategory.gold:
                        _winRewardScore = BxWrapper.Instance.GetIntProperty("coins_win_gold", _baseScoreWinGold) * 1f;
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }

        return _winRewardScore;
    }

    /// <summary>
    /// Init runs before the listeners are added, so no event reaches counters that haven't been
    /// reset.
    /// </summary>
    void Start()
    {

        Init();

        GameMessenger.AddListener(GameMessageType.initIngame, onInitIngame);
        GameMessenger.AddListener(GameMessageType.distancemts, onDistance);
        GameMessenger.AddListener(GameMessageType.overtake, onOvertake);
        GameMessenger.AddListener(GameMessageType.highspeedseconds, onHighSpeed);
        GameMessenger.AddListener(GameMessageType.checkpoint, onCheckpoint);
        GameMessenger.AddListener(GameMessageType.baddirectionseconds, onBadDirectionSeconds);
        GameMessenger.AddListener(GameMessageType.winrace, onWinRace);
        
    }

    /// <summary>
    /// Scores are recomputed every frame, so Score and Coins always reflect the latest counters.
    /// </summary>
    void Update()
    {

        CalcScores();

    }

    /// <summary>
    /// Removes exactly the seven listeners added in Start.
    /// </summary>
    void OnDestroy()
    {
        GameMessenger.RemoveListener(GameMessageType.initIngame, onInitIngame);
        GameMessenger.RemoveListener(GameMessageType.distancemts, onDistance);
        GameMessenger.RemoveListener(GameMessageType.overtake, onOvertake);
        GameMessenger.RemoveListener(GameMessageType.highspeedseconds, onHighSpeed);
        GameMessenger.RemoveListener(GameMessageType.checkpoint, onCheckpoint);
        GameMessenger.RemoveListener(GameMessageType.baddirectionseconds, onBadDirectionSeconds);
        GameMessenger.RemoveListener(GameMessageType.winrace, onWinRace);
    }

    /// <summary>
    /// Points come first and coins are then derived from the floored point values. Order matters
    /// because the coin fields read _score.
    /// </summary>
    private void CalcScores()
    {
        // Each component is floored on its own, so fractional distance or seconds are dropped.
        _score.Distance = Mathf.FloorToInt(_distanceMts * _baseScoreDistance);
        _score.Overtakes = Mathf.FloorToInt((float)(_overtakes * _baseScoreOverTake));
        _score.HighSpeedSeconds = Mathf.FloorToInt(_highSpeedSeconds * _baseScoreHighSpeedTime);
        _score.BadDirectionSeconds = Mathf.FloorToInt(_badDirectionSeconds * _baseScorBadDirectionTime);
        _score.Checkpoints = 0;
        _score.WinRace = 0;
        // The weather bonus covers the four base components only. Night with a storm (0.5) on 1000
        // distance points and 200 overtake points adds 600.
        if (_computeDistance && _weatherBonusMultiplier > 0)
        {
            _score.Weather = Mathf.FloorToInt((float)(_score.Distance + _score.Overtakes + _score.HighSpeedSeconds + _score.BadDirectionSeconds) * _weatherBonusMultiplier);
        }
        else
        {
            _score.Weather = 0;
        }
        _score.Total = _score.Distance + _score.Overtakes + _score.HighSpeedSeconds + _score.BadDirectionSeconds + _score.Weather;

        // Race mode adds the win bonus only after a win and leaves Checkpoints at 0. Other modes
        // multiply the running total by the checkpoint multiplier instead.
        if (_modoRace)
        {
            if (_winRace)
            {
                _score.WinRace = Mathf.FloorToInt(_winRaceBaseScore);
                _score.Total += _score.WinRace;
            }
        }
        else
        {
            // With 3 checkpoints and a 0.1 step, a total of 1000 gains 300 and becomes 1300.
            _checkpointsScoreMultiplier = _checkpoints * _baseScoreMultiplierCheckpoint;
            _score.Checkpoints = Mathf.FloorToInt((float)_score.Total * _checkpointsScoreMultiplier);
            _score.Total += _score.Checkpoints;
        }

        // Each coin component is floored separately, so the coin total can be a little below the
        // point total times the coefficient. At 2%, 1234 distance points give 24 coins.
        _coins.Distance = Mathf.FloorToInt((float)_score.Distance * (CoeficienteScoreCoins));
        _coins.Overtakes = Mathf.FloorToInt((float)_score.Overtakes * (CoeficienteScoreCoins));
        _coins.HighSpeedSeconds = Mathf.FloorToInt((float)_score.HighSpeedSeconds * (CoeficienteScoreCoins));
        _coins.BadDirectionSeconds = Mathf.FloorToInt((float)_score.BadDirectionSeconds * (CoeficienteScoreCoins));
        _coins.Checkpoints = Mathf.FloorToInt((float)_score.Checkpoints * (CoeficienteScoreCoins));
        _coins.WinRace = Mathf.FloorToInt((float)_score.WinRace * (CoeficienteScoreCoins));

        if (_computeDistance && _weatherBonusMultiplier > 0)
        {
            // Unlike the points bonus, the coins weather bonus also includes the checkpoint and
            // win-race coins.
            _coins.Weather = Mathf.FloorToInt((float)(_coins.Distance + _coins.Overtakes + _coins.HighSpeedSeconds + _coins.BadDirectionSeconds + _coins.Checkpoints + _coins.WinRace) * _weatherBonusMultiplier);
        }
        else
        {
            _coins.Weather = 0;
        }

        _coins.Total = _coins.Distance + _coins.Overtakes + _coins.HighSpeedSeconds + _coins.BadDirectionSeconds + _coins.Checkpoints + _coins.WinRace + _coins.Weather;
    }

    /// <summary>
    /// Re-initialises at the start of each in-game session while keeping the same listeners.
    /// </summary>
    private void onInitIngame()
    {
        Init();
    }

    /// <summary>
    /// Distance reported while distance isn't tracked is discarded, not stored for later.
    /// </summary>
    private void onDistance(int i)
    {
        if (_computeDistance)
        {
            _distanceMts += (float)i;
        }
    }

    private void onOvertake(int i)
    {
        // Overtakes count only while the player's speed is above the overtake minimum.
        if (Game.Instance.getPlayerBikeController().Speedometer.KPH > Common.Score_OvertakeMinVel)
        {
            _overtakes += i;
        }
    }

    private void onHighSpeed(int i)
    {
        if (Game.Instance.getPlayerBikeController().Speedometer.KPH > Common.Score_HighSpeedMinVel)
        {
            _highSpeedSeconds += i;

            // Keeps LastHighSpeedTime equal to the largest accumulated high-speed total.
            if (_highSpeedSeconds >= LastHighSpeedTime)
            {
                _lastHighSpeedTime = _highSpeedSeconds;
            }
        }
    }

    private void onCheckpoint()
    {
        _checkpoints++;
    }

    private void onWinRace()
    {
        _winRace = true;
    }

    private void onBadDirectionSeconds(int i)
    {
        // Wrong-direction seconds count only above 120 KPH.
        if (Game.Instance.getPlayerBikeController().Speedometer.KPH > 120)
        {
            _badDirectionSeconds += i;
        }
    }



    public int Overtakes
    {
        get
        {
            return _overtakes;
        }
    }

    /// <summary>
    /// Reset to 0 by Init.
    /// </summary>
    public float LastHighSpeedTime
    {
        get
        {
            return _lastHighSpeedTime;
        }
    }

    public float Distance
    {
        get
        {
            return _distanceMts;
        }
    }

    public float HighSpeedTime
    {
        get
        {
            return _highSpeedSeconds;
        }
    }

    public int Checkpoints
    {
        get
        {
            return _checkpoints;
        }
    }

    /// <summary>
    /// Converts the current mode's percentage to a factor, so 2 becomes 0.02. Game modes other than
    /// OneWay, TwoWay and Race give 0.
    /// </summary>
    public float CoeficienteScoreCoins
    {
        get
        {
            float coeficienteScore = 0;
            switch (Configuration.Instance.getGameMode())
            {
                case eGameMode.OneWay:
                    coeficienteScore = _PorcentajeScoreCoinsOneWay * 0.01f;
                    break;
                case eGameMode.TwoWay:
                    coeficienteScore = _PorcentajeScoreCoinsTwoWay * 0.01f;
                    break;
                case eGameMode.Race:
                    coeficienteScore = _PorcentajeScoreCoinsRace * 0.01f;
                    break;
                default:
                    break;
            }
            return coeficienteScore;
        }
    }

    /// <summary>
    /// Returns 2 when the coin multiplier store product is bought and 1 otherwise. The store is
    /// queried on every read.
    /// </summary>
    public float MultiplicadorCoinsIAP
    {
        get
        {
            float multiplicadorCoins = 1;

            Product productoX2 = (Product)MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins);

            if (productoX2.IsBought())
            {
                multiplicadorCoins *= 2f;
            }

            return multiplicadorCoins;
        }
    }

    public float BadDirectionSeconds
    {
        get
        {
            return _badDirectionSeconds;
        }
    }

    public float CheckpointsScoreMultiplier
    {
        get
        {
            return _checkpointsScoreMultiplier;
        }
    }

    public float BaseScoreMultiplierCheckpoint
    {
        get
        {
            return _baseScoreMultiplierCheckpoint;
        }
    }

    public int BaseScoreWinRaceBasic
    {
        get
        {
            return _baseScoreWinRaceBasic;
        }
    }

    public int BaseScoreWinRaceMedium
    {
        get
        {
            return _baseScoreWinRaceMedium;
        }
    }

    public int BaseScoreWinRaceHard
    {
        get
        {
            return _baseScoreWinRaceHard;
        }
    }

    public int BaseScoreWinRaceExtreme
    {
        get
        {
            return _baseScoreWinRaceExtreme;
        }
    }

    /// <summary>
    /// Returns a copy of the struct, so callers can't change the stored score.
    /// </summary>
    public ScoresManager.sScore Score
    {
        get
        {
            return _score;
        }
    }

    public ScoresManager.sScore Coins
    {
        get
        {
            return _coins;
        }
    }

    /// <summary>
    /// Set only in Init, from the reward_percent property with 1000 as fallback.
    /// </summary>
    private int _loginRewardCoins;

    /// <summary>
    /// Scales the login reward by the purchase multiplier and floors it, so 1000 becomes 2000 when
    /// the product is bought.
    /// </summary>
    public int GetLoginReward()
    {
        return Mathf.FloorToInt(_loginRewardCoins * MultiplicadorCoinsIAP);
    }
}
