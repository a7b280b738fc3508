/*
 * Keeps one GooglePlayServicesHandler alive as the entry point to sign-in and to the saved-game,
 * player-stats, event and achievement helpers it hands out. Awake keeps the first instance and
 * destroys the game object of any later one. Login stores the caller's callback, starts a
 * per-frame timeout coroutine and asks Social.localUser for sign-in. LoginSocial and the timeout
 * each clear the callback after calling it, so the caller hears once, from whichever comes first.
 * SingOut only resets the local flags, the stored GPS-cancel setting and the player stat type.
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
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;



public class GooglePlayServicesHandler : MonoBehaviour {

	[SerializeField] GooglePlayServicesSavedGames _savedGames;
	
	public GooglePlayServicesEvents Events {get{ return _events;}}

	public GooglePlayServicesSavedGames SavedGames {get{ return _savedGames;}}

	[SerializeField]  GooglePlayServicesPlayerStats _PlayerStats;

	public GooglePlayServicesPlayerStats PlayerStats {get{ return _PlayerStats;}}

	public GooglePlayServicesAchievements Achievements {get{ return _Achievements;}}
	
	private GooglePlayServicesEvents _events = new GooglePlayServicesEvents();

	private GooglePlayServicesAchievements _Achievements = new GooglePlayServicesAchievements();
	
	public static GooglePlayServicesHandler Instance {
		get{
			return s_instance; 
		}
	}
	
	[SerializeField] private bool _debug = true;

	[SerializeField] private float _timeout = 15.0f;

	bool _Editorlogued = false;

	float _timer;
	bool _waiting;

	LoginDelegate _Ext_LoginCallback;

	void Start(){
		// Replaces whatever _savedGames held from the Inspector with the first
		// GooglePlayServicesSavedGames found in the scene, or null if there is none.
		_savedGames = FindObjectOfType<GooglePlayServicesSavedGames>();
	}
	
	static GooglePlayServicesHandler  s_instance = null; //no es seteable, asi que solo hay una instancia
	
	void Awake(){

		if(s_instance == null){
			s_instance = this;
		}else{
			Destroy(gameObject);
		}
		
	}

	public bool Logued{
		get{ return Social.Active.localUser.authenticated;}
	}

	Coroutine _timeoutLoop;
	void InitTimeout(){
		_timer = 0.0f;
		_waiting = true;
		// The previous loop is stopped, or two loops would add to one timer and halve the timeout.
		if(_timeoutLoop != null) StopCoroutine(_timeoutLoop);
		_timeoutLoop = StartCoroutine(CheckTimeuot());		
	}

	IEnumerator CheckTimeuot () {
		// Counts scaled frame time. LoginSocial never clears _waiting, so the loop keeps running
		// until _timer passes _timeout even after sign-in has answered; by then the callback is
		// already null.
		while(_waiting){
			_timer += Time.deltaTime;
			if(_timer > _timeout){
				if(_Ext_LoginCallback != null) {
					_Ext_LoginCallback(false);
					_Ext_LoginCallback = null;
				}
				_waiting = false;
			}
			yield return null;
		}
		
	}

	bool _autenticated = false;

	bool _initiated = false;


	public void Login(LoginDelegate pCallback){
		_Ext_LoginCallback = pCallback;
		InitTimeout();
		Autenticate();
	}

	void Autenticate(){
		InitGPS();
		_autenticated = Social.Active.localUser.authenticated;
		// When not authenticated this sets the flag and asks for sign-in; LoginSocial answers.
		if(!_autenticated){
			_autenticated = true;
			Social.localUser.Authenticate(LoginSocial);
				return;
			
		}	
	}
	private void LoginSocial(bool success) {
		Debug.Log("aca respondio PlayGamesPlatform.Instance.Authenticate(");
		if (success) {
			Debug.Log("Social.localUser.Authenticate()");
			_Editorlogued = true;
			Configuration.Instance.Gps.setGPSLoginCanceled(false);
		} else {
			Debug.Log("Social.localUser.Authenticate() error");
			_autenticated = false;
			Configuration.Instance.Gps.setGPSLoginCanceled(true);
		}
		// A result that arrives after the timeout finds _waiting false, so it is only logged and
		// recorded in the GPS-cancel setting.
		if(_waiting){
			if(_Ext_LoginCallback != null) {
				_Ext_LoginCallback(success);
				_Ext_LoginCallback = null;
			}	
		}
	}
	private void OnInvitationReceived(Invitation invitation, bool shouldAutoAccept)
    {
    }

	public void InitGPS() {
		// Only the first call flips _initiated; later calls do nothing.
		if(!_initiated){
			_initiated = true;
			return;
		}
	}

	public void SingOut()
	{
		Debug.Log("SingOut");
		Configuration.Instance.Gps.setGPSLoginCanceled(true);
		_Editorlogued = false;
		_autenticated = false;
		PlayerStats.SetPlayerStatType(ePlayerStatType.uncategorized);
	}

	public void ShowPrivacyPolicy(){
	}

	public string getUserName(){
		return null;
	}
}
