/*
 * Saves and restores the game's progress in the Play Games cloud through GooglePlayServicesCloud,
 * wrapping each operation in a shared timeout. Save packs the store and configuration bytes into
 * one blob. OpenSavedGame reads the cloud save's played time and last-save date into
 * _savedGameData. LoadSavedGame reads the blob, and ProcessSavedData applies it together with the
 * time and date gathered by an earlier OpenSavedGame. All operations share _waiting, so whichever
 * answer or timeout comes first consumes it and later answers are ignored.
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
using System.IO;

public class GooglePlayServicesSavedGames : MonoBehaviour {

	[SerializeField] private float _timeout = 15.0f;
	private bool _debug = true;
	float _timer;
	bool _waiting;

	LoginDelegate _Ext_loadCallback;
	LoginDelegate _Ext_SaveCallback;
	public delegate void openSavedGameDelegate(bool pValue, System.TimeSpan pPlayedTime,string Description);
	openSavedGameDelegate _Ext_openGameCallback;
	sSavedGameData _savedGameData;

	Coroutine _timeoutLoop;
	void InitTimeout(){
		_timer = 0.0f;
		_waiting = true;
		// The previous loop is stopped, or two loops would add to one timer and halve the timeout.
		if(_timeoutLoop != null) StopCoroutine(_timeoutLoop);
		_timeoutLoop = StartCoroutine(CheckTimeuot());
	}
	
	/// <summary>
	/// On timeout every pending callback is failed, not only the one for the latest operation,
	/// because all three share one timer.
	/// </summary>
	IEnumerator CheckTimeuot () {
		while(_waiting){
			_timer += Time.deltaTime;
			if(_timer > _timeout){
					if(_Ext_SaveCallback != null) {
						_Ext_SaveCallback(false);
						_Ext_SaveCallback = null;
					}
					if(_Ext_openGameCallback != null) {
						_Ext_openGameCallback(false,System.TimeSpan.MinValue,"error");
						_Ext_openGameCallback = null;
					}
					if(_Ext_loadCallback != null) {
						_Ext_loadCallback(false);
						_Ext_loadCallback = null;
					}
				_waiting = false;
			}
			yield return null;
		}
	}

	public void Save(LoginDelegate pCallback) {
		_Ext_SaveCallback = pCallback;
		InitTimeout();
		if(_debug) Debug.Log("Save handler");
		byte[] storeData = MyStore.Instance.getByteSave();
		byte[] configData = Configuration.Instance.getByteSave();

		// Blob layout, read back in the same order by loadCallback: the date string with
		// BinaryWriter's length prefix, then an Int32 length and the store bytes, then an Int32
		// length and the configuration bytes.
		MemoryStream stream  = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(stream);
		System.DateTime saveTime = System.DateTime.Now;
		string saveDate = Configuration.Instance.Time.DateTimeUnParse(saveTime);
		// The part of the description before '|' is the save date, which openSavedGameCallback
		// parses back.
		string description = saveDate + "|" + SystemInfo.deviceModel;


		writer.Write(saveDate);		
		writer.Write(storeData.Length);
		writer.Write(storeData);
		writer.Write(configData.Length);
		writer.Write(configData);
		writer.Flush();
		// Closing the writer also closes the MemoryStream, but ToArray still returns its contents
		// afterwards.
		writer.Close();
		Configuration.Instance.Time.UpdateTotalPlayedTime();
		TimeSpan totalPlayedTime = Configuration.Instance.Time.getTotalPlayedTime();
		// When no one is signed in nothing is sent, and the caller gets false only from the
		// timeout.
		if (Social.Active.localUser.authenticated)
			GooglePlayServicesCloud.Instance.SaveGame(stream.ToArray(),totalPlayedTime, description,saveCallback);
	}

	void saveCallback(bool pValue){
		if(_waiting){
			_waiting = false;
			if(pValue){
				Configuration.Instance.Time.setGPSLastSaveTime(System.DateTime.Now);
				if(_debug) Debug.Log("Game Saved");
			}else{
				if(_debug) Debug.Log("Game Save error");
			}
			if(_Ext_SaveCallback != null) {
				_Ext_SaveCallback(pValue);
				_Ext_SaveCallback = null;
			}
		}
	}

	public void OpenSavedGame(openSavedGameDelegate pOpenSavedGamecallback){
		if(_debug) Debug.Log("OpenSavedGame handler");
		InitTimeout();
		_Ext_openGameCallback = pOpenSavedGamecallback;
		GooglePlayServicesCloud.Instance.OpenSavedGame(openSavedGameCallback);
	}

	private void openSavedGameCallback(bool pValue,System.TimeSpan pPlayedTime,string pDescription){
		Debug.Log("openSavedGameCallback desc:"+pDescription);
		if(_waiting){
			_waiting = false;
			_savedGameData.PlayedTime = pPlayedTime;
			if(pValue){
				// Example: for a description of the form date|device only the text before the
				// first '|' is parsed. A parse that yields DateTime.MinValue turns the result into
				// false, so the caller treats it as no usable save.
				if(pDescription != null){
					_savedGameData.LastSavedTime = Configuration.Instance.Time.DateTimeParse(pDescription.Split('|')[0]);
				}else{
					_savedGameData.LastSavedTime = System.DateTime.MinValue;
				}
				if(_savedGameData.LastSavedTime == System.DateTime.MinValue){
					pValue = false;
				}
			}else{
			}
			if(_Ext_openGameCallback != null) {
				_Ext_openGameCallback(pValue,pPlayedTime,pDescription);
				_Ext_openGameCallback = null;
			}
		}
	}

	public void LoadSavedGame(LoginDelegate pCallback){
		_Ext_loadCallback = pCallback;
		InitTimeout();

			if (Social.Active.localUser.authenticated)
			GooglePlayServicesCloud.Instance.LoadGameData(loadCallback);
	}
	private void loadCallback(byte[] pArray){
		if(_debug) Debug.Log("loadCallback handler");
		if(_waiting){
			_waiting = false;
			// A null array becomes an empty stream so the reader can still be built; that case,
			// like an empty array, answers false.
			MemoryStream stream  = new MemoryStream(pArray ?? new byte[0]);
			BinaryReader reader = new BinaryReader(stream);
			if(pArray != null && pArray.Length >0){
				// The date is read only to move past it; PlayedTime and LastSavedTime come from
				// _savedGameData as set by openSavedGameCallback.
				string saveDate = reader.ReadString();
				int length = reader.ReadInt32();
				_savedGameData.StoreData = reader.ReadBytes(length);
				length = reader.ReadInt32();
				_savedGameData.ConfigurationData = reader.ReadBytes(length);
				ProcessSavedData(_savedGameData);
				if(_Ext_loadCallback != null) {
					_Ext_loadCallback(true);
					_Ext_loadCallback = null;
				}
			}else{
				if(_Ext_loadCallback != null) {
					_Ext_loadCallback(false);
					_Ext_loadCallback = null;
				}
			}
		}
	}
	public struct sSavedGameData{
		public System.TimeSpan PlayedTime;
		public System.DateTime LastSavedTime;
		public byte[] StoreData;
		public byte[] ConfigurationData;
	}
	public void ProcessSavedData(sSavedGameData pSavedGameData){
		// Language, controls and the control-selection state are captured before the configuration
		// bytes overwrite them, then restored, so a loaded save keeps this device's values for
		// them.
		SystemLanguage language = Language.LanguageSettings.currenLanguage;
		eControls controls = Configuration.Instance.getControls();
		int controlchanged = Configuration.Instance.GetControlsChanged();
		bool controlshowed = Configuration.Instance.GetControlSelectionShowed();
		Configuration.Instance.Time.setGPSLastSaveTime(pSavedGameData.LastSavedTime);
		Configuration.Instance.Time.setTotalPlayedTime(pSavedGameData.PlayedTime);

		Configuration.Instance.setByteSave(pSavedGameData.ConfigurationData);

		Language.LanguageSettings.SetLanguage(language);
		Configuration.Instance.setControls(controls);
		Configuration.Instance.SetControlsChanged(controlchanged);
		if(controlshowed) Configuration.Instance.SetControlSelectionShowed();

		// The store is reset before the loaded bytes are applied, and is then written to storage.
		MyStore.Instance.Reset();
		MyStore.Instance.setByte(pSavedGameData.StoreData);
		MyStore.Instance.SaveStorage();

		Configuration.Instance.InitAdsEnabled();
	}

	public void ShowSavedGames(){
		GooglePlayServicesCloud.Instance.ShowSavedGames();
	}
}
