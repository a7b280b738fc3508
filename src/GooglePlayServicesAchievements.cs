/*
 * A thin wrapper over Unity's Social API and the Google Play Games platform for achievements and
 * leaderboards. Report calls do nothing unless the local user is authenticated, and their success
 * callbacks are ignored. GetLeaderboardDescriptions loads the top scores, then the matching user
 * profiles. It returns merged rows, each tagged with an incrementing load key.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;

using GooglePlayGames;

using UnityEngine.SocialPlatforms;

using System;

public class GooglePlayServicesAchievements {

	/// <summary>
	/// Counts leaderboard loads, so a caller can tell through getLeaderboardKey which load a row
	/// came from.
	/// </summary>
	int key=0;
	public GooglePlayServicesAchievements() {

	}
	public void ShowAchievements() {
			{
				Social.ShowAchievementsUI();
				Debug.Log("ShowAchievements");
			}			
	}
	
	//unlocks an achievement with a given id
	public void UnlockingAchievement(string id) {
		 if (Social.Active.localUser.authenticated) {
			// Reporting 100 percent progress unlocks the achievement.
			Social.ReportProgress(id, 100.0f, (bool success) => {
				// handle success or failure
			});
		 }
	}
	//increments an achievement a given number of times
	public void IncrementAchievement(string id,int progress) {
		 if (Social.Active.localUser.authenticated) {
			// Adds progress steps to an incremental achievement. For example, 2 adds two steps.
			PlayGamesPlatform.Instance.IncrementAchievement(id, progress, (bool success) => {});
		 }
	}

	public void ShowAchievementsDescriptions(Action<IAchievementDescription[]> callback) 
	{
		if (Social.Active.localUser.authenticated) 
		{
			PlayGamesPlatform.Instance.LoadAchievementDescriptions(descriptions => 
			{
               			if(callback != null) 
						{
							callback(descriptions); 
						}
            		});
		}
	}

	public Achievement getAchievement(string pId) 
	{
		return PlayGamesPlatform.Instance.GetAchievement(pId);
	}
	
	public void ReportScore(long score,string id) 
	{
		if (Social.Active.localUser.authenticated) {
			Social.ReportScore(score, id, (bool success) => {
				// handle success or failure
			});
			
		} 
	}

	public void ShowLeaderboard() 
	{
			{
				Social.ShowLeaderboardUI();
			}			
	}
	
	public void GetLeaderboardDescriptions(string pLeaderboardId, int pRowCount, Action<sLeaderboardUserInfo[]> callback) 
	{
		// With no connection or no signed-in user, the callback never runs.
		if(Configuration.Instance.GetInternetConnectionAvailable())
		if(Social.Active.localUser.authenticated)
		{
			Debug.Log("showLeaderboardDescriptions");
			string[] usersIds = new string[pRowCount];
			sLeaderboardUserInfo[] usersInfo = new sLeaderboardUserInfo[pRowCount];

			// Need to be after LB Score id readed
			int i = 0;
			// The index i is shared by both callbacks and reset to 0 between them. Names are
			// written by position, so the nth profile returned is paired with the nth score.
			PlayGamesPlatform.Instance.LoadScores(pLeaderboardId, pRowCount, (result) => 
			{
				{
					// Incremented before the rows are tagged, so the first load's rows carry key
					// 1.
					key++;
					Debug.Log("LoadScores: " + result.Scores.Length);
					// One row per score loaded, so a board with fewer players shows no blank rows.
					usersIds = new string[result.Scores.Length];
					usersInfo = new sLeaderboardUserInfo[result.Scores.Length];
					foreach(IScore score in result.Scores) {
						usersIds[i] = score.userID;
						usersInfo[i].points = score.value;
						usersInfo[i].rank = score.rank;
						usersInfo[i].key = key;
						i++;
					}
					
					i = 0;

					Social.LoadUsers(usersIds, usersData => {
						Debug.Log("LoadUsers");
						foreach(IUserProfile player in usersData) {
							usersInfo[i].name = player.userName;
							usersInfo[i].image = player.image;
							i++;
						}
						if(callback != null) {
							callback(usersInfo);
						}
					});
				}
			});
		}
	}
	
	public int getLeaderboardKey() {
		return key;
	}
}
