// Stand-in for the challenge server behind the VELMENIX SDK: players, friends, challenges, head-to-head stats and notification counts kept in a file that several runs share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Social.Model;

namespace VELMENIX.Communication
{
    /// <summary>
    /// The challenge server, answered from a state file in the server folder: the folder named by
    /// the environment variable GAME_SERVER, else "server" under Application.persistentDataPath.
    /// Every operation re-reads the file and writes it back after a change, under an exclusive
    /// lock, so two runs with two data folders on one server folder see each other's players and
    /// challenges. A settings file "server.json" holding {"refuse": true} (in the server folder,
    /// else in the data folder) makes every operation fail, as a server that is down.
    /// The session is the player of the last successful Authenticate on this instance.
    /// </summary>
    public class ChallengeServer
    {
        public const string ServerFolderVariable = "GAME_SERVER";
        public const string StateFileName = "challenge_server.json";
        public const string SettingsFileName = "server.json";

        private static readonly JsonSerializerOptions s_jsonOptions = new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly string _serverFolder;
        private readonly string _dataFolder;
        private string _sessionPlayerId;

        public ChallengeServer()
        {
            _dataFolder = Application.persistentDataPath;
            string folder = Environment.GetEnvironmentVariable(ServerFolderVariable);
            _serverFolder = string.IsNullOrEmpty(folder) ? Path.Combine(_dataFolder, "server") : folder;
        }

        /// <summary>True while a settings file says the server refuses every request.</summary>
        public bool Refused
        {
            get
            {
                string path = Path.Combine(_serverFolder, SettingsFileName);
                if (!File.Exists(path))
                {
                    path = Path.Combine(_dataFolder, SettingsFileName);
                }
                if (!File.Exists(path))
                {
                    return false;
                }
                try
                {
                    using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                    {
                        JsonElement refuse;
                        return doc.RootElement.ValueKind == JsonValueKind.Object
                            && doc.RootElement.TryGetProperty("refuse", out refuse)
                            && refuse.ValueKind == JsonValueKind.True;
                    }
                }
                catch (JsonException)
                {
                    Debug.LogWarning("ChallengeServer: unreadable " + path);
                    return false;
                }
            }
        }

        #region Players

        /// <summary>Starts a session for the player with this Facebook id, creating the player if new.</summary>
        public bool Authenticate(string facebookId)
        {
            if (string.IsNullOrEmpty(facebookId))
            {
                return false;
            }
            string playerId = Update(state =>
            {
                Player player = state.FindByFacebookId(facebookId);
                if (player == null)
                {
                    player = new Player();
                    player.PlayerId = Guid.NewGuid().ToString("N");
                    player.Nickname = string.Empty;
                    player.PlayerIdCollection.FacebookId = facebookId;
                    state.Players.Add(player);
                }
                return player.PlayerId;
            });
            if (playerId == null)
            {
                return false;
            }
            _sessionPlayerId = playerId;
            return true;
        }

        /// <summary>The player with this Facebook id, or null if there is none.</summary>
        public Player GetPlayerByFacebookId(string facebookId)
        {
            return Read(state => state.FindByFacebookId(facebookId));
        }

        /// <summary>Saves the session player's nickname, extra ids and data.</summary>
        public bool UpdatePlayerInfo(Player player)
        {
            if (player == null || _sessionPlayerId == null || player.PlayerId != _sessionPlayerId)
            {
                return false;
            }
            return Update(state =>
            {
                Player stored = state.FindById(player.PlayerId);
                if (stored == null)
                {
                    return false;
                }
                stored.Nickname = player.Nickname;
                stored.Data = player.Data;
                if (player.PlayerIdCollection != null && player.PlayerIdCollection.Ids != null)
                {
                    stored.PlayerIdCollection.Ids = new Dictionary<string, string>(player.PlayerIdCollection.Ids);
                }
                return true;
            });
        }

        /// <summary>The players with these ids, each once, unknown ids left out.</summary>
        public List<Player> GetPlayerList(List<string> playerIds)
        {
            if (playerIds == null)
            {
                return null;
            }
            return Read(state =>
            {
                List<Player> players = new List<Player>();
                HashSet<string> seen = new HashSet<string>();
                foreach (string id in playerIds)
                {
                    Player player = state.FindById(id);
                    if (player != null && seen.Add(id))
                    {
                        players.Add(player);
                    }
                }
                return players;
            });
        }

