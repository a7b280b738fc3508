/*
 * Debug panel whose methods mostly each poke one subsystem: spending category, Google Play quests
 * and achievements, game messages, coins, local notifications, quest events, ghost-bike recording
 * and playback, Facebook login and sharing, and test flags and country codes. Results are appended
 * to _textDebug. The quest and Facebook request methods use values stored earlier by their setter
 * methods. The ghost file index is shared with PlayerPrefs under "ghostfile_id".
 */
using System;
using System.IO;
using System.Text;
using AlbeTix.SDS;
using Facebook.Unity;
using NOTIFICATIONSRTTM;
using UnityEngine;
using UnityEngine.UI;

public class UiTest : MonoBehaviour
{
	[SerializeField]
	private GameObject _LOG;

	[SerializeField]
	private Text _textDebug;

	[SerializeField]
	private Text _textPlayerName;

	[SerializeField]
	private Text _textPlayerCountry;

	[SerializeField]
	private Text _textFlagTest;

	[SerializeField]
	private Image _imageFlag;

	private const int HOUR = 3600000;

	private string _questEvent;

	private int _questEventScore;

	private string _userRequestId;

	[SerializeField]
	private Image _userPicture;

	private int _idfile;

	private void Start()
	{
		_textPlayerName.text = Configuration.Instance.GetPlayerName();
		// The stored ghost file index survives restarts. The label is found by name, so the scene
		// needs an object called TextIDGhostFile.
		_idfile = PlayerPrefs.GetInt("ghostfile_id", 0);
		GameObject.Find("TextIDGhostFile").GetComponent<Text>().text = "ID " + _idfile;
	}

	private void Update()
	{
	}

	public void testChangePlayerStat()
	{
		GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType(changePlayerStatCallback);
	}

	private void changePlayerStatCallback(ePlayerStatType pValue)
	{
		string text = string.Empty;
		// Each call advances the category one step: uncategorized, noSpender, lowNPSpenders,
		// highNPSpenders, churner, then back to noSpender, so uncategorized is never reached
		// again. Any other value sets nothing and logs an empty line.
		switch (pValue)
		{
		case ePlayerStatType.uncategorized:
			GooglePlayServicesHandler.Instance.PlayerStats.SetPlayerStatType(ePlayerStatType.noSpender);
			text = "ePlayerStatType.noSpender";
			break;
		case ePlayerStatType.noSpender:
			GooglePlayServicesHandler.Instance.PlayerStats.SetPlayerStatType(ePlayerStatType.lowNPSpenders);
			text = "ePlayerStatType.lowNPSpenders";
			break;
		case ePlayerStatType.lowNPSpenders:
			GooglePlayServicesHandler.Instance.PlayerStats.SetPlayerStatType(ePlayerStatType.highNPSpenders);
			text = "ePlayerStatType.highNPSpenders";
			break;
		case ePlayerStatType.highNPSpenders:
			GooglePlayServicesHandler.Instance.PlayerStats.SetPlayerStatType(ePlayerStatType.churner);
			text = "ePlayerStatType.churner";
			break;
		case ePlayerStatType.churner:
			GooglePlayServicesHandler.Instance.PlayerStats.SetPlayerStatType(ePlayerStatType.noSpender);
			text = "ePlayerStatType.noSpender";
			break;
		}
		Debug.Log(text);
		_textDebug.text += "\n " + text;
	}

	public void testQuestsGoogle()
	{
		GooglePlayServicesHandler.Instance.Events.ShowAllQuestsUI(null, null);
	}

	public void testAchievementsGoogle()
	{
		GooglePlayServicesHandler.Instance.Achievements.ShowAchievements();
	}

	public void testgLeaderboardGoogle()
	{
		GooglePlayServicesHandler.Instance.Achievements.ShowLeaderboard();
	}

	public void test5km()
	{
		GameMessenger.Broadcast(GameMessageType.distancemts, 5000);
	}

	public void testCheckpoint()
	{
		// Sends both the day and night checkpoint messages in one call.
		GameMessenger.Broadcast(GameMessageType.checkpoint);
		GameMessenger.Broadcast(GameMessageType.nightcheckpoint);
	}

	public void testCoins()
	{
		MyStore.Instance.GiveCoins(1000000f, eCurrency.coin1);
	}

	public void testPush()
	{
		// Makes the next push offer due now and sets the starter pack time 10 days ahead before
		// opening the push popup.
		PlayerPrefs.SetString("NextPushIapTime", Configuration.Instance.Time.DateTimeUnParse(System.DateTime.Now));
		PlayerPrefs.SetString("NextStarterPackTime", Configuration.Instance.Time.DateTimeUnParse(System.DateTime.Now.AddDays(10.0)));
		Configuration.Instance.GamesPlayedSession++;
		GuiManager.Instance.AddGui("UiPushIap").GetComponent<UiPushIap>().SetPack(eStoreId.PackRewarded, null, reloadBack: true);
	}

