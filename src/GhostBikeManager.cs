/*
 * Drives ghost opponents for races: it picks or downloads a recorded ghost to race against, keeps
 * the player's finishing times, and records a new ghost when asked. Start subscribes to the race
 * init and end messages, and the end message of each race calls FinishRace once. FinishRace logs
 * the time, reports a played Facebook challenge and asks the GhostBikeRecorder added by InitRecord
 * to finish. The recorder hands the ghost back to FinishRecordCallback, which either starts a new
 * challenge through the web service or saves the file locally. SetSendChallenge, SetPlayChallenge
 * and SetNoChallenge set the mode flags these steps read at race end.
 */
using VELMENIX.Social.Client;
using VELMENIX.ChallangeMatchmaking.Client;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Social.Model;
using VELMENIX.Communication;
using VELMENIX.MultiPlayerCommunication.Model;
using Facebook.Unity;
using GhostBikeProject;
using UnityEngine;
using System.Collections.Generic;

public class GhostBikeManager : MonoBehaviour
{
    #region Fields

    [SerializeField]
    private GhostBikeSerializerAbstract _GhostBikeParser;

    /// <summary>
    /// Found in the scene by Start; it supplies bundled ghost files and worst times, and does local
    /// saving.
    /// </summary>
    private GhostBikeFilesList _GhostBikeFilesList;
    private ChallengesWebService _ChallengesWebService;

    private bool _recordGhostBike;
    private bool _sendChallenge;
    private bool _playChallenge;
    /// <summary>
    /// Passed negated as the last argument of both push notifications sent here.
    /// </summary>
    private bool _isRandomPlayer;
    private string _friendId_FB = string.Empty;
    private Challenge _challenge;
    private bool _PlayChallengeLocal;
    private Sprite _friendAvatar;

    /// <summary>
    /// Opponent ghost cached between races; the getters reuse it until asked to change or while it
    /// is null.
    /// </summary>
    private GhostBike _oponentGhostBike;

    #endregion

    #region Properties
	
    public bool RecordGhostBike
    {
        get
        {
            return _recordGhostBike;
        }
        set
        {
            _recordGhostBike = value;   
        }
    }

    public bool SendChallenge
    {
        get
        {
            return _sendChallenge;
        }
        set
        {
            _sendChallenge = value;
        }
    }

    public Challenge Challenge
    {
        get
        {
            return _challenge;
        }
        set
        {
            _challenge = value;
        }
    }

    public bool PlayChallenge
    {
        get
        {
            return _playChallenge;
        }
        set
        {
            _playChallenge = value;
        }
    }

    public string FriendId_FB
    {
        get
        {
            return _friendId_FB;
        }
        set
        {
            _friendId_FB = value;
        }
    }

    public GhostBikeSerializerAbstract GhostBikeParser
    {
        get
        {
            return _GhostBikeParser;
        }
    }

    /// <summary>
    /// Set only by SetPlayChallenge.
    /// </summary>
    public Sprite FriendAvatar
    {
        get
        {
            return _friendAvatar;
        }
    }

    public bool PlayChallengeLocal
    {
        get
        {
            return _PlayChallengeLocal;
        }
        set
        {
            _PlayChallengeLocal = value;
        }
    }

    public bool IsRandomPlayer
    {
        get
        {
            return _isRandomPlayer;
        }
        set
        {
            _isRandomPlayer = value;
        }
    }
    #endregion

    #region UnityCallbacks

    /// <summary>
    /// FinishRace and the getters use the file list and web service cached here, so they depend on
    /// Start having run.
    /// </summary>
    void Start()
    {
        GameMessenger.AddListener(GameMessageType.endIngame, onEndIngame);
        GameMessenger.AddListener(GameMessageType.initIngame, onInitIngame);

        _GhostBikeFilesList = GameObject.FindObjectOfType<GhostBikeFilesList>();

			_ChallengesWebService = Main.Instance.ChallengesWebService;

    }

    void OnDestroy()
    {
        // Undoes both subscriptions made in Start.
        GameMessenger.RemoveListener(GameMessageType.endIngame, onEndIngame);
        GameMessenger.RemoveListener(GameMessageType.initIngame, onInitIngame);
    }

