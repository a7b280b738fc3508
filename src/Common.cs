/*
 * Holds the game's shared constants: unit conversions, road and lane layout, speed thresholds for
 * scoring, quests and achievements, store and cross-promotion links, shop pack sizes, notification
 * names, save-file paths and the PlayerPrefs key names that Configuration and TimeConfiguration
 * read and write. Every member is a compile-time const, so each value is copied into the code that
 * uses it, and nothing here holds state.
 */
using UnityEngine;

public class Common
{
	/// <summary>
	/// Constantes de conversión entre unidades de medida.
	/// </summary>
	public const float KPHtoMS = 0.2777778f;
	/// <summary>
	/// MStoKPH is 3.6, and KPHtoMS above is its inverse, 1/3.6. For example, 100 km/h times
	/// 0.2777778 is about 27.78 m/s, and 27.78 times 3.6 gives back about 100 km/h.
	/// </summary>
	public const float MStoKPH = 3.6f;
	
	/// <summary>
	/// Coeficiente upgrade utilizado en la configuración de las Bikes
	/// </summary>
	public const float cCoeficienteUpgrade = 0.1f;
	public const int cMaxUpgrade = 3;

	/// <summary>
	/// Longitud de la road para opciones de configuración.
	/// </summary>
	public const int cLargoRoad = 200;
	public const float PosicionInicial = 50;
	
	/// <summary>
	/// Ancho de la carretera
	/// </summary>
	public const float AnchoRoad = 10;
	/// <summary>
	/// Cantidad de carriles
	/// </summary>
	public const int CantidadCarriles = 4;
	
	/// <summary>
	/// Velocidad inicial de todos los vehículos
	/// </summary>
	public const int VelocidadMinimaKPH = 20;
	
	/// <summary>
	/// Color minimo y máximo para la curva HUE del efecto nitro
	/// </summary>
	public const float MaxColorValue = 0.7f;
	public const float MinColorValue = 0.0f;
	/// <summary>
	/// Recarga del nitro
	/// </summary>
	public const float NitroRecarga = 0.1f; 
	
	//Link de descarga de la full version. (ANDROID).
	public const string urlRate = "https://play.google.com/store/apps/details?id=com.example.mototrafficrace2"; 
	/// <summary>
	/// Both store links are compile-time strings, so changing either one needs a new build.
	/// </summary>
	public const string urlFullVersion = "https://play.google.com/store/apps/details?id=com.example.mototrafficrace"; 
	
	//current cross promotion
	/// <summary>
	/// The server of the cross-promotion images; GAME_CROSSPROMOTION_SERVER in the environment
	/// points it elsewhere (IxviRo.InitCrossPromotion).
	/// </summary>
	public const string CrossPromotionServer = "http://203.0.113.10";
	/// <summary>
	/// The string is built only from consts, so it is itself a compile-time constant. It is a
	/// leading 2 followed by two link and image pairs, with every field ended by '#'. Editing
	/// CrossPromotionServer changes both image addresses at once.
	/// </summary>
	public const string CrossPromotionString = "2#" +
		"https://play.google.com/store/apps/details?id=com.example.partnergame1#" + CrossPromotionServer + "/gamesfiles/crosspromotion/driveforspeed/banner/partnergame1.jpg#" + 
		"https://play.google.com/store/apps/details?id=com.example.partnergame2#" + CrossPromotionServer + "/gamesfiles/crosspromotion/driveforspeed/banner/partnergame2.jpg#";

	/// <summary>
	/// The leaderboard, achievement and quest event IDs below are kept in one place so every caller
	/// uses the same spelling. They are compared as whole strings.
	/// </summary>
	public const string IDLeaderBoard_DistanceKms = "YOUR_LEADERBOARD_ID_DISTANCE_KMS";//distance achievement.

	public const string IDAchievement_Checkpoint1 = "YOUR_ACHIEVEMENT_ID_CHECKPOINT_1";
	public const string IDAchievement_Checkpoint2 = "YOUR_ACHIEVEMENT_ID_CHECKPOINT_2";
	public const string IDAchievement_Checkpoint3 = "YOUR_ACHIEVEMENT_ID_CHECKPOINT_3";
	public const string IDAchievement_Checkpoint4 = "YOUR_ACHIEVEMENT_ID_CHECKPOINT_4";
	public const string IDAchievement_Checkpoint5 = "YOUR_ACHIEVEMENT_ID_CHECKPOINT_5";