	public void setStarsRate(bool pValue)
	{
		if (pValue)
		{
			// Stored as 1 or 0 because PlayerPrefs has no boolean type.
			PlayerPrefs.SetInt("RateConEstrellas", 1);
		}
		else
		{
			PlayerPrefs.SetInt("RateConEstrellas", 0);
		}
		Debug.Log("Rate con estrellas: " + pValue);
	}

	public void Close()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void AddNotInactivity()
	{
		// The notification id is the same key DelNotInactivity passes to removeNotification.
		NotificationsAdapter.GetInstance().updateNotification("NotificationInactivity", Language.LanguageSettings.GetString("notificationTitleInactivity"), Language.LanguageSettings.GetString("notificationMessageInactivity"), string.Empty, exactTime: false, 172800000L, 2, 0, 0L, "ico_inactivity_notification", "snd_notificacion", null, 11184810);
	}

	public void DelNotInactivity()
	{
		NotificationsAdapter.GetInstance().removeNotification("NotificationInactivity");
	}

	public void AddNotStarterPack()
	{
		// The value 24 fills the first placeholder of the localized starter pack message.
		NotificationsAdapter.GetInstance().updateNotification("NotificationStarterPack", Language.LanguageSettings.GetString("notificationTitleStarterPack"), string.Format(Language.LanguageSettings.GetString("notificationMessageStarterPack"), 24), string.Empty, exactTime: true, 86400000L, 2, 0, 0L, "ico_inactivity_notification", "snd_notificacion", null, 11184810);
	}

	public void DelNotStarterPack()
	{
		NotificationsAdapter.GetInstance().removeNotification("NotificationStarterPack");
	}

	public void ShowDailyGift()
	{
		GuiManager.Instance.AddGui("UiDailyGift");
	}

	public void ShowLog()
	{
		_LOG.SetActive(!_LOG.activeSelf);
	}

	public void setQuestEventString(string pValue)
	{
		_questEvent = pValue;
	}

	public void setQuestScoreValue(string pValue)
	{
		// A value that does not parse leaves the score at 0.
		int.TryParse(pValue, out _questEventScore);
	}

	public void IncrementEventQuest()
	{
		// Uses whatever setQuestEventString and setQuestScoreValue stored; before they run, the
		// event name is null.
		BxQuestManager.Instance.IncrementEvent(_questEvent, _questEventScore);
	}

	public void RecordGhostBike()
	{
		GhostBikeManager ghostBikeManager = Main.Instance.GhostBikeManager;
		ghostBikeManager.RecordGhostBike = !ghostBikeManager.RecordGhostBike;
		_textDebug.text += "\n RecordGhostBike " + ghostBikeManager.RecordGhostBike;
	}

	public void PlayGhostBike()
	{
		Configuration.Instance.setGameMode(eGameMode.Race);
		Configuration.Instance.setRaceMode(eRaceMode.RaceSingleRace);
		GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
	}

	private void SaveFile(string name, string data)
	{
		string path = Application.dataPath + "/SavedGames/GhostFiles/";
		// Create followed by Close makes or empties the file before writing. The GhostFiles folder
		// under the data path must already exist, or both calls throw.
		File.Create(path + name).Close();
		File.WriteAllText(path + name, data);
	}

	public void testFile()
	{
		Debug.Log("GetCountry " + BxWrapper.Instance.GetCountry());
		_textDebug.text += "\n " + BxWrapper.Instance.GetCountry();
	}

	public void testRandomSeed()
	{
		Main.Instance.GhostBikeManager.GetChallengeModeActive();
	}

	public void FBLogin()
	{
		// Nested callbacks: after login the user id is written, then the name lookup appends the
		// name when it returns.
		FacebookManagerRTTM.Instance.Login(delegate(ILoginResult result)
		{
			_textDebug.text += "\nFacebook Login UserId: " + result.AccessToken.UserId;
			FacebookManagerRTTM.Instance.GetUserName(result.AccessToken.UserId, delegate(string name)
			{
				_textDebug.text += "\nName: " + name;
			});
		});
	}

	public void FBLogout()
	{
		FacebookManagerRTTM.Instance.LogOut();
	}

	public void FBGetFriends()
	{
		FacebookManagerRTTM.Instance.GetUserFriendsData(delegate(System.Collections.Generic.IList<RTTMUserData> result)
		{
			foreach (RTTMUserData dict in result)
			{
				_textDebug.text += "\n Amigo: " + dict.userId;
			}
		});
	}