    #endregion

    #region Ghost Methods

    /// <summary>
    /// Replaces the cached opponent with the bundled ghost of this id and overwrites the country
    /// and name read from the file with a random country and a name that matches it.
    /// </summary>
    public GhostBike GetGhostBikeLocalById(int id){
		_oponentGhostBike = _GhostBikeParser.Deserialize(_GhostBikeFilesList.GetFile(id).text);
		_oponentGhostBike.Country = GhostBikeNameGenerator.Instance.GetRandomCountryCode();
		_oponentGhostBike.PlayerName = GhostBikeNameGenerator.Instance.getFullName(_oponentGhostBike.Country);
		return _oponentGhostBike;
	}

    public void SetGhostBike(GhostBike gbike)
    {
        _oponentGhostBike = gbike;
    }
    /// <summary>
    /// Returns the cached opponent unless change is true or none is cached; otherwise it picks a
    /// bundled file by category, deserializes it and gives it a random country and matching name.
    /// </summary>
    public GhostBike GetGhostBikeLocal(eBikeCategory cat, bool change)
    {
        TextAsset ghost_file = null;
 
        if (change || _oponentGhostBike == null)
        {
            // Bronze always takes GetFile(bronze, 5); other categories use the player's history
            // once more than three times are saved, that is from the fourth race on.
            if (cat != eBikeCategory.bronze)
            {
                if (GetPlayerTimesSaved(cat) > 3)
                {
                    float avg_time = GetPlayerAverageTime(cat);
                    float best_time = GetPlayerBestTime(cat);
                    // Margin passed to the file list: silver gets 7, gold 4, and any category
                    // without a case keeps 10. A gold player with average 62 and best 58 gets
                    // GetFile(gold, 62, 58, 4).
                    float percentage_time = 10.0f;
                    switch (cat)
                    {
                        case eBikeCategory.bronze : percentage_time = 10.0f; break;
                        case eBikeCategory.silver : percentage_time = 7.0f; break;
                        case eBikeCategory.gold : percentage_time = 4.0f; break;
                    }
                    ghost_file = _GhostBikeFilesList.GetFile(cat, avg_time, best_time, percentage_time);
                } else ghost_file = _GhostBikeFilesList.GetFile(cat, 5);
            }
            else ghost_file = _GhostBikeFilesList.GetFile(eBikeCategory.bronze, 5);
            
            _oponentGhostBike = _GhostBikeParser.Deserialize(ghost_file.text);
            _oponentGhostBike.Country = GhostBikeNameGenerator.Instance.GetRandomCountryCode();
            _oponentGhostBike.PlayerName = GhostBikeNameGenerator.Instance.getFullName(_oponentGhostBike.Country);

        }




        return _oponentGhostBike;
    }

    /// <summary>
    /// Deserializes the opponent from Player1Match.RawData of the current challenge, so Challenge
    /// must have been set, as SetPlayChallenge does. Otherwise it returns the cached ghost
    /// unchanged.
    /// </summary>
    public GhostBike GetGhostBikeWebService(bool change){

        if (change || _oponentGhostBike == null)
        {
            _oponentGhostBike = _GhostBikeParser.Deserialize(_challenge.Player1Match.RawData);
        }

        return _oponentGhostBike;

	}

    /// <summary>
    /// Mode for sending a challenge: the race is recorded and, when it is won, FinishRecordCallback
    /// starts a challenge against friendFBid instead of saving the file.
    /// </summary>
    public void SetSendChallenge(string friendFBid, bool isRandomPlayer)
    {
        RecordGhostBike = true;
        SendChallenge = true;
        PlayChallenge = false;
        Challenge = null;
        FriendId_FB = friendFBid;
        PlayChallengeLocal = false;
        IsRandomPlayer = isRandomPlayer;
    }

    /// <summary>
    /// Mode for playing a received challenge: nothing is recorded, and FinishRace reports the
    /// result of this challenge. IsRandomPlayer keeps its previous value.
    /// </summary>
    public void SetPlayChallenge(string friendFBid, Challenge challenge, Sprite friendAvatar)
    {
        RecordGhostBike = false;
        SendChallenge = false;
        PlayChallenge = true;
        Challenge = challenge;
        FriendId_FB = friendFBid;
        _friendAvatar = friendAvatar;
        PlayChallengeLocal = false;
    }

