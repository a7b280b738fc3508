// Stand-in for the Google Play Games services backend: the account settings (playgames.json, in the data folder) and what was reported or saved (playgames_state.json, in the data folder or the account's cloudFolder).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace GooglePlayGames
{
	internal static class PlayGamesStore
	{
		public const string SettingsFileName = "playgames.json";
		public const string StateFileName = "playgames_state.json";

		static readonly JsonSerializerOptions s_options = new JsonSerializerOptions {
			PropertyNameCaseInsensitive = true,
			PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
			WriteIndented = true
		};

		/// <summary>The settings, or null when the file is missing or unreadable.</summary>
		public static PlayGamesSettings LoadSettings()
		{
			string path = Path.Combine(Application.persistentDataPath, SettingsFileName);
			if (!File.Exists(path))
			{
				return null;
			}
			try
			{
				return JsonSerializer.Deserialize<PlayGamesSettings>(File.ReadAllText(path), s_options);
			}
			catch (JsonException e)
			{
				Debug.LogWarning("Play Games: " + SettingsFileName + " is not valid: " + e.Message);
				return null;
			}
		}

		/// <summary>
		/// The folder of playgames_state.json, the part the Play Games servers keep: "cloudFolder" of
		/// playgames.json (relative to the data folder) when given, so data folders naming the same
		/// folder are devices of one account; else the data folder itself.
		/// </summary>
		static string StateFolder()
		{
			PlayGamesSettings settings = LoadSettings();
			if (settings == null || string.IsNullOrEmpty(settings.CloudFolder))
			{
				return Application.persistentDataPath;
			}
			return Path.GetFullPath(Path.Combine(Application.persistentDataPath, settings.CloudFolder));
		}

		public static PlayGamesState LoadState()
		{
			string path = Path.Combine(StateFolder(), StateFileName);
			PlayGamesState state = null;
			if (File.Exists(path))
			{
				try
				{
					state = JsonSerializer.Deserialize<PlayGamesState>(File.ReadAllText(path), s_options);
				}
				catch (JsonException e)
				{
					Debug.LogWarning("Play Games: " + StateFileName + " is not valid, starting empty: " + e.Message);
				}
			}
			state = state ?? new PlayGamesState();
			state.Achievements = state.Achievements ?? new List<AchievementState>();
			state.Leaderboards = state.Leaderboards ?? new Dictionary<string, List<ScoreState>>();
			state.SavedGames = state.SavedGames ?? new Dictionary<string, SavedGameState>();
			return state;
		}

		public static void SaveState(PlayGamesState state)
		{
			string folder = StateFolder();
			Directory.CreateDirectory(folder);
			File.WriteAllText(Path.Combine(folder, StateFileName), JsonSerializer.Serialize(state, s_options));
		}
	}

	/// <summary>playgames.json: {"signedIn": true, "userName": "Ann", "id": "g1001", "stats": {...}, "achievementPoints": {"id": 10}, "achievementSteps": {"id": 25}, "cloudFolder": "../cloud-ann"}.</summary>
	internal sealed class PlayGamesSettings
	{
		public bool SignedIn { get; set; }
		public string UserName { get; set; }
		public string Id { get; set; }
		public PlayerStatsSettings Stats { get; set; }
		public Dictionary<string, int> AchievementPoints { get; set; }
		public Dictionary<string, int> AchievementSteps { get; set; }
		/// <summary>Where the account's saved games, achievements and scores are kept; see StateFolder.</summary>
		public string CloudFolder { get; set; }
	}

	/// <summary>The player stats Play Games would compute; an absent value is unset (-1).</summary>
	internal sealed class PlayerStatsSettings
	{
		public int? NumberOfPurchases { get; set; }
		public float? AvgSessonLength { get; set; }
		public int? DaysSinceLastPlayed { get; set; }
		public int? NumberOfSessions { get; set; }
		public float? SessPercentile { get; set; }
		public float? SpendPercentile { get; set; }
		public float? SpendProbability { get; set; }
		public float? ChurnProbability { get; set; }
		public float? TotalSpendNext28Days { get; set; }
	}

	internal sealed class PlayGamesState
	{
		/// <summary>In the order the game first reported them.</summary>
		public List<AchievementState> Achievements { get; set; }
		/// <summary>Leaderboard id -> the best score of each player.</summary>
		public Dictionary<string, List<ScoreState>> Leaderboards { get; set; }
		/// <summary>Saved game file name -> its contents.</summary>
		public Dictionary<string, SavedGameState> SavedGames { get; set; }
	}

	internal sealed class AchievementState
	{
		public string Id { get; set; }
		public double Percent { get; set; }
		public bool Unlocked { get; set; }
		public int Steps { get; set; }
	}

	internal sealed class ScoreState
	{
		public string UserId { get; set; }
		public string UserName { get; set; }
		public long Value { get; set; }
	}

	internal sealed class SavedGameState
	{
		public string Description { get; set; }
		public TimeSpan TotalTimePlayed { get; set; }
		public DateTime LastModified { get; set; }
		/// <summary>Base64 in the file.</summary>
		public byte[] Data { get; set; }
	}
}