	public const string IDAchievement_Distance10Kms = "YOUR_ACHIEVEMENT_ID_DISTANCE_10_KMS";//total distance in the game.
	public const string IDAchievement_Distance25Kms = "YOUR_ACHIEVEMENT_ID_DISTANCE_25_KMS";
	public const string IDAchievement_Distance50Kms = "YOUR_ACHIEVEMENT_ID_DISTANCE_50_KMS";
	public const string IDAchievement_Distance100Kms = "YOUR_ACHIEVEMENT_ID_DISTANCE_100_KMS";
	public const string IDAchievement_Distance500Kms = "YOUR_ACHIEVEMENT_ID_DISTANCE_500_KMS";

	/// <summary>
	/// The trailing comments give these thresholds in km/h. The matching numbers are
	/// Achievement_FirstOvertakeMinVel and Achievement_ExtremeDieVel further down.
	/// </summary>
	public const string IDAchievement_FirstOvertake = "YOUR_ACHIEVEMENT_ID_FIRST_OVERTAKE";//first overtake at more than 150km/h
	public const string IDAchievement_ExtremeDie = "YOUR_ACHIEVEMENT_ID_EXTREME_DIE";//extreme crash at more than 150km/h

	public const string IDAchievement_BuyBike = "YOUR_ACHIEVEMENT_ID_BUY_BIKE";
	public const string IDAchievement_ChangePaint = "YOUR_ACHIEVEMENT_ID_CHANGE_PAINT";

	public const string IDQuestEvent_Distance100Kms = "YOUR_QUEST_EVENT_ID_DISTANCE_100_KMS";//quest distance
	public const string IDQuestEvent_Overtake = "YOUR_QUEST_EVENT_ID_OVERTAKE";//overtake more than 150km/h
	public const string IDQuestEvent_BadDirectionOvertake = "YOUR_QUEST_EVENT_ID_BAD_DIRECTION_OVERTAKE";//overtake in the bad direction at more than 150km/h
	public const string IDQuestEvent_HighSpeedSeconds = "YOUR_QUEST_EVENT_ID_HIGH_SPEED_SECONDS";
	public const string IDQuestEvent_BadDirectionSeconds = "YOUR_QUEST_EVENT_ID_BAD_DIRECTION_SECONDS";
	public const string IDQuestEvent_Checkpoint = "YOUR_QUEST_EVENT_ID_CHECKPOINT";
	public const string IDQuestEvent_Checkpoint5 = "YOUR_QUEST_EVENT_ID_CHECKPOINT_5";
	public const string IDQuestEvent_NightCheckpoint5 = "YOUR_QUEST_EVENT_ID_NIGHT_CHECKPOINT_5";
	public const string IDQuestEvent_WinRace = "YOUR_QUEST_EVENT_ID_WIN_RACE";//first positon in the race
	public const string IDQuestEvent_WinNightRace = "YOUR_QUEST_EVENT_ID_WIN_NIGHT_RACE";

	/// <summary>
	/// The IDQuest_ names are a separate set from the IDQuestEvent_ strings above. Nothing here
	/// maps one set onto the other.
	/// </summary>
	public const string IDQuest_checkpoint_5 = "checkpoint_5";
	public const string IDQuest_checkpoint_5_night = "checkpoint_5_night";
	public const string IDQuest_drive_100_km = "drive_100_km";
	public const string IDQuest_drive_60_seconds_reverse = "drive_60_seconds_reverse";
	public const string IDQuest_hi_speed_drive = "hi_speed_drive";
	public const string IDQuest_make_30_checkpoints = "make_30_checkpoints";
	public const string IDQuest_make_30_reverse_overtakes = "make_30_reverse_overtakes";
	public const string IDQuest_make_50_overtakes = "make_50_overtakes";
	public const string IDQuest_win_10_night_races = "win_10_night_races";
	public const string IDQuest_win_10_races = "win_10_races";

	/// <summary>
	/// The speed thresholds are in km/h, matching the 150 km/h named in the comments above. The
	/// score thresholds are lower (100 and 120), and the high-speed quests are higher (200).
	/// </summary>
	public const int Achievement_ExtremeDieVel = 150;
	public const int Achievement_FirstOvertakeMinVel = 150;
	public const int Score_OvertakeMinVel = 100;
	public const int Score_HighSpeedMinVel = 120;
	public const int Quest_OvertakeMinVel = 150;
	public const int Quest_BadDirectionOvertakeMinVel = 150;
	public const int Quest_HighSpeedMinVel = 200;
	public const int Quest_BadDirectionHighSpeedMinVel = 200;
	/// <summary>
	/// The 5 here matches the checkpoint_5 and checkpoint_5_night quest names.
	/// </summary>
	public const int Quest_CheckpointX = 5;
	public const int Quest_NightCheckpointX = 5;

