/*
 * Keeps the player's settings and progress flags. Most are read and written straight through
 * PlayerPrefs as an enum or a 0/1 int; a few session values live in fields and are lost when the
 * process ends. One lazily built instance, reached through Instance, owns the bike, time, GPS,
 * scores and push sub-configurations that loadData creates. Remote switches come from BxWrapper
 * integer properties. getByteSave packs selected PlayerPrefs values into a byte array, and
 * setByteSave writes them back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Globalization;

using System.Collections.Generic;

public class Configuration
{
	/// <summary>
	/// Set on the first read of Instance and never cleared afterwards.
	/// </summary>
	private static Configuration g_instance;

	private const int VERSION_CODE = 1;

	private BikeConfiguration _bike;
	private TimeConfiguration _time;
	private GPSConfiguration _gps;
	private ScoresConfiguration _scores;
	private PushIapConfiguration _pushiap;
	private PushRateConfiguration _pushRate;
	private float _score = 0;
	/// <summary>
	/// _IALevel, the weather and night race modes, and _lastDriverViewed live only in memory. They
	/// start at each enum's zero value on every run, unlike the PlayerPrefs-backed getters.
	/// </summary>
	private eIALevel _IALevel;
	private bool _OpenFromNotificationShowed = false;
	private int _GamesPlayedSession = 0;
	private bool _openFromDynamicLink = false;
	private eWeather _WeatherRaceMode;
	private bool _NightRaceMode;
	private eDriver _lastDriverViewed;

	/// <summary>
	/// A scratch map that addCarKeys fills. Dictionary.Add throws on a repeated key, so getByteSave
	/// clears it first.
	/// </summary>
	private Dictionary <string, string> keyList = new Dictionary<string, string>();

	/// <summary>
	/// Builds an empty object; the sub-configurations stay null until loadData runs, which Instance
	/// does on first use.
	/// </summary>
	public Configuration ()
	{		
	}

	public static Configuration Instance
	{
		get
		{
			// The first access builds the instance and calls loadData once; later reads return the
			// same object.
			if (g_instance == null)
			{
				g_instance = new Configuration ();
				g_instance.loadData();
			}
			return g_instance;
		}
	}

	public bool OpenFromDynamicLink
	{
		get {return _openFromDynamicLink;}
		set {_openFromDynamicLink = value;}
	}

	/// <summary>
	/// This build's version code, the number the store orders the game's builds by.
	/// </summary>
	public int VersionCode
	{
		get {return VERSION_CODE;}
	}

	/// <summary>
	/// Replaces any sub-configurations held before with fresh ones. Calling it again also restarts
	/// TimeConfiguration's clock, because that constructor takes DateTime.Now as the start of play.
	/// </summary>
	public void loadData()
	{
		_bike = new BikeConfiguration();
		_time = new TimeConfiguration();
		_gps = new GPSConfiguration();
		_scores = new ScoresConfiguration();
		Pushiap = new PushIapConfiguration();
		PushRate = new PushRateConfiguration();


		_score = PlayerPrefs.GetFloat("Score", 0);
	}

	public void SetPlayerName(string pValue)
	{
		PlayerPrefs.SetString("player_name", pValue);
	}
	public string GetPlayerName()
	{
		return PlayerPrefs.GetString("player_name", Common.MultiplayerNoName);
	}

	public eGameMode getGameMode()
	{
		// Stored ints are cast back to the enum unchecked, so a stored number with no matching
		// member comes back as that bare number.
		return (eGameMode)PlayerPrefs.GetInt("GameMode", (int)eGameMode.OneWay);
	}

	public void setGameMode(eGameMode pMode)
	{
		PlayerPrefs.SetInt("GameMode", (int)pMode);
	}

	public eRaceMode getRaceMode()
	{
		return (eRaceMode)PlayerPrefs.GetInt("RaceMode", (int)eRaceMode.RaceIA);
	}

	public void setRaceMode(eRaceMode pMode)
	{
		PlayerPrefs.SetInt("RaceMode", (int)pMode);
	}
	public eIALevel getIALevel()
	{
		return _IALevel;
	}
	public void setIALevel(eIALevel pDifficult)
	{
		_IALevel = pDifficult;
	}
	public eBikeCategory GetQuickmatchLevel()
	{
		return (eBikeCategory)PlayerPrefs.GetInt("quickmatch_level", (int)eBikeCategory.initial);
	}

	public void SetQuickmatchLevel(eBikeCategory level) {
		PlayerPrefs.SetInt("quickmatch_level", (int)level);
	}
	public bool getNightMode()
	{
		// Only a stored 1 reads as night; an unset key or any other number reads as day.
		return PlayerPrefs.GetInt("night_mode", 0) == 1;
	}
	public void setNightMode(bool pMode)
	{
		if (pMode == false)
		{
			PlayerPrefs.SetInt("night_mode", 0);
		} else
		{
			PlayerPrefs.SetInt("night_mode", 1);
		}
	}

	public bool setRandomNight() {
		// Random.Range with ints excludes its upper bound, so this yields 0 or 1, each about half
		// the time. The result is saved through setNightMode.
		bool night = UnityEngine.Random.Range(0, 2) == 1;
		setNightMode(night);
		return night;
	}


	public eWeather getWeather()
	{
		return (eWeather)PlayerPrefs.GetInt("weather_mode", (int)eWeather.cleared);
	}
	public void setWeather(eWeather w)
	{
		PlayerPrefs.SetInt("weather_mode", (int)w);
	}
	public eWeather setRandomWeather(int clearedProbability)  {
		eWeather weather;
		// Range(0, 100) yields 0 to 99, and the <= test means clearedProbability + 1 of those 100
		// values give clear sky. So 30 gives 31%, 0 still gives 1%, and 99 or more always clears.
		if (UnityEngine.Random.Range(0, 100) <= clearedProbability) {
			weather = eWeather.cleared;
		} else {
			// The +1 makes thunder reachable despite the exclusive upper bound, so every enum
			// number from rain to thunder can come out.
			weather = (eWeather)(UnityEngine.Random.Range(
				(int)eWeather.rain, 1 + (int)eWeather.thunder));
		}
		// Unlike SetWeatherRaceMode, this pick is persisted, so getWeather returns it on later
		// runs too.
		PlayerPrefs.SetInt("weather_mode", (int)weather);
		return weather;
	}

	public bool GetWeatherRandomMode()
	{
		return (PlayerPrefs.GetInt("weather_random_mode", 0) == 1 ? true : false);
	}

	public void SetWeatherRandomMode(bool p)
	{
		PlayerPrefs.SetInt("weather_random_mode", p ? 1 : 0);
	}

	public eWeather GetWeatherRaceMode()
	{
		return _WeatherRaceMode;
	}
	public void SetWeatherRaceMode(eWeather w)
	{
		_WeatherRaceMode = w;
	}
	public bool GetNightRaceMode()
	{
		return _NightRaceMode;
	}
	public void SetNightRaceMode(bool pMode)
	{
		_NightRaceMode = pMode;
	}

	public eDriver getDriverType()
	{
		return (eDriver)PlayerPrefs.GetInt("PlayerConductor", (int)eDriver.DriverMale1);
	}

    public string GetCountry()
    {
		return BxWrapper.Instance.GetCountry();
    }

    public void setDriverType(eDriver pType)
	{
		PlayerPrefs.SetInt("PlayerConductor", (int)pType);
	}

	public eCamara getCamara()
	{
		eCamara vista = (eCamara)PlayerPrefs.GetInt("Camara", (int)eCamara.BACK);
		return vista;
	}

	public void setCamara(eCamara pType)
	{
		PlayerPrefs.SetInt("Camara", (int)pType);
	}


	public void SetTutorialControlsShowed()
	{
		PlayerPrefs.SetInt("TutorialShow", 1);
	}

	public bool GetTutorialControlsShowed()
	{
		return (PlayerPrefs.GetInt("TutorialShow", 0) == 1 ? true : false);
	}

	public bool ChallengeRequirements()
	{
		// These remote switches are true only when the wrapper reports 1. This one defaults to 0,
		// so it is off when the property is absent; challenge_mode_active defaults to on.
		return (BxWrapper.Instance.GetIntProperty("challenge_requirements", 0) == 1);
	}

	public void setLoginRewardShowed()
	{
        PlayerPrefs.SetInt("LoginRewardShow", 1);
	}

	public bool getLoginRewardShowed()
	{
		return (PlayerPrefs.GetInt("LoginRewardShow", 0) == 1 ? true : false);
	}

	public void setLoginRewardPopupShowed()
	{
		PlayerPrefs.SetInt("LoginRewardPopupShowed", 1);
	}

	public bool getLoginRewardPopupShowed()
	{
		return (PlayerPrefs.GetInt("LoginRewardPopupShowed", 0) == 1 ? true : false);
	}

	public void changeMusic()
	{
		// An unset key counts as 1, so the first toggle turns music off; sound works the same way.
		if (PlayerPrefs.GetInt("Music", 1) == 1)
			PlayerPrefs.SetInt("Music", 0);
		else
			PlayerPrefs.SetInt("Music", 1);
	}

	public void changeSound()
	{
		if (PlayerPrefs.GetInt("Sound", 1) == 1)
			PlayerPrefs.SetInt("Sound", 0);
		else
			PlayerPrefs.SetInt("Sound", 1);
	}

	public bool getMusic()
	{
		return (PlayerPrefs.GetInt("Music", 1) == 1);
	}

	public bool getSound()
	{
		return (PlayerPrefs.GetInt("Sound", 1) == 1);
	}

	/// <summary>
	/// Borra todos los datos guardados en el PlayerPrefs. Borrar todos los datos asociados al dispisitivo.
	/// </summary>
	public void ResetGame()
	{
		// Clears every PlayerPrefs key, including those the sub-configurations store. In-memory
		// fields and the existing sub-objects keep their values until loadData runs or the process
		// restarts.
		PlayerPrefs.DeleteAll();
	}

	public eControls getControls()
	{
		return (eControls)PlayerPrefs.GetInt(Common.keyControls, (int)eControls.Tilt);
	}

	public void setControls(eControls pType)
	{
		PlayerPrefs.SetInt(Common.keyControls, (int)pType);
	}

	public void SetControlsChanged(int state)
	{
		PlayerPrefs.SetInt("ControlsChangedinGuicontrols", state);
	}

	public int GetControlsChanged()
	{
		return PlayerPrefs.GetInt("ControlsChangedinGuicontrols", 0);
	}

	public void SetControlSelectionShowed()
	{
		PlayerPrefs.SetInt("controlsSelectionShowed", 1);
	}

	public bool GetControlSelectionShowed()
	{
		return (PlayerPrefs.GetInt("controlsSelectionShowed", 0) == 1 ? true : false);
	}
		
	public void SetAdsDisabled()
	{
		// Persists the choice, so InitAdsEnabled passes false on later runs too, and tells the
		// wrapper now for the current run.
		PlayerPrefs.SetInt(Common.keyAdsEnabled, 0);
		BxWrapper.Instance.SetAdsEnabled(false);
		Debug.Log("SetAdsDisabled");
	}

	public bool GetAdsEnabled()
	{
		return (PlayerPrefs.GetInt(Common.keyAdsEnabled, 1) == 1);
	}

	/// <summary>
	/// Pushes the top banner position and the saved ad flag into the wrapper; the flag defaults to
	/// enabled when nothing is stored.
	/// </summary>
	public void InitAdsEnabled()
	{
        BxWrapper.Instance.SetBannerPosition((int)BannerAd.Position.TOP);
		BxWrapper.Instance.SetAdsEnabled(GetAdsEnabled());
	}

	public bool GetInternetConnectionAvailable()
	{
		try {
            // Any exception, including DNS failure or timeout, counts as offline; the call blocks
            // the calling thread until it returns. GAME_CONNECTIVITY_URL, when set, is the address
            // asked instead (a server on this machine).
            using (var stream = new WebClient().OpenRead(Environment.GetEnvironmentVariable("GAME_CONNECTIVITY_URL") ?? "http://www.google.com"))
            {
                return true;
            }
		}
		catch {
			return false;
		}
    }

	#region clouding save para cuando se quiera incluir
	/// <summary>
	/// Every value carries a one-letter type tag, i or f, which setByteSave strips to choose
	/// between SetInt and SetFloat.
	/// </summary>
	public byte[] getByteSave()
	{
		ConfigurationSerializer cs = new ConfigurationSerializer();
		keyList.Clear();
		addCarKeys();

		foreach(var entry in keyList)
		{
			cs.SetConfigurationKey(entry.Key,entry.Value);
		}

		return cs.SerializeToByteArray();

	}

	private void addCarKeys()
	{
		// Each value is its tag followed by the number as text, so a stored 1 becomes "i1".
		keyList.Add(Common.keyAdsEnabled, "i" + PlayerPrefs.GetInt(Common.keyAdsEnabled, 1).ToString());
		keyList.Add(Common.keyRated, "i" + PlayerPrefs.GetInt(Common.keyRated, 0).ToString());
		keyList.Add(Common.keyTutorialState, "i" + PlayerPrefs.GetInt(Common.keyTutorialState, 0).ToString());

		keyList.Add(Common.keyHighScore, "i" + Scores.getHighScore());
		keyList.Add(Common.keyCar, "i" + ((int)Bike.GetBike()));

		keyList.Add(Common.keyFreeBike, "i" + Bike.GetFreeBikes());
		keyList.Add(Common.keyFreeDriver, "i" + Bike.GetFreeDrivers());
		keyList.Add(Common.keyLives, "i" + Bike.GetLives());

		// Bike slots 0 to 14 are cast to eBike. Each slot stores three colour channels and four
		// accessory levels, which adds 105 entries to the eight above.
		for (int i = 0; i < 15; i++)
		{
			Color color = Bike.GetCarColorRGB((eBike)i);
			// Written with a point whatever the phone's culture, as setByteSave reads them.
			keyList.Add("COLR" + i + "_", "f" + color.r.ToString(CultureInfo.InvariantCulture));
			keyList.Add("COLG" + i + "_", "f" + color.g.ToString(CultureInfo.InvariantCulture));
			keyList.Add("COLB" + i + "_", "f"  +color.b.ToString(CultureInfo.InvariantCulture));

			// Accessory keys are C, the bike index, an underscore and the accessory's enum number.
			keyList.Add("C" + i + "_" + (int)eAccesory.Speed, "i" + Bike.GetAccesory((eBike)i, eAccesory.Speed));
			keyList.Add("C" + i + "_" + (int)eAccesory.Brake, "i" + Bike.GetAccesory((eBike)i, eAccesory.Brake));
			keyList.Add("C" + i + "_" + (int)eAccesory.Handling, "i" + Bike.GetAccesory((eBike)i, eAccesory.Handling));
			keyList.Add("C" + i + "_" + (int)eAccesory.Nitro, "i" + Bike.GetAccesory((eBike)i, eAccesory.Nitro));
		}
	}
	
	/// <summary>
	/// Writes each decoded key back to PlayerPrefs under the name it was saved with, reversing
	/// getByteSave. PlayerPrefs keys absent from the array keep their current values.
	/// </summary>
	public void setByteSave(byte[] pArray)
	{
		ConfigurationSerializer cs = new ConfigurationSerializer();
		cs.DeserializeFromByteArray(pArray);

		// Values with any prefix other than 'i' or 'f' are ignored; an empty value throws on entry.Value[0],
		// and bad numbers throw in Parse.
		foreach(var entry in cs.configurationkeys)
		{
			if(entry.Value[0] == 'i')
			{
				// Substring(1, Length - 1) drops the tag, so "i250" becomes "250".
				PlayerPrefs.SetInt(entry.Key, int.Parse(entry.Value.Substring(1, entry.Value.Length-1)));
			}
			else if (entry.Value[0] == 'f')
				PlayerPrefs.SetFloat(entry.Key,float.Parse(entry.Value.Substring(1, entry.Value.Length-1), CultureInfo.InvariantCulture));
		}
	}

	#endregion


	/// <summary>
	/// Writes the file named name directly under persistentDataPath. Create followed by
	/// WriteAllText leaves the file holding exactly data, replacing any earlier contents. If name
	/// contains a folder, that folder must already exist or Create throws.
	/// </summary>
	public void SaveTxtFile(string name, string data)
	{
		string filename = Application.dataPath + "/SavedGames/GhostFiles";
		filename = Application.persistentDataPath;
		
		Debug.Log("writing " + filename + "/" + name);
		
		File.Create(filename + "/"+name).Close();
		File.WriteAllText(filename + "/"+name, data);
		Debug.Log(name + " name");
	}

	public string GetParameterFromURL(string param, string url)
	{
		System.Collections.Specialized.NameValueCollection HttpGETParametersNameValueCollection = new System.Collections.Specialized.NameValueCollection();
		
		// Only the text between the first and second '?' is used; with no '?', the whole string is
		// treated as the parameter list.
		string[] URLwithParamsStringSplit = url.Split( new string[] { "?" }, System.StringSplitOptions.None );
		if( URLwithParamsStringSplit.Length > 0 ) {
			string URLparamsOnlyString = (URLwithParamsStringSplit.Length > 1) ? URLwithParamsStringSplit[1] : URLwithParamsStringSplit[0];

			if( string.IsNullOrEmpty(URLparamsOnlyString) == false )
			{
				string[] URLparamsOnlyStringSplit = URLparamsOnlyString.Split( new string[] { "&" }, System.StringSplitOptions.None );
				foreach( string paramSingleStr in URLparamsOnlyStringSplit )
				{
					if(paramSingleStr.IndexOf('=') > -1)
					{
						string[] parameterNameValueSplit = paramSingleStr.Split( new string[] { "=" }, System.StringSplitOptions.None );
						// A piece with '=' gives a name and the text up to the next '='; a piece
						// without one gets an empty value. For example, "x?id=7&ref" gives id "7"
						// and ref "".
						HttpGETParametersNameValueCollection.Add( parameterNameValueSplit[0], parameterNameValueSplit[1] );
					}
					else
					{
						HttpGETParametersNameValueCollection.Add( paramSingleStr, string.Empty );
					}

				}
			}
		}

		// The NameValueCollection indexer returns null for a name that is absent and joins
		// repeated values with commas, so "a=1&a=2" gives "1,2".
		return HttpGETParametersNameValueCollection[param];
	}

	public void AddDynamicLinkId(string id)
	{
		// Appends id plus '/' to one stored string, so an id that itself contains '/' splits apart
		// when read. It also marks this session as opened from a link.
		PlayerPrefs.SetString("dynamiclink_ids", PlayerPrefs.GetString("dynamiclink_ids") + id + "/");
		OpenFromDynamicLink = true;
	}

	public void ClearDynamicLinkIds()
	{
		PlayerPrefs.SetString("dynamiclink_ids", string.Empty);
	}

	public string[] GetDynamicLinkIds()
	{
		// The trailing separator leaves an empty last element, so "a/b/" splits into a, b and "".
		// With nothing stored, the result is a single empty string.
		return PlayerPrefs.GetString("dynamiclink_ids", string.Empty).Split('/');
	}

	/// <summary>
	/// These properties return what loadData built; on an object made with the bare constructor and
	/// never loaded, they return null.
	/// </summary>
	public BikeConfiguration Bike
	{
		get {return _bike;}
	}

	public TimeConfiguration Time
	{
		get {return _time;}
	}

	public GPSConfiguration Gps
	{
		get {return _gps;}
	}

	public ScoresConfiguration Scores
	{
		get {return _scores;}
	}

	public PushIapConfiguration Pushiap
	{
		get {return _pushiap;}
		set {_pushiap = value;}
	}

	public PushRateConfiguration PushRate
	{
		get {return _pushRate;}
		set {_pushRate = value;}
	}

	public eDriver LastDriverViewed
	{
		get {return _lastDriverViewed;}
		set {_lastDriverViewed = value;}
	}

	/// <summary>
	/// Session-only values that return to false and 0 when the process starts again.
	/// </summary>
	public bool OpenFromNotificationShowed
	{
		get {return _OpenFromNotificationShowed;}
		set {_OpenFromNotificationShowed = value;}
	}

	public int GamesPlayedSession
	{
		get {return _GamesPlayedSession;}
		set {_GamesPlayedSession = value;}
	}

	public void AddGamePlayed()
	{
		// A read-modify-write of one counter; because the default is 0, the first call stores 1.
		PlayerPrefs.SetInt("games_played", GetGamesPlayed() + 1);
	}

	public int GetGamesPlayed()
	{
		return PlayerPrefs.GetInt("games_played", 0);
	}

	public void AddQuickMatchPlayed()
	{
		PlayerPrefs.SetInt("QuickMatchPlayed", PlayerPrefs.GetInt("QuickMatchPlayed", 0) + 1);
	}

	public int getQuickMatchPlayed()
	{
		return PlayerPrefs.GetInt("QuickMatchPlayed", 0);
	}

	public bool getShowInvite()
	{
		return ((PlayerPrefs.GetInt("showInvite", 0) == 1) ? true : false);
	}

	public void ShowInvite()
	{
		PlayerPrefs.SetInt("showInvite", 1);
	}

	public bool GetHaveChallengeMode()
	{
		int active = BxWrapper.Instance.GetIntProperty("challenge_mode_active", 1);

		return (active == 1);
	}

	public bool GetChallengeModeXCountry()
	{
		int active = BxWrapper.Instance.GetIntProperty("challenge_mode_active_country", 0);

		return (active == 1);
	}

	public bool GetChallengeCountryInList(string country)
	{
		return true;
	}

	public bool GetChallengeModeXDeeplink()
	{
		int active = PlayerPrefs.GetInt("challenge_mode_deeplink", 0);

		return (active == 1);
	}

	/// <summary>
	/// A one-way flag: nothing here sets it back to 0 except ResetGame.
	/// </summary>
	public void SetChallengeModeXDeeplink()
	{
		PlayerPrefs.SetInt("challenge_mode_deeplink", 1);
	}

	public MenuTutorial.eTutorialState GetTutorialState()
	{
		// Defaults to NEW when the key has never been written.
		return (MenuTutorial.eTutorialState)PlayerPrefs.GetInt(Common.keyTutorialState, (int)MenuTutorial.eTutorialState.NEW);
	}

	public void SetTutorialState(MenuTutorial.eTutorialState state)
	{
		PlayerPrefs.SetInt(Common.keyTutorialState, (int)state);
	}
}