    /// <summary>
    /// Turns off recording, sending and both play flags; IsRandomPlayer and the avatar keep their
    /// values.
    /// </summary>
    public void SetNoChallenge()
    {
        RecordGhostBike = false;
        SendChallenge = false;
        PlayChallenge = false;
        Challenge = null;
        FriendId_FB = null;
        PlayChallengeLocal = false;
    }

    /// <summary>
    /// Runs once per race from onEndIngame, and does nothing outside Race game mode.
    /// </summary>
    void FinishRace()
    {

		if (Configuration.Instance.getGameMode() == eGameMode.Race)
        {
			eBikeCategory _Category = Game.Instance.getPlayerBikeController().BikeCategory;


            // A finished race saves its own time. An unfinished one saves the file list's worst
            // time for the category, so it still enters the history and its average.
            if (Game.Instance.getFinishRace()){
				UpdateTimes(Game.Instance.getFinishRaceTime(), _Category);
            }
            else{
				UpdateTimes(_GhostBikeFilesList.GetWorstTime( _Category), _Category);
            }

      
            // The player counts as winner only if they both finished and won. Their bike and time
            // are written into the challenge's custom data as player 2 before FinishChallange.
            if (Configuration.Instance.getRaceMode() == eRaceMode.RaceFBChallenge && PlayChallenge)
            {
                bool i_WinRace = Game.Instance.getFinishRace() && Game.Instance.getWinRace();
                ChallengeCustomData _challengeCustomData = new ChallengeCustomDataSerializer().Deserialize(_challenge.CustomData);
                _challengeCustomData.p2_bike = Configuration.Instance.Bike.GetBike();
                _challengeCustomData.p2_time = Game.Instance.getFinishRaceTime();
                _challenge.CustomData = new ChallengeCustomDataSerializer().Serialize(_challengeCustomData);
                _ChallengesWebService.FinishChallange(_challenge, i_WinRace, (b) =>
                {
                    // A null token after TryGetValue means player 1 has no messaging token, and no
                    // notification is sent.
                    string friendFirebaseId = string.Empty;
                    Challenge.Player1.PlayerIdCollection.Ids.TryGetValue("firebase_messaging_token", out friendFirebaseId);
                    if (friendFirebaseId != null)
                    {

						PlayerCustomData _customData = new PlayerCustomDataSerializer ().Deserialize (Challenge.Player1.Data);

						// The language is stored as the integer of a SystemLanguage value; it
						// picks the language of the notification texts for the other player.
						SystemLanguage _language = (SystemLanguage)int.Parse(_customData.language);

						Dictionary<string, string> _extraData = new Dictionary<string, string>();
						_extraData.Add("NotificationType", "NotificationChallengeFinished");

						MessagingManager.Instance.SendNotification(_extraData, friendFirebaseId, Language.LanguageSettings.GetStringByLanguage("txtChallengePlayedTitle", _language), 
							Configuration.Instance.GetPlayerName() + " " + Language.LanguageSettings.GetStringByLanguage("txtChallengePlayedDesc", _language),
                            string.Empty,
                            !IsRandomPlayer);
                    }

                });
            }

            // Recording mode hands over to the recorder. FinishRecordCallback runs later, and only
            // for a won race, as the recorder decides.
            if (_recordGhostBike)
            {
                var _ghostRecorder = GameObject.FindObjectOfType<GhostBikeRecorder>();
                _ghostRecorder.FinishRecord(FinishRecordCallback);
            }

        }

    }