	public const int RewardPercent = 200;
	
	/// <summary>
	/// Coin amounts credited by each shop pack; the starter packs also grant the listed number of
	/// bikes and drivers.
	/// </summary>
	public const int PackOneCoins = 15000;
	public const int PackTwoCoins = 66000;
	public const int PackThreeCoins = 138000;
	public const int PackFourCoins = 360000;
	public const int PackRewardedCoins = 150;
	public const int StarterPack1_Bikes = 1;
	public const int StarterPack1_Drivers = 1;
	public const int StarterPack1_Coins = 25000;
	public const int StarterPack2_Bikes = 2;
	public const int StarterPack2_Drivers = 2;
	public const int StarterPack2_Coins = 60000;
	public const int RevivesLivesPack = 150;
	
	public const int ReviveLivesCost = 1;
	public const int ReviveUiTime = 5;
	public const int ReviveShowBuyTimes = 5;
	public const int ReviveShowRewardedPlayedTimes = 1;
	/// <summary>
	/// These three are counts of hours; with 48 and 24, the gap between starter-pack offers is
	/// twice the offer's length.
	/// </summary>
	public const int StarterPackNextPushHours = 48;
	public const int StarterPackDurationHours = 24;
	public const int PushIapNextHours = 12;
	
	//Multiplicador de monedas.
	public const int MultiplicadorCoins = 2;

    /// <summary>
    /// Notification identifiers; a sender and a receiver only match when they use the same string.
    /// </summary>
    public const string NotificationStarterPack = "NotificationStarterPack";
    public const string NotificationDailyGift = "NotificationDailyGift";
    public const string NotificationInactivity = "NotificationInactivity";
    public const string NotificationChallenged = "NotificationChallenged";
    public const string NotificationChallengeFinished = "NotificationChallengeFinished";

	//Variables de grabación
	public const string keyCar = "C";
	/// <summary>
	/// These values are PlayerPrefs key names, so changing one leaves data already saved under the
	/// old name unread. keyCar is just "C". The per-bike keys built in Configuration.addCarKeys
	/// also start with C but always add an index and an underscore, so they never equal it.
	/// </summary>
	public const string keyScoreDistance = "ScoreDistance";
	public const string keyHighScore = "HighScore";
	public const string keyPlayedTime = "GPSPlayedTime";
	public const string keyLastGGPSSave = "LastGPSSave";
	public const string keyFreeColor = "FreeColor";
	public const string keyFreeBike = "FreeBike";
	public const string keyLives = "Lives";
	public const string keyFreeDriver = "keyFreeDriver";
	public const string keyDifficult = "Difficult";
	public const string keyLanguague = "Languague";
	public const string keyControls = "Controls";
	public const string keyControlSide = "ControlSide";
	public const string keyAdsEnabled = "AdsEnabled";
	public const string keyRated = "IsRatePushed";

	/// <summary>
	/// keyTutorialState is read and written by Configuration's tutorial-state methods and is copied
	/// into the cloud-save blob.
	/// </summary>
	public const string keyTutorialState = "LastTutorialState";
	public const string keyFilenameCloud = "FilenameSaved";

	/// <summary>
	/// The save paths begin with a slash so they can be appended directly to a base directory.
	/// cSaveGhostFile holds a {0} format item for string.Format.
	/// </summary>
	public const string cSaveFile = "/SavedGames/carDrivingData.txt";
	public const string cEncSaveFile = "/SavedGames/carDrivingEncData.txt";
	public const string cSaveGhostFolder = "/";
	public const string cSaveGhostFile = "ghostData{0}.txt";

	public const int cTimeToTimeOut = 15;

	//Tags de GameObject
	public const string tagMotoGameObject = "PlayerCar";
	public const string tagMotoCollider = "MotoCollider";
	public const string tagIACarCollider = "IACarCollider";

	public const string FBPreviewImageUrl = "";

	/// <summary>
	/// Configuration.GetPlayerName returns this value when no player name has been saved.
	/// </summary>
	public const string MultiplayerNoName = "NoName";

	/// <summary>
	/// The class holds only constants, so an instance carries nothing; members are reached as
	/// Common.Name.
	/// </summary>
	public Common ()
	{
	}
}
