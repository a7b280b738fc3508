/*
 * Sorts the signed-in player into a spending category from the Play Games player stats and caches
 * it. GetPlayerStatType(callback) returns the cached category at once when it is known. Otherwise
 * it loads the stats and hands the result back from a coroutine on a later frame. Each category
 * that is set is also passed to NortaVoController as an int, and the first categorized result on a
 * device is sent once as an analytics event.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Achievements;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;


public class GooglePlayServicesPlayerStats : MonoBehaviour {

	[SerializeField] ePlayerStatType _defaultEditorType = ePlayerStatType.churner;

	bool _gettingPlayerStatType = false;

	Action<ePlayerStatType> _playerStatTypeCallback;
	ePlayerStatType _playerStatTypeResult;

	Coroutine _gettingPlayerStatTypeRoutine;

	private ePlayerStatType _PlayerStatType = ePlayerStatType.uncategorized;

	// Use this for initialization
	void Start () {
	    
	}

	/// <summary>
	/// Always answers through callback: uncategorized when no one is signed in or the stats call
	/// fails, otherwise the category decided below.
	/// </summary>
	private void LoadStats(Action<ePlayerStatType> callback){
		if(Social.Active.localUser.authenticated){
			PlayGamesLocalUser user = (PlayGamesLocalUser)Social.Active.localUser;
			user.LoadStats((CommonStatusCodes codes, PlayerStats stats) =>{

				Debug.Log("stats.AvgSessonLength "+stats.AvgSessonLength);
				Debug.Log("stats.ChurnProbability "+stats.ChurnProbability);
				Debug.Log("stats.DaysSinceLastPlayed "+stats.DaysSinceLastPlayed);
				Debug.Log("stats.NumberOfSessions "+stats.NumberOfSessions);
				Debug.Log("stats.NumberOfPurchases "+stats.NumberOfPurchases);
				Debug.Log("stats.SessPercentile "+stats.SessPercentile);
				Debug.Log("stats.SpendPercentile "+ stats.SpendPercentile);
				if(codes == CommonStatusCodes.Success || codes == CommonStatusCodes.SuccessCached){
					ePlayerStatType type = ePlayerStatType.uncategorized;
					// Example: SpendProbability 0.1 with ChurnProbability 0.7 gives noSpender,
					// then churner. SpendProbability 0.4 with TotalSpendNext28Days 3 gives
					// lowNPSpenders, and with no next-28-days value it gives highNPSpenders.
					if (stats.SpendProbability < 0.25f){
						type = ePlayerStatType.noSpender;
					}else{
						if(stats.HasTotalSpendNext28Days()){
		    				if (stats.TotalSpendNext28Days < 5f){
		    					type = ePlayerStatType.lowNPSpenders;
		    				}else{
		    					type = ePlayerStatType.highNPSpenders;
		    				}
						}else{
							type = ePlayerStatType.highNPSpenders;
						}
					}
					// Churn only refines noSpender; a spender with high churn keeps its spend
					// category.
					if(type == ePlayerStatType.noSpender && stats.HasChurnProbability()){
						if(stats.ChurnProbability > 0.5f){
							type = ePlayerStatType.churner;
						}
					}
					if(type != ePlayerStatType.uncategorized){
						SetPlayerStatType(type);
					}
					callback(type);
				}else{
					callback(ePlayerStatType.uncategorized);
				}
					});
		}else{
			callback(ePlayerStatType.uncategorized);
		}
	}
	public void SetPlayerStatType(ePlayerStatType type){
		NortaVoController.Instance.SetGPSSpender((int)type);
		_PlayerStatType = type;
	}
	
	public ePlayerStatType GetPlayerStatType(){
		return _PlayerStatType;
	}

	public void GetPlayerStatType(Action<ePlayerStatType> callback){
		ePlayerStatType result = GetPlayerStatType();
		if(result != ePlayerStatType.uncategorized){
			callback(result);
			return;
		}
		_gettingPlayerStatType = false;
		_playerStatTypeCallback = callback;
		_playerStatTypeResult = ePlayerStatType.uncategorized;
		if(_gettingPlayerStatTypeRoutine != null) StopCoroutine(_gettingPlayerStatTypeRoutine);
		_gettingPlayerStatTypeRoutine = StartCoroutine(ReturnCallbackPlayerStatType());
		// An uncategorized answer, such as for a signed-out player, is stored as churner. After
		// this load the cached value stays categorized until SetPlayerStatType resets it, as
		// SingOut does.
		LoadStats((ePlayerStatType t) =>{
			if(t == ePlayerStatType.uncategorized){
				t = ePlayerStatType.churner;
			}
			_playerStatTypeResult = t;
			_gettingPlayerStatTypeRoutine = null;
			_gettingPlayerStatType = true;
			SetPlayerStatType(t);
		});
	}
	IEnumerator ReturnCallbackPlayerStatType()
	{
		// Polls, once per frame, the flag set by the LoadStats callback, so the caller's callback
		// runs at the earliest on the next frame, even when LoadStats answered at once.
		while(!_gettingPlayerStatType)
		{
			yield return null;
		}
		if(_playerStatTypeCallback != null) _playerStatTypeCallback(_playerStatTypeResult);
		SendEventPlayerStatType();
	}

	void SendEventPlayerStatType(){
		// The PlayerPrefs flag limits the analytics event to the first categorized result on this
		// device.
		if(PlayerPrefs.GetInt("SendEventPlayerStatType",0) == 0){
			ePlayerStatType _playerType = GetPlayerStatType();
			if( _playerType != ePlayerStatType.uncategorized){
				PlayerPrefs.SetInt("SendEventPlayerStatType",1);
				Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_iap,"N/A",eAnalyticsEvent.event_iap.ToString(),"CategorizacionPlayerStat",GetPlayerStatType().ToString());
			}
		}
	}

}
