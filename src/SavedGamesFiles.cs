using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;

public class SavedGamesFiles : MonoBehaviour {

public delegate void openSavedGameDelegate(bool pValue, System.TimeSpan pDateTime,string Description);
private openSavedGameDelegate _openSavedGameDelegate;

public delegate void getArraySavedDelegate(byte[] pValue);
private getArraySavedDelegate _LoadCallback;

public delegate void getSaveGameDelegate(bool pValue);
private getSaveGameDelegate _SaveGameDelegate;

public void OpenGameData(openSavedGameDelegate pOpenSavedGameDelegate){
	string readfile = null;
	try{
		readfile = File.ReadAllText(Application.dataPath+ "/SavedGames/carDrivingEncData.txt");
	Debug.Log("Data file loaded");
	}catch{
		Debug.Log("No data file");
	}

	_openSavedGameDelegate = pOpenSavedGameDelegate;
	StartCoroutine(WaitOpen(readfile));
}

IEnumerator WaitOpen(string fileText){
		// Scaling by timeScale means a timeScale of 0 removes the delay; e.g. _time 2 at scale 0.5
		// waits 1 second of scaled time.
		openSavedGameDelegate callback = _openSavedGameDelegate;
		yield return new WaitForSeconds(_time *Time.timeScale);
		if(fileText != null){
			// Expects playtime#description, as written by SaveGame; a file without '#' throws when
			// reading split[1]. The description keeps any '#' of its own.
			string[] split = fileText.Split(new char[] {'#'}, 2);
			callback(true,System.TimeSpan.Parse(split[0]),split[1]);
		}else{
			callback(false,new TimeSpan(0),System.DateTime.Now.ToString());
		}
	}
	public void LoadGameData( getArraySavedDelegate pGetArraySavedDelegate){
		byte[] readfile = null;
		try{
			readfile = File.ReadAllBytes(Application.dataPath+ "/SavedGames/carDrivingData.txt");
		}
		catch{}
		_LoadCallback = pGetArraySavedDelegate;
		StartCoroutine(WaitLoad(readfile));
	}
	IEnumerator WaitLoad(byte[] fileBytes){
		// Each call answers its own caller, though a later call replaces _LoadCallback meanwhile.
		getArraySavedDelegate callback = _LoadCallback;
		yield return new WaitForSeconds(_time *Time.timeScale);

		callback(fileBytes);
		_LoadCallback = null;
	}
	[SerializeField] int _time; //time to wait to simulate a network connection
	public void SaveGame(byte[] savedData, TimeSpan totalPlaytime, string description,getSaveGameDelegate pGetSaveGameDelegate){
		//requiere extra time to emulate a network connection
		_SaveGameDelegate = pGetSaveGameDelegate;
		// Writes both files before reporting; any exception reports false after the same delay.
		try{
			//save in data game as playtime and when made the last save
			File.WriteAllText(Application.dataPath+ "/SavedGames/carDrivingEncData.txt", totalPlaytime.ToString() +"#"+description);
			//save in data game the real game
			File.WriteAllBytes(Application.dataPath+ "/SavedGames/carDrivingData.txt", savedData);
			StartCoroutine(WaitSave(true));
		}
		catch{
			StartCoroutine(WaitSave(false));
		}
	}
	IEnumerator WaitSave(bool pValue){
		getSaveGameDelegate callback = _SaveGameDelegate;
		yield return new WaitForSeconds(_time *Time.timeScale);
		callback(pValue);
		_SaveGameDelegate = null;
	}
}