    /// <summary>
    /// Serializes the recorded ghost. In send mode it starts a challenge carrying that text;
    /// otherwise a single race saves it locally.
    /// </summary>
    void FinishRecordCallback(GhostBike ghost)
    {
        string fileData = _GhostBikeParser.Serialize(ghost);

        if (SendChallenge)
        {
            
	    
            // Player 1's bike and time and the parser's match version travel with the challenge,
            // just as FinishRace later adds player 2's.
            ChallengeCustomData _challengeCustomData = new ChallengeCustomData();

            _challengeCustomData.p1_bike = Configuration.Instance.Bike.GetBike();
            _challengeCustomData.p1_time = Game.Instance.getFinishRaceTime();
            _challengeCustomData.match_version = _GhostBikeParser.GetMatchVersion();

            ChallengeCustomDataSerializer CustomDataSerializer = new ChallengeCustomDataSerializer();

            _ChallengesWebService.StartChallange(_friendId_FB, CustomDataSerializer.Serialize(_challengeCustomData), fileData, (challenge) =>
            {
				// The analytics event is logged as soon as the web call answers, even when no
				// challenge came back.
				Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_multiplayer, "UiChallenge", 
					eAnalyticsEvent.event_multiplayer.ToString(), "Challenge", "Sent", 0);

                if (challenge != null)
                {

                 	Debug.Log("Challenge != null");

		                // The friend is looked up by Facebook id to find their messaging token and
		                // language; a missing friend or token ends here without a notification.
		                _ChallengesWebService.GetPlayerByFacebookId(_friendId_FB, (friend) =>
		                {
					Debug.Log("Friend Nickname: " + (friend != null ? friend.Nickname : null));
					if (friend != null) {
						Debug.Log("Friend not null");
						
						string friendFirebaseId = string.Empty;
						friend.PlayerIdCollection.Ids.TryGetValue ("firebase_messaging_token", out friendFirebaseId);

						Debug.Log("Friend FirebaseId: " + friendFirebaseId);

						if (friendFirebaseId == null) {
							Debug.Log ("Friend FirebaseId == Null ");
							return;
						}

		                        PlayerCustomData _customData = new PlayerCustomDataSerializer().Deserialize(friend.Data);

		                        SystemLanguage _language = (SystemLanguage)int.Parse(_customData.language);

		                        Dictionary<string, string> _extraData = new Dictionary<string, string>();
		                        _extraData.Add("NotificationType", "NotificationChallenged");

		                        MessagingManager.Instance.SendNotification(_extraData, friendFirebaseId, Language.LanguageSettings.GetStringByLanguage("txtChallengeReceivedTitle", _language), 
		                            Configuration.Instance.GetPlayerName() + " " + Language.LanguageSettings.GetStringByLanguage("txtChallengeReceivedDesc", _language),
		                            string.Empty,
		                            !IsRandomPlayer);
		                    }
					else
					{
						Debug.Log("Friend by facebook id = null!!");
					}
		                });
                }
            });
        }
        else
        {
            // Outside send mode only single races keep the ghost; in other race modes it is
            // dropped.
            if (Configuration.Instance.getRaceMode() == eRaceMode.RaceSingleRace)
       	    {
                    _GhostBikeFilesList.SaveFile (fileData);
            }
        }




    }

    #endregion

	#region Record Methods

	/// <summary>
	/// FinishRace later finds this recorder by type in the scene rather than through a stored
	/// reference.
	/// </summary>
	public void InitRecord( GameObject playerbike, int _trafficSeed )
	{



		GhostBikeRecorder recorder = playerbike.AddComponent<GhostBikeRecorder>();
		recorder.SetRecord( playerbike , _trafficSeed);


	}

    /// <summary>
    /// Clears the guard so that the next end message can run FinishRace.
    /// </summary>
    private void onInitIngame()
    {

        _timesUpdated = false;

    }

    /// <summary>
    /// Set after FinishRace, so repeated end messages in one race save times only once.
    /// </summary>
    bool _timesUpdated = false;
    private void onEndIngame()
    {

        if (_timesUpdated == false && Game.Instance.getGameMode() == eGameMode.Race)
        {
            FinishRace();
            _timesUpdated = true;
        }
    }

	/// <summary>
	/// Needs an opponent loaded first, by one of the getters or by SetGhostBike.
	/// </summary>
	public eBikeCategory GetCategory(){
		return _oponentGhostBike.Category;
	}

    /// <summary>
    /// Averages the non-zero slots among the ten kept by UpdateTimes: slots holding 50 and 60 plus
    /// eight empty ones give 55, and no times at all give 0.
    /// </summary>
    float GetPlayerAverageTime(eBikeCategory category)
    {
        string prefs = "player_time_" + (int)category + "_";
        float ret = 0.0f;
        float time = 0.0f;
        int count = 0;
        for (int i = 0; i < 10; i++)
        {
            time =  PlayerPrefs.GetFloat(prefs + i, 0.0f);
            if (time > 0)
            {
                count++;
                ret += time;
            }
        }
        if (count > 0)
        {
            ret /= count;
        }
        return ret;

    }

    /// <summary>
    /// Zero means no best time yet.
    /// </summary>
    float GetPlayerBestTime(eBikeCategory category)
    {
        string prefs = "player_best_time_" + (int)category;
        return PlayerPrefs.GetFloat(prefs, 0.0f);

    }

	/// <summary>
	/// Feeds a time into the history without a race.
	/// </summary>
	public void TestUpdateTimes(float time, eBikeCategory category){

		UpdateTimes (time, category);

		GetPlayerAverageTime(category);
	}

    /// <summary>
    /// Shifts slots 0..8 into 1..9, dropping the oldest, and writes the new time to slot 0, so slot
    /// 0 is the newest. The best time changes when the new one is lower or none exists. The
    /// saved-times counter grows with each call, past ten as well.
    /// </summary>
    void UpdateTimes(float time, eBikeCategory category)
    {

        string prefs = "player_time_" + (int)category + "_";
        for (int i = 9; i > 0; i--)
        {
            PlayerPrefs.SetFloat(prefs + i, PlayerPrefs.GetFloat(prefs + (i - 1), 0.0f));
        }
        PlayerPrefs.SetFloat(prefs + 0, time);

        prefs = "player_best_time_" + (int)category;
        float best_time = PlayerPrefs.GetFloat(prefs, 0.0f);
        if (best_time>time || best_time ==0.0f)
        {
            PlayerPrefs.SetFloat(prefs, time);
        }

        PlayerPrefs.SetInt("player_times_saved_" + (int)category, PlayerPrefs.GetInt("player_times_saved_" + (int)category, 0) + 1);

    }

    /// <summary>
    /// Counts every UpdateTimes call for the category, without the ten-slot cap.
    /// </summary>
    int GetPlayerTimesSaved(eBikeCategory category)
    {
        return PlayerPrefs.GetInt("player_times_saved_" + (int)category, 0);
    }

	#endregion

 

    /// <summary>
    /// Version of the ghost format, passed on from the parser.
    /// </summary>
    public float GetMatchVersion()
    {
        return _GhostBikeParser.GetMatchVersion();
    }

	/// <summary>
	/// Returns false unless a deep-link challenge exists. Then it is on when the deep-link switch
	/// is on; otherwise it is on when country filtering is off, or when the player's country is in
	/// the list. Deep link on, deep-link switch off, country filtering on and the country not
	/// listed gives false.
	/// </summary>
	public bool GetChallengeModeActive()
	{
		// si " deep_link_have_challange"= 0 --> NO
		// si " deep_link_have_challange"= 1 --> miro si "challenge_mode_on_off" is xdeeplink or xcountry.
		bool _ChallengeModeActive = false;

		string _Country = Configuration.Instance.GetCountry ();
		bool _deep_link_challange = Configuration.Instance.GetHaveChallengeMode ();
		bool _Challenge_mode_on_off_xdeeplink = Configuration.Instance.GetChallengeModeXDeeplink();
		bool _Challenge_mode_on_off_xcountry = Configuration.Instance.GetChallengeModeXCountry();
		bool _Challenge_mode_country_ok = Configuration.Instance.GetChallengeCountryInList(_Country);

		if (_deep_link_challange == true) 
		{
			if (_Challenge_mode_on_off_xdeeplink == true) {
				_ChallengeModeActive = true;

			} else {

                if (_Challenge_mode_on_off_xcountry == true)
                    {
                        if ( _Challenge_mode_country_ok== true)
                            {
                                _ChallengeModeActive = true;
                            }

                    } else {

						_ChallengeModeActive = true;
                       
                    }
			}
		}

		return _ChallengeModeActive;
	}

}