        /// <summary>
        /// Up to count players other than the session player and its friends, in the order they
        /// joined. `from` is the game's remote setting, opaque to this server.
        /// </summary>
        public List<Player> GetRandomPlayerList(int from, int count)
        {
            return Session(state =>
            {
                List<Player> players = new List<Player>();
                List<string> friends;
                if (!state.Friends.TryGetValue(_sessionPlayerId, out friends))
                {
                    friends = new List<string>();
                }
                foreach (Player player in state.Players)
                {
                    if (players.Count >= count)
                    {
                        break;
                    }
                    if (player.PlayerId != _sessionPlayerId && !friends.Contains(player.PlayerId))
                    {
                        players.Add(player);
                    }
                }
                return players;
            });
        }

        #endregion

        #region Friends

        /// <summary>Makes the session player and the player with this id friends of each other.</summary>
        public bool AddFriend(string playerId)
        {
            if (_sessionPlayerId == null || string.IsNullOrEmpty(playerId) || playerId == _sessionPlayerId)
            {
                return false;
            }
            return Update(state =>
            {
                if (state.FindById(playerId) == null || state.FindById(_sessionPlayerId) == null)
                {
                    return false;
                }
                state.Link(_sessionPlayerId, playerId);
                state.Link(playerId, _sessionPlayerId);
                return true;
            });
        }

        /// <summary>The player ids of the session player's friends.</summary>
        public List<string> GetFriendList()
        {
            return Session(state =>
            {
                List<string> friends;
                if (!state.Friends.TryGetValue(_sessionPlayerId, out friends))
                {
                    return new List<string>();
                }
                return new List<string>(friends);
            });
        }

        #endregion

        #region Challenges

        /// <summary>
        /// The session player challenges the player with this Facebook id with a recorded run.
        /// The receiver gets a notification. Null if the receiver is unknown or is the sender.
        /// </summary>
        public Challenge StartChallenge(string receiverFacebookId, string customData, string ghostText)
        {
            if (_sessionPlayerId == null)
            {
                return null;
            }
            return Update(state =>
            {
                Player receiver = state.FindByFacebookId(receiverFacebookId);
                if (receiver == null || receiver.PlayerId == _sessionPlayerId || state.FindById(_sessionPlayerId) == null)
                {
                    return null;
                }
                StoredChallenge stored = new StoredChallenge();
                stored.ChallengeId = Guid.NewGuid().ToString("N");
                stored.Player1Id = _sessionPlayerId;
                stored.Player2Id = receiver.PlayerId;
                stored.RawData = ghostText;
                stored.CustomData = customData;
                stored.Status = Challenge.StatusSent;
                state.Challenges.Add(stored);
                state.Notify(receiver.PlayerId);
                return state.ToChallenge(stored, true);
            });
        }

        /// <summary>Challenges the session player sent or received that are not finished.</summary>
        public List<Challenge> GetActiveChallenges()
        {
            return Session(state => state.ChallengesOf(_sessionPlayerId, false));
        }

        /// <summary>Challenges the session player sent or received that are finished.</summary>
        public List<Challenge> GetFinishedChallenges()
        {
            return Session(state => state.ChallengesOf(_sessionPlayerId, true));
        }

        /// <summary>The challenger's recorded run, for the receiver to race against. Null if not the receiver's.</summary>
        public string ReceiverPlayMatch(Challenge challenge)
        {
            if (challenge == null || _sessionPlayerId == null)
            {
                return null;
            }
            return Read(state =>
            {
                StoredChallenge stored = state.FindChallenge(challenge.ChallengeId);
                if (stored == null || stored.Player2Id != _sessionPlayerId)
                {
                    return null;
                }
                return stored.RawData;
            });
        }

        /// <summary>
        /// The receiver has raced: saves the challenge's custom data, marks it finished, counts the
        /// result in the pair's stats and notifies the challenger.
        /// </summary>
        public bool FinishChallenge(Challenge challenge, bool player2Won)
        {
            if (challenge == null || _sessionPlayerId == null)
            {
                return false;
            }
            return Update(state =>
            {
                StoredChallenge stored = state.FindChallenge(challenge.ChallengeId);
                if (stored == null || stored.Player2Id != _sessionPlayerId || stored.Status == Challenge.StatusFinished)
                {
                    return false;
                }
                stored.CustomData = challenge.CustomData;
                stored.Status = Challenge.StatusFinished;
                state.CountResult(stored.Player1Id, stored.Player2Id, player2Won);
                state.Notify(stored.Player1Id);
                return true;
            });
        }

