/*
 * Builds the list of challenge entries shown to the local player by running a staged coroutine
 * that waits, one frame at a time, on a chain of Facebook and challenge web service callbacks,
 * each of which sets a flag the coroutine polls. GetData starts that loader after a server check,
 * together with a timeout coroutine. The two share _dataLoaded and _callback, and each nulls
 * _callback after calling it, so the caller hears back at most once, with either the sorted list
 * or null. Every stage adds to or updates _ChallengesDataList, so the order of stages matters.
 * Finished challenges are only stored, and become history rows when a public getter asks for them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VELMENIX.Social.Model;
using VELMENIX.ChallangeMatchmaking.Model;

/// <summary>
/// A MonoBehaviour so it can run coroutines; most fields below are written inside asynchronous
/// callbacks and read by later loading stages.
/// </summary>
public class UIChallengesController : MonoBehaviour
{

    /// <summary>
    /// Works as a marker: iLoadData waits until the name callback in GetFBUserData replaces this
    /// value.
    /// </summary>
    private string _localFBUserName = "NoName";
    private string _localFBUserId;
    private Sprite _localFBUserAvatar;

    /// <summary>
    /// Set by the player lookup in AutenticateCallback. iLoadData waits for it to be non-null, and
    /// the stats, history and invite code all read its PlayerId.
    /// </summary>
    private Player _localBxPlayer;
    private string _localFirebaseId;

    private ChallengesWebService _ChallengesWebServiceManager;
    private FacebookManagerRTTM _facebookManager;
    /// <summary>
    /// The list handed to the caller. GetFBFriends creates it anew, and later stages append to it
    /// or update entries they match by fbid.
    /// </summary>
    private List<ChallengePlayerData> _ChallengesDataList;
    private List<ChallengeHistorialData> _ChallengeHistorialData;

    /// <summary>
    /// Completion flags: each one is set by a stage's callback and polled by iLoadData before the
    /// next stage starts.
    /// </summary>
    private bool _fbfriendsLoaded = false;
    private bool _bxfriendsAdded = false;
    private bool _bxfriendsIdsLoaded = false;
    private bool _fbusersPictureLoaded = false;
    private bool _bxActiveChallengesLoaded = false;
    private bool _bxFinishedChallengesLoaded = false;
    private bool _bxChallengesStatsLoaded = false;
    private bool _bxRandomPlayersLoaded = false;
    private bool _dataLoaded = false;

    /// <summary>
    /// The first counts active challenges where a non-friend opponent is waiting for the local
    /// player. The second is half the configured random player count.
    /// DeleteLocalChallengeRandomPlayers uses the smaller of the two.
    /// </summary>
    private int _RealChallengeToPlayRandomPlayers = 0;
    private int _localRandomChallengesToPlay = 0;

    private List<string> _bxfriendIds;
    private List<string> _bxUsersStatsIds;
    private List<ChallengeStats> _challengeStats;
    private List<Challenge> _finishedChallenges;

    /// <summary>
    /// Invite link ids kept after Configuration clears them, so SetNewFriends can still flag those
    /// players at the end of the load.
    /// </summary>
    private string[] _newFriendsIds;

    void Update()
    {

    }

    /// <summary>
    /// Caller's callback. Whichever path uses it sets it to null, so it runs at most once.
    /// </summary>
    System.Action<List<ChallengePlayerData>> _callback;

    /// <summary>
    /// Only when the scene's UIServerChallengeCheck reports the server as reachable are the timeout
    /// and loader coroutines started together. Otherwise the callback passed in receives null and
    /// nothing is loaded.
    /// </summary>
    public void GetData( System.Action<List<ChallengePlayerData>> callback)
    {
        _ChallengesWebServiceManager = Main.Instance.ChallengesWebService;
        _facebookManager = FacebookManagerRTTM.Instance;
        _callback = callback;
        _localFBUserId = _facebookManager.userLocalId;
        UnityEngine.Object.FindObjectOfType<UIServerChallengeCheck>().CheckServer((bool serverOk) => {
            if (serverOk)
            {
                StartCoroutine(iCheckTimeout(_ChallengesWebServiceManager.Timeout));
                StartCoroutine(iLoadData());
            }
            else
            {
                callback(null);
            }
        });
    }

    /// <summary>
    /// Adds unscaled frame time until _dataLoaded turns true. For example, with a 10 s timeout at
    /// 60 fps it fires after about 600 frames. On timeout it shows a warning popup whose handler
    /// passes null to the caller. iLoadData is not stopped and keeps waiting on its stages.
    /// </summary>
    IEnumerator iCheckTimeout(float timeout)
    {
        float timer = 0f;
        timer = 0f;
        while (!_dataLoaded)
        {
            // Unscaled time keeps the countdown running even when Time.timeScale is 0.
            timer += Time.unscaledDeltaTime;
            if (timer > timeout)
            {
                // Setting the flag here ends this loop after the current frame, so the popup is
                // added only once.
                _dataLoaded = true;
                GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtTimeOutTitle"), Language.LanguageSettings.GetString("txtTimeOutDesc"), delegate (bool a)
                {
                    if (_callback != null)
                    {
                        _callback(null);
                    }
                    _callback = null;
                });
            }
            yield return null;
        }
    }

    private float _debugtime = 0f;
    /// <summary>
    /// Two separate stopwatches, chosen by b. The first call only records the start time. Each
    /// later call logs the time since the previous call and restarts. For example, a start at 12.0
    /// s and a call at 12.5 s logs T:0.5. A value of 0 means the stopwatch has not started.
    /// </summary>
    void DebugTime(string action,bool b=false)
    {
        if (!b)
        {
            if (_debugtime == 0)
            {
                Debug.Log("Debug Time Initialized");
                _debugtime = Time.realtimeSinceStartup;
            }
            else
            {
                // The field briefly holds the elapsed time for the log line, then is reset to the
                // current time.
                _debugtime = Time.realtimeSinceStartup - _debugtime;
                Debug.Log("Debug Time " + action + " T:" + _debugtime);
                _debugtime = Time.realtimeSinceStartup;
            }
        }
        else
        {
            if (_debugtimeB == 0)
            {
                Debug.Log("Debug Time Initialized B");
                _debugtimeB = Time.realtimeSinceStartup;
            }
            else
            {
                _debugtimeB = Time.realtimeSinceStartup - _debugtimeB;
                Debug.Log("Debug Time B " + action + " T:" + _debugtimeB);
                _debugtimeB = Time.realtimeSinceStartup;
            }
        }
    }

    private float _debugtimeB = 0f;
    /// <summary>
    /// Each stage starts a request, then yields until its callback sets a flag. The order matters.
    /// The list must exist before random players, stats and challenges add to it, _bxfriendIds must
    /// be loaded before GetPlayerList, and _localBxPlayer must be set before the stats callback
    /// runs. If a callback never arrives, the loop stays at that stage, and only iCheckTimeout
    /// tells the user.
    /// </summary>
    IEnumerator iLoadData()
    {
        // Clearing the flag keeps iCheckTimeout counting while the stages run.
        _dataLoaded = false;
        DebugTime("", false);
        DebugTime("",true);
        GetFBUserData();

        // Only the name is waited for. The picture request from the same call can finish later.
        while (_localFBUserName == "NoName")
        {
            yield return null;
        }

        DebugTime("GetFBUserData",false);

        // Read before authenticating, because the player lookup inside AutenticateCallback writes
        // this token into the player's ids.
        _localFirebaseId = MessagingManager.Instance.GetFirebaseMessagingToken();

        // If authentication fails or no player is found, _localBxPlayer stays null and the loop
        // below keeps waiting.
        _ChallengesWebServiceManager.Authenticate(_localFBUserId, AutenticateCallback);

        while (_localBxPlayer == null)
        {
            yield return null;
        }
        Debug.Log("_localBxPlayer " + _localBxPlayer.PlayerId);

        GetFBFriends();

        while (!_fbfriendsLoaded)
        {
            yield return null;
        }

        DebugTime("GetFBFriends", false);

        // Started as a coroutine because it waits for each AddFriend callback before sending the
        // next one.
        StartCoroutine(AddBXFriends());

        while (!_bxfriendsAdded)
        {
            yield return null;
        }
        DebugTime("AddBXFriends", false);

        GetBXFriendsIds();

        while (!_bxfriendsIdsLoaded)
        {
            yield return null;
        }

        DebugTime("GetBXFriendsIds", false);

        GetBXRandomPlayers();

        while (!_bxRandomPlayersLoaded)
        {
            yield return null;
        }

        DebugTime("GetBXRandomPlayers", false);

        // The stats callback ends by calling GetPlayerList, whose own callback sets the flag, so
        // this wait covers both requests.
        _ChallengesWebServiceManager.GetChallengeStatList(GetChallengesStatsCallback);

        while (!_bxChallengesStatsLoaded)
        {
            yield return null;
        }

        DebugTime("GetChallengeStatList", false);

        // Runs after the player lookups because SetStats matches entries through their player
        // field. Entries that GetActiveChallengesCallback adds later get no win or loss counts.
        SetStats();

        _ChallengesWebServiceManager.GetActiveChallanges(GetActiveChallengesCallback);

        while (!_bxActiveChallengesLoaded)
        {
            yield return null;
        }

        DebugTime("GetActiveChallanges", false);

        // The finished challenges are only stored here. GetFinishedChallengesUIData turns them
        // into rows when asked.
        _ChallengesWebServiceManager.GetFinishedChallanges(GetFinishedChallengesCallback);

        while (!_bxFinishedChallengesLoaded)
        {
            yield return null;
        }

        DebugTime("GetFinishedChallanges", false);
        DebugTime("Finish", true);
        // Not waited for; its callback only logs.
        _ChallengesWebServiceManager.ClearNotifiactionsCount((bool a)=> {
            DebugTime("ClearNotifiactionsCount",false);
        });

        // The new-friend flags must be set before sorting, because DataSort ranks entries on
        // newBxFriend.
        SetNewFriends();
        DataSort();

        _dataLoaded = true;

        // If the timeout popup was already dismissed, _callback is null and the list is not
        // delivered.
        if (_callback != null)
        {
            _callback(_ChallengesDataList);
        }
        _callback = null;
    }

    /// <summary>
    /// Does nothing unless authentication succeeded. It then looks up the player by Facebook id,
    /// overwrites the nickname with the Facebook name, stores the messaging token under the key
    /// "firebase_messaging_token", saves the language as custom data and pushes the player back,
    /// ignoring the update result. iLoadData continues once the lookup assigns _localBxPlayer.
    /// </summary>
    private void AutenticateCallback(bool authenticated)
    {
        if (authenticated)
        {
            DebugTime("AutenticateCallback", false);
            _ChallengesWebServiceManager.GetPlayerByFacebookId(_localFBUserId, delegate (Player player)
            {
                _localBxPlayer = player;
                DebugTime("GetPlayerByFacebookId", false);
                if (_localBxPlayer != null)
                {
                    _localBxPlayer.Nickname = _localFBUserName;
                    _localBxPlayer.PlayerIdCollection.Ids["firebase_messaging_token"] = _localFirebaseId;
                    PlayerCustomData cd = new PlayerCustomData();
                    // Stores the enum's integer value as text; a language value of 2 becomes "2".
                    cd.language = ((int)Language.LanguageSettings.currenLanguage).ToString();
                    _localBxPlayer.Data = new PlayerCustomDataSerializer().Serialize(cd);
                    _ChallengesWebServiceManager.UpdatePlayerInfo(_localBxPlayer, delegate (bool result)
                    {
                    });
                }
            });
        }
    }

    /// <summary>
    /// Merges active challenges into the list. A challenge is skipped when the floor of its
    /// match_version is higher than the floor of the local match version: 2.7 against 2.1 is kept
    /// (2 = 2), but 3.0 against 2.9 is dropped. Status 4 is handled as finished. An opponent not
    /// yet in the list becomes a new random-player entry.
    /// </summary>
    private void GetActiveChallengesCallback(List<Challenge> challenges)
    {
        foreach (Challenge challange in challenges)
        {
            ChallengeCustomData CD = new ChallengeCustomDataSerializer().Deserialize(challange.CustomData);

            if (Mathf.FloorToInt(CD.match_version) <= Mathf.FloorToInt(UnityEngine.Object.FindObjectOfType<GhostBikeManager>().GetMatchVersion()))
            {
                bool isDefined = false;
                for (int i = 0; i < _ChallengesDataList.Count; i++)
                {

                    if (challange.Status != 4)
                    {
                        // When the listed friend is Player1, they sent the challenge, so the entry
                        // becomes play and shows their bike. When they are Player2, the local
                        // player sent it, so the entry becomes sent.
                        if (_ChallengesDataList[i].fbid == challange.Player1.PlayerIdCollection.FacebookId)
                        {
                            isDefined = true;
                            _ChallengesDataList[i].challenge = challange;
                            _ChallengesDataList[i].state = eChallegeState.play;
                            _ChallengesDataList[i].bike = CD.p1_bike;
                        }
                        if (_ChallengesDataList[i].fbid == challange.Player2.PlayerIdCollection.FacebookId)
                        {
                            isDefined = true;
                            _ChallengesDataList[i].challenge = challange;
                            _ChallengesDataList[i].state = eChallegeState.sent;
                        }
                    }
                    else
                    {
                        // A finished challenge marks only the entries of its players, and never
                        // becomes a new entry.
                        isDefined = true;
                        if (_ChallengesDataList[i].fbid == challange.Player1.PlayerIdCollection.FacebookId || _ChallengesDataList[i].fbid == challange.Player2.PlayerIdCollection.FacebookId)
                        {
                            Debug.Log("GetActiveChallengesCallback estado == finished");
                            _ChallengesDataList[i].state = eChallegeState.finished;
                        }
                    }
                }

                // Unknown opponents get an entry marked as a random player. A blank nickname
                // becomes "guest_" plus a number from 1000 to 9999, because the upper bound of the
                // int Random.Range is excluded.
                if (!isDefined)
                {
                    ChallengePlayerData CPD = new ChallengePlayerData();
                    CPD.isRandomPlayer = true;
                    CPD.name = string.Empty;

                    if (challange.Player2.Nickname == null || challange.Player2.Nickname == string.Empty)
                    {
                        challange.Player2.Nickname = "guest_" + Random.Range(1000, 10000);
                    }

                    if (challange.Player1.Nickname == null || challange.Player1.Nickname == string.Empty)
                    {
                        challange.Player1.Nickname = "guest_" + Random.Range(1000, 10000);
                    }

                    // If the local player is Player1, the opponent is Player2 and the challenge is
                    // waiting on them. Otherwise the local player must answer, which counts toward
                    // _RealChallengeToPlayRandomPlayers.
                    if (_localFBUserId == challange.Player1.PlayerIdCollection.FacebookId)
                    {
                        CPD.fbid = challange.Player2.PlayerIdCollection.FacebookId;
                        CPD.player = challange.Player2;
                        CPD.challenge = challange;
                        CPD.state = eChallegeState.sent;
                        CPD.avatar = null;
                        CPD.name = challange.Player2.Nickname;
                    }
                    else
                    {
                        _RealChallengeToPlayRandomPlayers++;
                        CPD.fbid = challange.Player1.PlayerIdCollection.FacebookId;
                        CPD.player = challange.Player1;
                        CPD.challenge = challange;
                        CPD.state = eChallegeState.play;
                        CPD.avatar = null;
                        CPD.name = challange.Player1.Nickname;
                    }
                    _ChallengesDataList.Add(CPD);
                }
            }
        }
        // Runs only after every challenge is processed, so the count it reads is final.
        DeleteLocalChallengeRandomPlayers();
        _bxActiveChallengesLoaded = true;
    }

    /// <summary>
    /// Removes random play entries that have no server challenge, which are the ghost-bike entries
    /// from GetBXRandomPlayers, in list order, up to the smaller of the two counts. For example, 3
    /// real challenges and a local count of 2 remove at most 2 entries; a zero in either count
    /// removes none. Matches are collected first and removed afterwards so the indexed loop is not
    /// disturbed.
    /// </summary>
    void DeleteLocalChallengeRandomPlayers()
    {
        List<ChallengePlayerData> DeleteChallengePlayerData = new List<ChallengePlayerData>();

        int realChallengeToPlay = _RealChallengeToPlayRandomPlayers;
        int localChallengeToPlay = _localRandomChallengesToPlay;

        for (int i = 0; i < _ChallengesDataList.Count; i++)
        {
            if (realChallengeToPlay > 0 && localChallengeToPlay > 0 && _ChallengesDataList[i].isRandomPlayer && _ChallengesDataList[i].state == eChallegeState.play && _ChallengesDataList[i].challenge == null)
            {
                realChallengeToPlay--;
                localChallengeToPlay--;
                DeleteChallengePlayerData.Add(_ChallengesDataList[i]);
            }
        }

        foreach (ChallengePlayerData CPD in DeleteChallengePlayerData)
        {
            _ChallengesDataList.Remove(CPD);
        }
    }

    /// <summary>
    /// Each stats record pairs the local player with someone else, and the other side's id is kept:
    /// if the local player is Player1, Player2's id is stored. Needs _localBxPlayer to be set. The
    /// records are kept for SetStats.
    /// </summary>
    private void GetChallengesStatsCallback(List<ChallengeStats> challengeStats)
    {
        _bxUsersStatsIds = new List<string>();
        _challengeStats = challengeStats;

        for (int i = 0; i < challengeStats.Count; i++)
        {
            if (challengeStats[i].Player1.PlayerId != _localBxPlayer.PlayerId)
            {
                _bxUsersStatsIds.Add(challengeStats[i].Player1.PlayerId);
            }
            else
            {
                _bxUsersStatsIds.Add(challengeStats[i].Player2.PlayerId);
            }
        }

        GetPlayerList();
    }

    /// <summary>
    /// Requests friend ids and stats opponents in one call. An id present in both lists is sent
    /// twice. With no ids at all no request is made, so the flag is set here because no callback
    /// will arrive.
    /// </summary>
    private void GetPlayerList()
    {
        List<string> ids = new List<string>();
        ids.AddRange(_bxfriendIds);
        ids.AddRange(_bxUsersStatsIds);
        if (ids.Count > 0)
        {
            _ChallengesWebServiceManager.GetPlayerList(ids, GetPlayerListCallback);
        }
        else
        {
            _bxChallengesStatsLoaded = true;
        }
    }

    /// <summary>
    /// Each returned player is attached to every entry with the same Facebook id. A player who is
    /// not listed but is in the challenge friend list gets a new send entry. Stats-only opponents
    /// who are neither listed nor friends are not added. A null result still sets the flag.
    /// </summary>
    private void GetPlayerListCallback(List<Player> players)
    {
        if (players != null)
        {
            foreach (Player player in players)
            {
                bool alreadyListed = false;
                bool isBXNotFBFriend = false;

                for (int i = 0; i < _ChallengesDataList.Count; i++)
                {
                    if (_ChallengesDataList[i].fbid == player.PlayerIdCollection.FacebookId)
                    {
                        alreadyListed = true;
                        _ChallengesDataList[i].player = player;
                    }
                }

                if (!alreadyListed)
                {
                    for (int i = 0; i < _bxfriendIds.Count; i++)
                    {
                        if (player.PlayerId == _bxfriendIds[i])
                        {
                            isBXNotFBFriend = true;
                        }
                    }
                }

                if (!alreadyListed && isBXNotFBFriend)
                {
                    ChallengePlayerData CPD = new ChallengePlayerData();
                    CPD.fbid = player.PlayerIdCollection.FacebookId;
                    CPD.player = player;
                    CPD.challenge = null;
                    CPD.state = eChallegeState.send;
                    CPD.avatar = null;
                    CPD.name = player.Nickname;

                    //Get FB data
                    GetFBFriendData(CPD, delegate (ChallengePlayerData friendData) {
                        CPD.name = friendData.name;
                        if (friendData.avatar != null)
                        {
                            CPD.avatar = friendData.avatar;
                        }
                    });

                    _ChallengesDataList.Add(CPD);
                }
            }
        }
        _bxChallengesStatsLoaded = true;
    }

    /// <summary>
    /// For each stats record, copies counts onto entries whose player matches either side. That
    /// side's victory count is stored as loss and its defeat count as win: an entry matching
    /// Player1 with 3 victories and 1 defeat gets loss 3 and win 1. Entries with no player are
    /// skipped, and a later record for the same player overwrites an earlier one.
    /// </summary>
    void SetStats()
    {
        foreach (ChallengeStats stats in _challengeStats)
        {
            for (int i = 0; i < _ChallengesDataList.Count; i++)
            {
                if (_ChallengesDataList[i].player != null)
                {
                    if (_ChallengesDataList[i].player.PlayerId == stats.Player1.PlayerId)
                    {
                        _ChallengesDataList[i].loss = (int)stats.Player1VictoryCount;
                        _ChallengesDataList[i].win = (int)stats.Player1DefeatCount;
                    }
                    if (_ChallengesDataList[i].player.PlayerId == stats.Player2.PlayerId)
                    {
                        _ChallengesDataList[i].loss = (int)stats.Player2VictoryCount;
                        _ChallengesDataList[i].win = (int)stats.Player2DefeatCount;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends two separate requests. The name unblocks iLoadData and is saved to Configuration. The
    /// picture becomes a sprite for history rows, covering the whole texture with its pivot at the
    /// bottom-left corner.
    /// </summary>
    void GetFBUserData()
    {
        _facebookManager.GetUserName(_localFBUserId, delegate (string name)
        {
            _localFBUserName = name;
            Configuration.Instance.SetPlayerName(_localFBUserName);
        });

        _facebookManager.GetUserPicture(_localFBUserId, delegate (Texture2D picture)
        {
            _localFBUserAvatar = Sprite.Create(picture, new Rect(0, 0, picture.width, picture.height), Vector2.zero);
        });
    }

    /// <summary>
    /// Starts a new list with one send entry per Facebook friend and a blank name. Names and
    /// avatars are filled in asynchronously. The friend count is reported as an analytics custom
    /// dimension, and the flag is set right after the loop without waiting for the names.
    /// </summary>
    void GetFBFriends()
    {
        _ChallengesDataList = new List<ChallengePlayerData>();

        _facebookManager.GetUserFriendsData(delegate (IList<RTTMUserData> result)
        {
            foreach (RTTMUserData data in result)
            {
                ChallengePlayerData CPD = new ChallengePlayerData();
                CPD.fbid = data.userId;
                CPD.player = null;
                CPD.challenge = null;
                CPD.state = eChallegeState.send;
                CPD.avatar = null;
                CPD.name = string.Empty;

                _ChallengesDataList.Add(CPD);

                //Get FB data
                GetFBFriendData(CPD, delegate (ChallengePlayerData friendData) {
                    CPD.name = friendData.name;
                    if (friendData.avatar != null)
                    {
                        CPD.avatar = friendData.avatar;
                    }
                });
            }
            Configuration.Instance.Gps.SaveCustomDimension(eAnalyticsEvent.event_multiplayer, eCustomDimension.friends_facebook, result.Count.ToString());
            _fbfriendsLoaded = true;
        });
    }

    /// <summary>
    /// Chains the name request and then the picture request, writes both into the entry passed in
    /// and hands that same object to the callback. A null picture leaves the avatar as it was, and
    /// the callback runs only after the picture request returns.
    /// </summary>
    void GetFBFriendData(ChallengePlayerData c, System.Action<ChallengePlayerData> callback)
    {
        _facebookManager.GetUserName(c.fbid, delegate (string name)
        {
            c.name = name;
            _facebookManager.GetUserPicture(c.fbid, delegate (Texture2D picture)
            {
                if (picture != null)
                {
                    c.avatar = picture;
                }
                callback(c);
            });
        });
    }

    /// <summary>
    /// Sends each non-empty invite link id to AddFriend one at a time, waiting for each callback.
    /// It then clears the stored ids so they are not added again on the next load. Empty ids are
    /// skipped without a request.
    /// </summary>
    IEnumerator AddBXFriends()
    {
        string[] ids = Configuration.Instance.GetDynamicLinkIds();
        _newFriendsIds = ids;
        for (int i = 0; i < ids.Length; i++)
        {
            if (ids[i].Length > 0)
            {
                bool added = false;
                Debug.Log("AddBXFriends id: " + ids[i]);
                _ChallengesWebServiceManager.AddFriend(ids[i], delegate ()
                {
                    added = true;
                });

                while (added == false)
                {
                    yield return null;
                }
            }
        }
        Configuration.Instance.ClearDynamicLinkIds();
        _bxfriendsAdded = true;
    }

    void GetBXFriendsIds()
    {
        _ChallengesWebServiceManager.GetFriendList(delegate (List<string> result)
        {
            _bxfriendIds = result;
            _bxfriendsIdsLoaded = true;
        });
    }

    /// <summary>
    /// Both values come from remote properties with the defaults shown. Half the count, by integer
    /// division (5 gives 2), is the number of local play entries. A count of 0 or less sends no
    /// request and sets the flag directly.
    /// </summary>
    void GetBXRandomPlayers()
    {
        int randomPlayerCount = BxWrapper.Instance.GetIntProperty("challenge_random_players_count", 4);
        _localRandomChallengesToPlay = randomPlayerCount / 2;
        if (randomPlayerCount > 0)
        {
            int randomPlayersFrom = BxWrapper.Instance.GetIntProperty("challenge_random_players_from", 15300);
            _ChallengesWebServiceManager.GetRandomPlayerList(randomPlayersFrom, randomPlayerCount, delegate (List<Player> result)
            {
                int addedLocalChallengePlayers = 0;
                for (int j = 0; j < result.Count; j++)
                {
                    bool alreadyAdded = false;
                    for (int k = 0; k < _ChallengesDataList.Count; k++)
                    {
                        // Players already listed under the same Facebook id are skipped and do not
                        // use up a play slot.
                        if (result[j].PlayerIdCollection.FacebookId == _ChallengesDataList[k].fbid)
                        {
                            alreadyAdded = true;
                        }
                    }
                    if (alreadyAdded == false)
                    {
                        ChallengePlayerData challengePlayer = new ChallengePlayerData();
                        challengePlayer.fbid = result[j].PlayerIdCollection.FacebookId;
                        challengePlayer.player = result[j];
                        challengePlayer.challenge = null;
                        challengePlayer.name = string.Empty;

                        if (challengePlayer.player.Nickname == null || challengePlayer.player.Nickname == string.Empty)
                        {
                            challengePlayer.player.Nickname = "guest_" + Random.Range(1000, 10000);
                        }

                        addedLocalChallengePlayers++;
                        // With a count of 4 (half is 2) and 4 new players, the first 2 become play
                        // entries with a local ghost bike and the last 2 become send entries.
                        if (addedLocalChallengePlayers > _localRandomChallengesToPlay)
                        {
                            challengePlayer.state = eChallegeState.send;
                        }
                        else
                        {
                            challengePlayer.state = eChallegeState.play;
                            // Uses the category of the bike currently selected in Configuration,
                            // so the ghost races in the same class.
                            eBikeCategory bikeCategory = PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory;
                            challengePlayer.ghostbike = Main.Instance.GhostBikeManager.GetGhostBikeLocal(bikeCategory, true);
                            challengePlayer.ghostbike.PlayerName = challengePlayer.player.Nickname;
                            challengePlayer.ghostbike.Country = "default";
                            challengePlayer.bike = challengePlayer.ghostbike.Bike;
                        }
                        challengePlayer.avatar = null;
                        challengePlayer.name = challengePlayer.player.Nickname;
                        challengePlayer.isRandomPlayer = true;

                        _ChallengesDataList.Add(challengePlayer);
                    }
                }
                _bxRandomPlayersLoaded = true;
            });
        }
        else
        {
            _bxRandomPlayersLoaded = true;
        }
    }

    private void GetFinishedChallengesCallback(List<Challenge> challenges)
    {
        _finishedChallenges = challenges;
        _bxFinishedChallengesLoaded = true;
    }

    /// <summary>
    /// Rebuilds the history on every call and reuses the same list object, so a list returned
    /// earlier sees the new contents. For each finished challenge it decodes bikes and times, picks
    /// the side that is not the local player as the opponent, and puts the local avatar on the
    /// local side. Needs _localBxPlayer and _finishedChallenges from a completed load.
    /// </summary>
    void CreateChallengeHistorialDataList()
    {
        if (_ChallengeHistorialData == null)
        {
            _ChallengeHistorialData = new List<ChallengeHistorialData>();
        }
        else
        {
            _ChallengeHistorialData.Clear();
        }

        for (int i = 0; i < _finishedChallenges.Count; i++)
        {
            ChallengeHistorialData CHD = new ChallengeHistorialData();
            CHD.challenge = _finishedChallenges[i];
            ChallengeCustomData sD = new ChallengeCustomDataSerializer().Deserialize(CHD.challenge.CustomData);
            CHD.player1.Biketype = sD.p1_bike;
            CHD.player2.Biketype = sD.p2_bike;
            CHD.player1.Time = sD.p1_time;
            CHD.player2.Time = sD.p2_time;
            if (_localBxPlayer.PlayerId == CHD.challenge.Player1.PlayerId)
            {
                CHD.oponentBxId = CHD.challenge.Player2.PlayerId;
                CHD.oponentName = CHD.challenge.Player2.Nickname;
                CHD.player1.AvatarSprite = _localFBUserAvatar;
            }
            else
            {
                CHD.oponentBxId = CHD.challenge.Player1.PlayerId;
                CHD.oponentName = CHD.challenge.Player1.Nickname;
                CHD.player2.AvatarSprite = _localFBUserAvatar;
            }

            CHD.player1.BxId = CHD.challenge.Player1.PlayerId;
            CHD.player2.BxId = CHD.challenge.Player2.PlayerId;

            CHD.player1.Name = CHD.challenge.Player1.Nickname;
            CHD.player2.Name = CHD.challenge.Player2.Nickname;

            CHD.player1.BikeSprite = PrefabsList.Instance.GetBikeIcon(CHD.player1.Biketype);
            CHD.player2.BikeSprite = PrefabsList.Instance.GetBikeIcon(CHD.player2.Biketype);

            // If the opponent is Player2, they win only with a lower time that is not zero: 44.8
            // against 45.2 is a win, and 0 is a loss. If the opponent is Player1, they win with a
            // lower time or when Player2's time is 0: 50 against 0 is a win.
            if (CHD.oponentBxId == CHD.player2.BxId)
            {
                CHD.oponentwin = CHD.player2.Time < CHD.player1.Time && CHD.player2.Time > 0;
            }
            else
            {
                CHD.oponentwin = CHD.player1.Time < CHD.player2.Time || CHD.player2.Time == 0;
            }
            // Both flags read Player1AcknowledgedResult whichever side the local player is on.
            // claim when the local player did not lose and it is false; share when it is true.
            CHD.claim = ((CHD.oponentwin == false) && (CHD.challenge.Player1AcknowledgedResult == false));
            CHD.share = ((CHD.oponentwin == false) && (CHD.challenge.Player1AcknowledgedResult == true));

            // Any entry that has an avatar and whose player is on either side of the challenge
            // supplies the sprite, which is placed on the opponent's side.
            for (int j = 0; j < _ChallengesDataList.Count; j++)
            {
                if (_ChallengesDataList[j].player != null && _ChallengesDataList[j].avatar != null)
                {
                    if (_ChallengesDataList[j].player.PlayerId == _finishedChallenges[i].Player1.PlayerId || _ChallengesDataList[j].player.PlayerId == _finishedChallenges[i].Player2.PlayerId)
                    {
                        if (CHD.oponentBxId == CHD.player2.BxId)
                        {
                            CHD.player2.AvatarSprite = Sprite.Create(_ChallengesDataList[j].avatar, new Rect(0, 0, _ChallengesDataList[j].avatar.width, _ChallengesDataList[j].avatar.height), Vector2.zero);
                        }
                        else
                        {
                            CHD.player1.AvatarSprite = Sprite.Create(_ChallengesDataList[j].avatar, new Rect(0, 0, _ChallengesDataList[j].avatar.width, _ChallengesDataList[j].avatar.height), Vector2.zero);
                        }
                    }
                }
            }
            _ChallengeHistorialData.Add(CHD);
        }
    }

    /// <summary>
    /// Builds a dynamic link carrying the local player's id, so it needs a completed load. Added
    /// friends come back through AddBXFriends on a later load.
    /// </summary>
    public void Invite()
    {
        DynamicLinksManager dynamicLinksManager = GameObject.FindObjectOfType<DynamicLinksManager>();
        dynamicLinksManager.createLongDynamicLink(_localBxPlayer.PlayerId, string.Empty, string.Empty);
    }

    /// <summary>
    /// Flags entries whose player id equals a non-empty invite link id. Entries with no player are
    /// skipped.
    /// </summary>
    private void SetNewFriends()
    {
        for (int i = 0; i < _ChallengesDataList.Count; i++)
        {
            if (_newFriendsIds != null && _newFriendsIds.Length > 0)
            {
                for (int j = 0; j < _newFriendsIds.Length; j++)
                {
                    if (_ChallengesDataList[i].player != null && _newFriendsIds[j].Length > 0 && _newFriendsIds[j] == _ChallengesDataList[i].player.PlayerId)
                    {
                        _ChallengesDataList[i].newBxFriend = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// List.Sort is not stable, so entries that compare equal may change their order relative to
    /// each other.
    /// </summary>
    private void DataSort()
    {
        _ChallengesDataList.Sort(delegate (ChallengePlayerData a, ChallengePlayerData b)
        {
            int comparison = 0;

            // Random players always sort after friends. Among entries of the same kind, new
            // friends added through invite links come first. After that the order is play, then
            // send, then sent, then finished.
            if (a.isRandomPlayer == true && b.isRandomPlayer == false)
            {
                comparison = 1;
            }
            else if (a.isRandomPlayer == false && b.isRandomPlayer == true)
            {
                comparison = -1;
            }
            else if (a.newBxFriend == true && b.newBxFriend == false)
            {
                comparison = -1;
            }
            else if (b.newBxFriend == true && a.newBxFriend == false)
            {
                comparison = 1;
            }
            else
            {
                // play (0) against sent (3) gives -1, so play comes first.
                comparison = SortOrder(a.state).CompareTo(SortOrder(b.state));
            }
            return comparison;
        });
    }

    /// <summary>Play first, then send, invite and sent; finished entries last.</summary>
    private static int SortOrder(eChallegeState state)
    {
        switch (state)
        {
            case eChallegeState.play:
                return 0;
            case eChallegeState.send:
                return 1;
            case eChallegeState.invite:
                return 2;
            case eChallegeState.sent:
                return 3;
            // Every other state, finished included, shares rank 4.
            default:
                return 4;
        }
    }

    /// <summary>
    /// Runs a full rebuild on each call, going over every finished challenge and every entry.
    /// </summary>
    public List<ChallengeHistorialData> GetFinishedChallengesUIData()
    {
        CreateChallengeHistorialDataList();
        return _ChallengeHistorialData;
    }

    /// <summary>
    /// Linear scan. When fbids repeat, the last match is returned; with no match it returns null.
    /// </summary>
    public ChallengePlayerData GetChallengePlayerData(string fbId)
    {
        ChallengePlayerData CPD = null;
        for (int i = 0; i < _ChallengesDataList.Count; i++)
        {
            if (_ChallengesDataList[i].fbid == fbId)
            {
                CPD = _ChallengesDataList[i];
            }
        }
        return CPD;
    }

    /// <summary>
    /// Uses the same test as the claim flag. Because it rebuilds the history, it also replaces the
    /// contents of any list returned earlier.
    /// </summary>
    public int GetFinishedChallengesToClaim()
    {
        int toClaim = 0;
        List<ChallengeHistorialData> finishedChallenges = GetFinishedChallengesUIData();
        for (int i = 0; i < finishedChallenges.Count; i++)
        {
            if (finishedChallenges[i].oponentwin == false && finishedChallenges[i].challenge.Player1AcknowledgedResult == false)
            {
                toClaim++;
            }
        }
        Debug.Log("GetFinishedChallengesToClaim " + toClaim);
        return toClaim;
    }

    /// <summary>
    /// Sends the underlying Challenge and passes the server result straight to the callback. The
    /// stored history is not changed here.
    /// </summary>
    public void SetChallengeAcknowledgedResult(ChallengeHistorialData challenge, System.Action<bool> callback)
    {
        _ChallengesWebServiceManager.AcknowledgeChallengeResult(challenge.challenge, delegate (bool result)
        {
            callback(result);
        });
    }

}
