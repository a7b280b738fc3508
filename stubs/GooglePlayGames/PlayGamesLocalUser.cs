// Stand-in for the Google Play Games plugin's PlayGamesLocalUser: sign-in and player stats from playgames.json in the data folder.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
	{
		bool mAuthenticated;

		internal PlayGamesLocalUser()
			: base(string.Empty, string.Empty, string.Empty)
		{
		}

		public bool authenticated
		{
			get { return mAuthenticated; }
		}

		/// <summary>Signs in the account of playgames.json when it says signedIn; no file, signedIn false or no id: refused.</summary>
		public void Authenticate(Action<bool> callback)
		{
			PlayGamesSettings settings = PlayGamesStore.LoadSettings();
			// Unlike Play Games, which assigns the player id itself, the id here is read from
			// playgames.json and falls back to userName when "id" is empty: userName "Ann" with no
			// id signs in as id "Ann".
			string playerId = settings == null ? null : (string.IsNullOrEmpty(settings.Id) ? settings.UserName : settings.Id);
			if (settings == null || !settings.SignedIn || string.IsNullOrEmpty(playerId))
			{
				mAuthenticated = false;
				ResetIdentity(string.Empty, string.Empty, string.Empty);
				Debug.Log("Play Games: sign-in refused (" + (settings == null ? PlayGamesStore.SettingsFileName + " missing in the data folder" :
					!settings.SignedIn ? "signedIn is false" : "no id") + ")");
			}
			else
			{
				mAuthenticated = true;
				// The avatar address is always empty here, while the plugin takes the player's
				// image address from Play Games.
				ResetIdentity(settings.UserName ?? playerId, playerId, string.Empty);
				Debug.Log("Play Games: signed in as " + userName + " (" + id + ")");
			}
			if (callback != null)
			{
				callback(mAuthenticated);
			}
		}

		/// <summary>The stats of playgames.json ("stats"); absent values are unset. SignInRequired and unset stats when signed out.</summary>
		public void LoadStats(Action<CommonStatusCodes, PlayerStats> callback)
		{
			CommonStatusCodes code = CommonStatusCodes.SignInRequired;
			PlayerStats stats = new PlayerStats();
			if (mAuthenticated)
			{
				PlayGamesSettings settings = PlayGamesStore.LoadSettings();
				PlayerStatsSettings values = settings == null ? null : settings.Stats;
				if (values != null)
				{
					stats.NumberOfPurchases = values.NumberOfPurchases ?? PlayerStats.UnsetInt;
					stats.AvgSessonLength = values.AvgSessonLength ?? PlayerStats.UnsetValue;
					stats.DaysSinceLastPlayed = values.DaysSinceLastPlayed ?? PlayerStats.UnsetInt;
					stats.NumberOfSessions = values.NumberOfSessions ?? PlayerStats.UnsetInt;
					stats.SessPercentile = values.SessPercentile ?? PlayerStats.UnsetValue;
					stats.SpendPercentile = values.SpendPercentile ?? PlayerStats.UnsetValue;
					stats.SpendProbability = values.SpendProbability ?? PlayerStats.UnsetValue;
					stats.ChurnProbability = values.ChurnProbability ?? PlayerStats.UnsetValue;
					stats.TotalSpendNext28Days = values.TotalSpendNext28Days ?? PlayerStats.UnsetValue;
				}
				code = CommonStatusCodes.Success;
			}
			if (callback != null)
			{
				callback(code, stats);
			}
		}
	}
}