        /// <summary>
        /// Marks the result of a finished challenge as seen by both players. A result already
        /// acknowledged is refused, so its reward is claimed once.
        /// </summary>
        public bool AcknowledgeChallengeResult(Challenge challenge)
        {
            if (challenge == null || _sessionPlayerId == null)
            {
                return false;
            }
            return Update(state =>
            {
                StoredChallenge stored = state.FindChallenge(challenge.ChallengeId);
                if (stored == null || stored.Status != Challenge.StatusFinished || stored.Player1Acknowledged
                    || (stored.Player1Id != _sessionPlayerId && stored.Player2Id != _sessionPlayerId))
                {
                    return false;
                }
                stored.Player1Acknowledged = true;
                stored.Player2Acknowledged = true;
                return true;
            });
        }

        /// <summary>The head-to-head stats of every pair the session player is in.</summary>
        public List<ChallengeStats> GetChallengeStatList()
        {
            return Session(state =>
            {
                List<ChallengeStats> list = new List<ChallengeStats>();
                foreach (StoredStats stats in state.Stats)
                {
                    if (stats.Player1Id == _sessionPlayerId || stats.Player2Id == _sessionPlayerId)
                    {
                        ChallengeStats result = new ChallengeStats();
                        result.Player1 = state.FindById(stats.Player1Id);
                        result.Player2 = state.FindById(stats.Player2Id);
                        result.Player1VictoryCount = stats.Player1Victories;
                        result.Player1DefeatCount = stats.Player1Defeats;
                        result.Player2VictoryCount = stats.Player2Victories;
                        result.Player2DefeatCount = stats.Player2Defeats;
                        list.Add(result);
                    }
                }
                return list;
            });
        }

        #endregion

        #region Notifications

        /// <summary>How many notifications the session player has not cleared.</summary>
        public NotificationCount GetNotificationsCount()
        {
            return Session(state =>
            {
                NotificationCount count = new NotificationCount();
                int n;
                count.Count = state.Notifications.TryGetValue(_sessionPlayerId, out n) ? n : 0;
                return count;
            });
        }

        public bool ClearNotificationsCount()
        {
            if (_sessionPlayerId == null)
            {
                return false;
            }
            return Update(state =>
            {
                state.Notifications[_sessionPlayerId] = 0;
                return true;
            });
        }

        #endregion

        #region State file

        /// <summary>Runs a read-only operation for the session player; default when there is no session.</summary>
        private T Session<T>(Func<ServerState, T> operation)
        {
            if (_sessionPlayerId == null)
            {
                return default(T);
            }
            return Read(operation);
        }

        private T Read<T>(Func<ServerState, T> operation)
        {
            return Transact(operation, false);
        }

        private T Update<T>(Func<ServerState, T> operation)
        {
            return Transact(operation, true);
        }

        /// <summary>
        /// Opens the state file exclusively, reads it, runs the operation and, for an update, writes
        /// the state back. Refused (default answer) while the settings file says so.
        /// </summary>
        private T Transact<T>(Func<ServerState, T> operation, bool write)
        {
            if (Refused)
            {
                Debug.Log("ChallengeServer: request refused");
                return default(T);
            }
            Directory.CreateDirectory(_serverFolder);
            string path = Path.Combine(_serverFolder, StateFileName);
            using (FileStream stream = OpenLocked(path))
            {
                ServerState state = null;
                if (stream.Length > 0)
                {
                    state = JsonSerializer.Deserialize<ServerState>(stream, s_jsonOptions);
                }
                if (state == null)
                {
                    state = new ServerState();
                }
                T result = operation(state);
                if (write)
                {
                    stream.SetLength(0);
                    JsonSerializer.Serialize(stream, state, s_jsonOptions);
                }
                return result;
            }
        }

