using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System;
using UnityEngine.SocialPlatforms;

/// <summary>
/// Scene singleton wrapping the Play Games saved-game client; callers get their result through the
/// delegate passed to each call.
/// </summary>
public class GooglePlayServicesCloud : MonoBehaviour {

	private static GooglePlayServicesCloud _instance;
	public delegate void saveGameDelegate(bool pValue);
	public delegate void getArraySavedDelegate(byte[] pValue);
	public delegate void getSaveGameDelegate(bool pValue);

	private byte[] _data;


	ISavedGameMetadata _game;
	bool _haveGameSaved = false;
	private isSavedGameDelegate _isSavedGameDelegate;
	private getArraySavedDelegate _getArraySavedDelegate;
	private getSaveGameDelegate _getSaveGameDelegate;
	public delegate void isSavedGameDelegate(bool pValue,System.TimeSpan pTime,string Description);


	
	public static GooglePlayServicesCloud Instance{
		get{
			if(_instance == null){
				// Lazily found in the scene, so this stays null until an instance exists and after
				// it is destroyed.
				_instance = FindObjectOfType<GooglePlayServicesCloud>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Only stores the callback and fetches the client; no open request is issued here, so the
	/// callback never fires from this method.
	/// </summary>
	public void OpenSavedGame(isSavedGameDelegate pIsSavedGameDelegate){
		_isSavedGameDelegate = pIsSavedGameDelegate;
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
	}
	void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
    }

	public void LoadGameData(getArraySavedDelegate pGetArraySavedDelegate){
		_getArraySavedDelegate = pGetArraySavedDelegate;
		    ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
	}
	/// <summary>
	/// On failure the stored callback is not invoked, so the caller only ever hears back through
	/// its own timeout.
	/// </summary>
	public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data) {
        if (status == SavedGameRequestStatus.Success) {
						// handle processing the byte array data
					_data = data;
				  _getArraySavedDelegate.Invoke(_data);
        } else {
          // handle error
        }
    }

	/// <summary>
	/// Stores the callback without writing anything, so completion depends on the caller's timeout.
	/// </summary>
	public void SaveGame(byte[] savedData,TimeSpan totalPlaytime,string description,getSaveGameDelegate pGetSaveGameDelegate){
		_getSaveGameDelegate = pGetSaveGameDelegate;
	ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
	}
	void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
    }

	public void ShowSavedGames(){
	}
	public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game) {
    }

	void OnDestroy () {
        // Clears the static only when it points at this object, so destroying a duplicate does not
        // drop the live instance.
        if (_instance == this) {
            _instance = null;
        }
     }
}
