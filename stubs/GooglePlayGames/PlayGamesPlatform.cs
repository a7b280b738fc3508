// Stand-in for the Google Play Games plugin's PlayGamesPlatform: achievements, leaderboards and saved games kept in playgames_state.json, answered synchronously.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	/// <summary>
	/// Every request here is answered from local JSON files, and its callback runs before the
	/// method returns. The plugin's callbacks arrive later, after Play Games services reply.
	/// </summary>
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform sInstance;

		readonly PlayGamesLocalUser mLocalUser;
		readonly PlayGamesSavedGameClient mSavedGameClient;

		PlayGamesPlatform()
		{
			mLocalUser = new PlayGamesLocalUser();
			mSavedGameClient = new PlayGamesSavedGameClient(mLocalUser);
		}

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (sInstance == null)
				{
					sInstance = new PlayGamesPlatform();
				}
				return sInstance;
			}
		}

		public ILocalUser localUser
		{
			get { return mLocalUser; }
		}

		public ISavedGameClient SavedGame
		{
			get { return mSavedGameClient; }
		}

		/// <summary>Profiles of the ids that are known: the signed-in player and the players on the stored leaderboards. Unknown ids are left out.</summary>
		public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
		{
			var profiles = new List<IUserProfile>();
			if (mLocalUser.authenticated && userIds != null)
			{
				PlayGamesState state = PlayGamesStore.LoadState();
				foreach (string userId in userIds)
				{
					if (string.IsNullOrEmpty(userId))
					{
						continue;
					}
					if (userId == mLocalUser.id)
					{
						profiles.Add(new PlayGamesUserProfile(mLocalUser.userName, mLocalUser.id, string.Empty));
						continue;
					}
					ScoreState known = state.Leaderboards.Values.SelectMany(scores => scores).FirstOrDefault(s => s.UserId == userId);
					if (known != null)
					{
						profiles.Add(new PlayGamesUserProfile(known.UserName, known.UserId, string.Empty));
					}
				}
			}
			if (callback != null)
			{
				callback(profiles.ToArray());
			}
		}

		/// <summary>Keeps the highest progress reported for the achievement; 100 or more unlocks it. False when signed out.</summary>
		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool reported = false;
			if (mLocalUser.authenticated && !string.IsNullOrEmpty(achievementID))
			{
				PlayGamesState state = PlayGamesStore.LoadState();
				AchievementState achievement = state.Achievements.Find(a => a.Id == achievementID);
				if (achievement == null)
				{
					achievement = new AchievementState { Id = achievementID };
					state.Achievements.Add(achievement);
				}
				achievement.Percent = Math.Max(achievement.Percent, Math.Min(100.0, Math.Max(0.0, progress)));
				achievement.Unlocked = achievement.Unlocked || achievement.Percent >= 100.0;
				PlayGamesStore.SaveState(state);
				reported = true;
			}
			if (callback != null)
			{
				callback(reported);
			}
		}

		/// <summary>Adds steps to an incremental achievement; with its total from playgames.json ("achievementSteps"),
		/// the progress follows and reaching the total unlocks it. False when signed out.</summary>
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			bool reported = false;
			if (mLocalUser.authenticated && !string.IsNullOrEmpty(achievementID))
			{
				PlayGamesState state = PlayGamesStore.LoadState();
				AchievementState achievement = state.Achievements.Find(a => a.Id == achievementID);
				if (achievement == null)
				{
					achievement = new AchievementState { Id = achievementID };
					state.Achievements.Add(achievement);
				}
				achievement.Steps += Math.Max(0, steps);
				PlayGamesSettings settings = PlayGamesStore.LoadSettings();
				int total;
				// The plugin takes an incremental achievement's total from its definition on the
				// server. Here an id missing from achievementSteps, or a total of 0, leaves
				// Percent and Unlocked as they were, so steps pile up and it never unlocks.
				if (settings != null && settings.AchievementSteps != null && settings.AchievementSteps.TryGetValue(achievementID, out total) && total > 0)
				{
					achievement.Percent = Math.Min(100.0, 100.0 * achievement.Steps / total);
					achievement.Unlocked = achievement.Unlocked || achievement.Steps >= total;
				}
				PlayGamesStore.SaveState(state);
				reported = true;
			}
			if (callback != null)
			{
				callback(reported);
			}
		}

		/// <summary>One description per achievement the game has reported, with its points from playgames.json (0 when not listed).</summary>
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
		{
			var descriptions = new List<IAchievementDescription>();
			if (mLocalUser.authenticated)
			{
				PlayGamesSettings settings = PlayGamesStore.LoadSettings();
				Dictionary<string, int> points = settings == null ? null : settings.AchievementPoints;
				// Only achievements already reported are listed, whereas the plugin lists every
				// achievement defined for the game.
				foreach (AchievementState achievement in PlayGamesStore.LoadState().Achievements)
				{
					int value = 0;
					if (points != null)
					{
						points.TryGetValue(achievement.Id, out value);
					}
					descriptions.Add(new PlayGamesAchievementDescription(achievement.Id, value));
				}
			}
			if (callback != null)
			{
				callback(descriptions.ToArray());
			}
		}

		/// <summary>The state of a reported achievement (unlocked once reported at 100%); null when signed out or never reported.</summary>
		public Achievement GetAchievement(string achId)
		{
			if (!mLocalUser.authenticated)
			{
				return null;
			}
			AchievementState achievement = PlayGamesStore.LoadState().Achievements.Find(a => a.Id == achId);
			return achievement == null ? null : new Achievement { Id = achievement.Id, IsUnlocked = achievement.Unlocked };
		}

		/// <summary>Keeps the signed-in player's best score on that leaderboard. False when signed out.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool reported = false;
			if (mLocalUser.authenticated && !string.IsNullOrEmpty(board))
			{
				PlayGamesState state = PlayGamesStore.LoadState();
				List<ScoreState> scores;
				if (!state.Leaderboards.TryGetValue(board, out scores))
				{
					scores = new List<ScoreState>();
					state.Leaderboards[board] = scores;
				}
				ScoreState mine = scores.Find(s => s.UserId == mLocalUser.id);
				if (mine == null)
				{
					mine = new ScoreState { UserId = mLocalUser.id, Value = score };
					scores.Add(mine);
				}
				mine.UserName = mLocalUser.userName;
				// Higher always counts as better here, though Play Games leaderboards can be set
				// so that lower scores rank first.
				mine.Value = Math.Max(mine.Value, score);
				PlayGamesStore.SaveState(state);
				reported = true;
			}
			if (callback != null)
			{
				callback(reported);
			}
		}

		/// <summary>
		/// The top rowCount scores of the leaderboard, best first, ranked from 1 (empty when signed out).
		/// The plugin has no 3-argument LoadScores; this is the form src calls.
		/// </summary>
		public void LoadScores(string leaderboardId, int rowCount, Action<LeaderboardScoreData> callback)
		{
			var scores = new List<IScore>();
			List<ScoreState> stored;
			if (mLocalUser.authenticated && leaderboardId != null && PlayGamesStore.LoadState().Leaderboards.TryGetValue(leaderboardId, out stored))
			{
				int rank = 0;
				foreach (ScoreState score in stored.OrderByDescending(s => s.Value).Take(Math.Max(0, rowCount)))
				{
					rank++;
					scores.Add(new PlayGamesScore(score.UserId, score.Value, rank));
				}
			}
			if (callback != null)
			{
				callback(new LeaderboardScoreData(scores.ToArray()));
			}
		}

		/// <summary>
		/// Nothing is shown: the achievements are only logged, where the plugin opens the Play
		/// Games achievements screen.
		/// </summary>
		public void ShowAchievementsUI()
		{
			if (!mLocalUser.authenticated)
			{
				Debug.Log("Play Games: the achievements screen needs a signed-in player");
				return;
			}
			List<AchievementState> achievements = PlayGamesStore.LoadState().Achievements;
			Debug.Log("Play Games: achievements screen: " + (achievements.Count == 0 ? "none" :
				string.Join(", ", achievements.Select(a => a.Id + " " + a.Percent + "%" + (a.Unlocked ? " unlocked" : string.Empty)))));
		}

		/// <summary>
		/// This only logs each board's scores, highest first, instead of opening the plugin's
		/// leaderboard screen.
		/// </summary>
		public void ShowLeaderboardUI()
		{
			if (!mLocalUser.authenticated)
			{
				Debug.Log("Play Games: the leaderboards screen needs a signed-in player");
				return;
			}
			Dictionary<string, List<ScoreState>> leaderboards = PlayGamesStore.LoadState().Leaderboards;
			Debug.Log("Play Games: leaderboards screen: " + (leaderboards.Count == 0 ? "none" :
				string.Join("; ", leaderboards.Select(b => b.Key + ": " +
					string.Join(", ", b.Value.OrderByDescending(s => s.Value).Select(s => s.UserName + " " + s.Value))))));
		}
	}

	internal sealed class PlayGamesAchievementDescription : IAchievementDescription
	{
		public string id { get; private set; }
		public int points { get; private set; }

		public PlayGamesAchievementDescription(string id, int points)
		{
			this.id = id;
			this.points = points;
		}
	}

	internal sealed class PlayGamesScore : IScore
	{
		public string userID { get; private set; }
		public long value { get; private set; }
		public int rank { get; private set; }

		public PlayGamesScore(string userID, long value, int rank)
		{
			this.userID = userID;
			this.value = value;
			this.rank = rank;
		}
	}
}
