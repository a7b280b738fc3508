using System;
using System.Collections.Generic;
using UnityEngine;
using VELMENIX.ChallangeMatchmaking.Model;
using VELMENIX.Communication;
using VELMENIX.Social.Model;

/// <summary>
/// The game's client of the challenge server. Every request answers through its callback, at once;
/// a request the server refuses answers with false, null or an empty list, except
/// ChallangeReceiverPlayMatch, which then does not answer, so the caller's timeout popup shows.
/// The session player is the one of the last successful Authenticate.
/// </summary>
public class ChallengesWebService : MonoBehaviour
{
	#region non-public variables
	[SerializeField] private float _timeout = 20f;

	private ChallengeServer _server;
	private ChallengeServer Server {
		get {
			// Created on first use, so the data folder is the one in force when the first request
			// is made.
			if (_server == null) {
				_server = new ChallengeServer();
			}
			return _server;
		}
	}
	#endregion

	#region public variables
	/// <summary>Seconds a caller waits for an answer before showing its timeout popup.</summary>
	public float Timeout {
		get { return _timeout; }
	}
	#endregion

	#region service
	/// <summary>All flags false while the server answers; error while it refuses requests.</summary>
	public void GetServiceInfo(Action<sServerState> callback)
	{
		sServerState state = new sServerState();
		state.error = Server.Refused;
		callback(state);
	}

	/// <summary>
	/// The game's own connectivity check; a server that refuses requests is told by GetServiceInfo, so
	/// the challenge screens show their own server popup.
	/// </summary>
	public void GetInternetConnectionAvailable(Action<bool> callback)
	{
		callback(Configuration.Instance.GetInternetConnectionAvailable());
	}
	#endregion

	#region players
	/// <summary>Starts the session of the player with this Facebook id; a new id makes a new player.</summary>
	public void Authenticate(string fbId, Action<bool> callback)
	{
		callback(Server.Authenticate(fbId));
	}

	/// <summary>Null when no player has this Facebook id.</summary>
	public void GetPlayerByFacebookId(string fbId, Action<Player> callback)
	{
		callback(Server.GetPlayerByFacebookId(fbId));
	}

	public void UpdatePlayerInfo(Player player, Action<bool> callback)
	{
		callback(Server.UpdatePlayerInfo(player));
	}

	/// <summary>The players with these server ids.</summary>
	public void GetPlayerList(List<string> ids, Action<List<Player>> callback)
	{
		callback(Server.GetPlayerList(ids));
	}

	/// <summary>Up to count players other than the session player; never null.</summary>
	public void GetRandomPlayerList(int from, int count, Action<List<Player>> callback)
	{
		callback(Server.GetRandomPlayerList(from, count) ?? new List<Player>());
	}
	#endregion

	#region friends
	/// <summary>Befriends the session player and the player with this server id; the callback always runs.</summary>
	public void AddFriend(string playerId, Action callback)
	{
		Server.AddFriend(playerId);
		callback();
	}

	/// <summary>The server ids of the session player's friends; never null.</summary>
	public void GetFriendList(Action<List<string>> callback)
	{
		callback(Server.GetFriendList() ?? new List<string>());
	}
	#endregion

	#region challenges
	public void GetChallengeStatList(Action<List<ChallengeStats>> callback)
	{
		callback(Server.GetChallengeStatList() ?? new List<ChallengeStats>());
	}

	/// <summary>The session player's challenges not yet raced by their receiver.</summary>
	public void GetActiveChallanges(Action<List<Challenge>> callback)
	{
		callback(Server.GetActiveChallenges() ?? new List<Challenge>());
	}

	public void GetFinishedChallanges(Action<List<Challenge>> callback)
	{
		callback(Server.GetFinishedChallenges() ?? new List<Challenge>());
	}

	/// <summary>Sends the session player's run to the player with this Facebook id; null if it could not be sent.</summary>
	public void StartChallange(string friendFbId, string customData, string ghostText, Action<Challenge> callback)
	{
		callback(Server.StartChallenge(friendFbId, customData, ghostText));
	}

	/// <summary>Answers the challenger's run; no answer when the server gives none.</summary>
	public void ChallangeReceiverPlayMatch(Challenge challenge, Action<string> callback)
	{
		string rawData = Server.ReceiverPlayMatch(challenge);
		if (rawData != null) {
			callback(rawData);
		}
		else {
			Debug.LogWarning("ChallengesWebService: no match data for the challenge");
		}
	}

	/// <summary>Closes a challenge the session player received, with its custom data and who won.</summary>
	public void FinishChallange(Challenge challenge, bool p2Won, Action<bool> callback)
	{
		callback(Server.FinishChallenge(challenge, p2Won));
	}

	public void AcknowledgeChallengeResult(Challenge challenge, Action<bool> callback)
	{
		callback(Server.AcknowledgeChallengeResult(challenge));
	}
	#endregion

	#region notifications
	/// <summary>Null when there is no session or the server refuses.</summary>
	public void GetNotifiactionsCount(Action<NotificationCount> callback)
	{
		callback(Server.GetNotificationsCount());
	}

	public void ClearNotifiactionsCount(Action<bool> callback)
	{
		callback(Server.ClearNotificationsCount());
	}
	#endregion
}