	public void setPlayerRequestId(string pValue)
	{
		_userRequestId = pValue;
	}

	public void FacebookInvite()
	{
		// The target id comes from setPlayerRequestId; the result callback does nothing.
		FacebookManagerRTTM.Instance.SendRequest("mensaje de test", _userRequestId, delegate(IGraphResult result)
		{
		});
	}

	public void FacebookGetRequests()
	{
		FacebookManagerRTTM.Instance.GetFriendsRequests();
	}

	public void FacebookShare()
	{
		_textDebug.text += "\nShareando....";
		FacebookManagerRTTM.Instance.Share("RTTM2", "Juga este juego de motos", delegate(IShareResult result)
		{
			_textDebug.text += "\nShared! " + result.PostId;
		});
	}

	public void FacebookSendRequest()
	{
		FacebookManagerRTTM.Instance.SendRequest();
	}

	public void SetPlayerName(string pValue)
	{
		Configuration.Instance.SetPlayerName(pValue);
	}

	public void SetPlayerCountry()
	{
		// The typed country code is kept in PlayerPrefs under testCountryCode; SetTestFlag stores
		// the same value.
		PlayerPrefs.SetString("testCountryCode", _textPlayerCountry.text);
	}

	public void SetTestFlag()
	{
		Sprite sprite = Resources.Load<Sprite>("Flags/" + _textFlagTest.text);
		if (sprite == null)
		{
			sprite = Resources.Load<Sprite>("Flags/default");
		}
		_imageFlag.sprite = sprite;
		PlayerPrefs.SetString("testCountryCode", _textPlayerCountry.text);
	}

	public void GoChallenge()
	{
		GuiManager.Instance.ChangeGui("UiChallenge");
	}

	public void goDynamicLink()
	{
		Debug.Log(Language.LanguageSettings.GetStringByLanguage("txtLoginToGetReward", SystemLanguage.Spanish));
	}

	public void getUserPicture()
	{
		// The image stays hidden until the picture arrives, then shows a sprite covering the whole
		// texture with a centred pivot.
		_userPicture.gameObject.SetActive(value: false);
		FacebookManagerRTTM.Instance.GetUserPicture(_userRequestId, delegate(Texture2D result)
		{
			Debug.Log("GetUserPicture: " + _userRequestId);
			_userPicture.gameObject.SetActive(value: true);
			_userPicture.sprite = Sprite.Create(result, new Rect(0f, 0f, result.width, result.height), new Vector2(0.5f, 0.5f));
		});
	}

	public void SetIDGhostFileP()
	{
		// The bound compares the cached index to file count minus one, so 3 files allow ids 0 to
		// 2. The index is then reread from PlayerPrefs before incrementing and saving. A
		// GhostBikeFilesList must be in the scene.
		if (_idfile < UnityEngine.Object.FindObjectOfType<GhostBikeFilesList>().GetFileCount() - 1)
		{
			_idfile = PlayerPrefs.GetInt("ghostfile_id", 0);
			_idfile++;
			GameObject.Find("TextIDGhostFile").GetComponent<Text>().text = "ID " + _idfile;
			PlayerPrefs.SetInt("ghostfile_id", _idfile);
		}
	}

	public void SetIDGhostFileN()
	{
		// Mirrors SetIDGhostFileP, stepping down and never below 0.
		if (_idfile > 0)
		{
			_idfile = PlayerPrefs.GetInt("ghostfile_id", 0);
			_idfile--;
			GameObject.Find("TextIDGhostFile").GetComponent<Text>().text = "ID " + _idfile;
			PlayerPrefs.SetInt("ghostfile_id", _idfile);
		}
	}

	public void LoadGhostFile()
	{
		// Copies the ghost's weather and night settings into the race configuration and switches
		// to a local ghost race without a challenge before loading the race scene.
		GhostBike ghostBikeLocalById = Main.Instance.GhostBikeManager.GetGhostBikeLocalById(_idfile);
		Debug.Log(string.Format("gbike Time:{0}  PName:{1}  Traffic:{2}  Bike:{3}", ghostBikeLocalById.Time, ghostBikeLocalById.PlayerName, ghostBikeLocalById.TrafficSeed, ghostBikeLocalById.Bike));
		Configuration.Instance.SetWeatherRaceMode(ghostBikeLocalById.Weather);
		Configuration.Instance.SetNightRaceMode(ghostBikeLocalById.Night);
		Configuration.Instance.setGameMode(eGameMode.Race);
		Configuration.Instance.setRaceMode(eRaceMode.RaceGhostLocal);
		Main.Instance.GhostBikeManager.SetNoChallenge();
		GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
	}
}
