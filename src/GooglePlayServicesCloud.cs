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

	// The one save of the player, opened by name; the cloud keeps it across devices.
	private const string SAVE_NAME = "savegame";

	/// <summary>
	/// Opens the player's save; the callback gets its played time and description (empty for a
	/// player with no save yet), or false with "error".
	/// </summary>
	public void OpenSavedGame(isSavedGameDelegate pIsSavedGameDelegate){
		_isSavedGameDelegate = pIsSavedGameDelegate;
		ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution(SAVE_NAME, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
	}
	void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
		_haveGameSaved = status == SavedGameRequestStatus.Success;
		_game = _haveGameSaved ? game : null;
		if (_isSavedGameDelegate != null) {
			if (_haveGameSaved) {
				_isSavedGameDelegate(true, game.TotalTimePlayed, game.Description);
			} else {
				_isSavedGameDelegate(false, System.TimeSpan.MinValue, "error");
			}
		}
    }

	/// <summary>
	/// Reads the bytes of the save opened by OpenSavedGame (opening it first when it is not open);
	/// a failure hands on null.
	/// </summary>
	public void LoadGameData(getArraySavedDelegate pGetArraySavedDelegate){
		_getArraySavedDelegate = pGetArraySavedDelegate;
		    ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		if (_haveGameSaved && _game != null && _game.IsOpen) {
			savedGameClient.ReadBinaryData(_game, OnSavedGameDataRead);
		} else {
			savedGameClient.OpenWithAutomaticConflictResolution(SAVE_NAME, DataSource.ReadCacheOrNetwork,
				ConflictResolutionStrategy.UseLongestPlaytime, delegate(SavedGameRequestStatus status, ISavedGameMetadata game) {
					if (status == SavedGameRequestStatus.Success) {
						savedGameClient.ReadBinaryData(game, OnSavedGameDataRead);
					} else {
						OnSavedGameDataRead(status, null);
					}
				});
		}
	}
	public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data) {
        if (status == SavedGameRequestStatus.Success) {
						// handle processing the byte array data
					_data = data;
				  _getArraySavedDelegate.Invoke(_data);
        } else {
          _getArraySavedDelegate.Invoke(null);
        }
    }

	/// <summary>
	/// Opens the player's save and commits the data with its played time and description; the
	/// callback gets whether it was written.
	/// </summary>
	public void SaveGame(byte[] savedData,TimeSpan totalPlaytime,string description,getSaveGameDelegate pGetSaveGameDelegate){
		_getSaveGameDelegate = pGetSaveGameDelegate;
	ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		savedGameClient.OpenWithAutomaticConflictResolution(SAVE_NAME, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseLongestPlaytime, delegate(SavedGameRequestStatus status, ISavedGameMetadata game) {
				if (status == SavedGameRequestStatus.Success) {
					SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
						.WithUpdatedPlayedTime(totalPlaytime)
						.WithUpdatedDescription(description)
						.Build();
					savedGameClient.CommitUpdate(game, update, savedData, OnSavedGameWritten);
				} else {
					OnSavedGameWritten(status, null);
				}
			});
	}
	void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
		if (_getSaveGameDelegate != null) {
			_getSaveGameDelegate(status == SavedGameRequestStatus.Success);
		}
    }

	public void ShowSavedGames(){
		PlayGamesPlatform.Instance.SavedGame.ShowSelectSavedGameUI("Saved games", 1, false, false, OnSavedGameSelected);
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