        /// <summary>Waits (up to about 10 s) while another run holds the file.</summary>
        private static FileStream OpenLocked(string path)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException) when (attempt < 500)
                {
                    Thread.Sleep(20);
                }
            }
        }

        #endregion
    }

    /// <summary>The contents of the state file.</summary>
    internal class ServerState
    {
        public List<Player> Players { get; set; } = new List<Player>();

        /// <summary>Player id to the ids of that player's friends.</summary>
        public Dictionary<string, List<string>> Friends { get; set; } = new Dictionary<string, List<string>>();

        public List<StoredChallenge> Challenges { get; set; } = new List<StoredChallenge>();

        public List<StoredStats> Stats { get; set; } = new List<StoredStats>();

        /// <summary>Player id to the count of notifications not yet cleared.</summary>
        public Dictionary<string, int> Notifications { get; set; } = new Dictionary<string, int>();

        public Player FindById(string playerId)
        {
            return Players.Find(p => p.PlayerId == playerId);
        }

        public Player FindByFacebookId(string facebookId)
        {
            if (string.IsNullOrEmpty(facebookId))
            {
                return null;
            }
            return Players.Find(p => p.PlayerIdCollection != null && p.PlayerIdCollection.FacebookId == facebookId);
        }

        public StoredChallenge FindChallenge(string challengeId)
        {
            return Challenges.Find(c => c.ChallengeId == challengeId);
        }

        public void Link(string playerId, string friendId)
        {
            List<string> friends;
            if (!Friends.TryGetValue(playerId, out friends))
            {
                friends = new List<string>();
                Friends[playerId] = friends;
            }
            if (!friends.Contains(friendId))
            {
                friends.Add(friendId);
            }
        }

        public void Notify(string playerId)
        {
            int count;
            Notifications.TryGetValue(playerId, out count);
            Notifications[playerId] = count + 1;
        }

        public List<Challenge> ChallengesOf(string playerId, bool finished)
        {
            List<Challenge> list = new List<Challenge>();
            foreach (StoredChallenge stored in Challenges)
            {
                bool involved = stored.Player1Id == playerId || stored.Player2Id == playerId;
                if (involved && (stored.Status == Challenge.StatusFinished) == finished)
                {
                    list.Add(ToChallenge(stored, false));
                }
            }
            return list;
        }

        /// <summary>The model of a stored challenge; the run's text only when asked for.</summary>
        public Challenge ToChallenge(StoredChallenge stored, bool withRawData)
        {
            Challenge challenge = new Challenge();
            challenge.ChallengeId = stored.ChallengeId;
            challenge.Player1 = FindById(stored.Player1Id);
            challenge.Player2 = FindById(stored.Player2Id);
            challenge.Player1Match.RawData = withRawData ? stored.RawData : string.Empty;
            challenge.CustomData = stored.CustomData;
            challenge.Status = stored.Status;
            challenge.Player1AcknowledgedResult = stored.Player1Acknowledged;
            challenge.Player2AcknowledgedResult = stored.Player2Acknowledged;
            return challenge;
        }

        /// <summary>Counts one finished challenge in the stats of its pair, whichever way round the pair was first stored.</summary>
        public void CountResult(string challengerId, string receiverId, bool receiverWon)
        {
            StoredStats stats = Stats.Find(s => (s.Player1Id == challengerId && s.Player2Id == receiverId)
                                             || (s.Player1Id == receiverId && s.Player2Id == challengerId));
            if (stats == null)
            {
                stats = new StoredStats();
                stats.Player1Id = challengerId;
                stats.Player2Id = receiverId;
                Stats.Add(stats);
            }
            string winnerId = receiverWon ? receiverId : challengerId;
            if (stats.Player1Id == winnerId)
            {
                stats.Player1Victories++;
                stats.Player2Defeats++;
            }
            else
            {
                stats.Player2Victories++;
                stats.Player1Defeats++;
            }
        }
    }

    internal class StoredChallenge
    {
        public string ChallengeId { get; set; }
        public string Player1Id { get; set; }
        public string Player2Id { get; set; }
        public string RawData { get; set; }
        public string CustomData { get; set; }
        public int Status { get; set; }
        public bool Player1Acknowledged { get; set; }
        public bool Player2Acknowledged { get; set; }
    }

    internal class StoredStats
    {
        public string Player1Id { get; set; }
        public string Player2Id { get; set; }
        public int Player1Victories { get; set; }
        public int Player1Defeats { get; set; }
        public int Player2Victories { get; set; }
        public int Player2Defeats { get; set; }
    }
}
