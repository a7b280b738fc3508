/*
 * Scene-wide singleton that creates and removes UI screens on an overlay canvas, stacks them by z
 * position, tells listeners, and loads scenes through an intermediate unload scene. Screens are
 * found by the "Gui" tag and named after their prefab, which DestroyGui(string) and the listeners
 * rely on. AddGui pushes existing screens back one _distance step and places the new one at
 * _distance, while the destroy methods pull the screens behind it forward. LoadScene tracks
 * whether the game scene is active and shows the controls tutorial once before the first game
 * load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuiManager : MonoBehaviour
{
	private int _coin_type;

	private bool _buttonCarPressed;

	private bool _buttonStorePressed;

	private string _lastGui = string.Empty;

	private static GuiManager s_instance = null;

	private Canvas cv;

	private eScenes _nextScene;

	private string _firstGui = string.Empty;

	private string _returnScreen = string.Empty;

	private List<IUiListener> _uiListeners;

	private bool _inGame;

	/// <summary>
	/// The z step between stacked screens, also used as the local position of each new screen.
	/// </summary>
	private Vector3 _distance = Vector3.forward * 5f;

	public string LastGui
	{
		set
		{
			_lastGui = value;
		}
	}

	public static GuiManager Instance
	{
		get
		{
			return s_instance;
		}
		set
		{
			s_instance = value;
		}
	}

	private void Awake()
	{
		// A duplicate destroys its own object, but its listener list is still created.
		if (s_instance == null)
		{
			s_instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
		_uiListeners = new List<IUiListener>();
	}

	private void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}

	public void SetButtonCarPressed(bool ban)
	{
		_buttonCarPressed = ban;
	}

	public bool GetButtonCarPressed()
	{
		return _buttonCarPressed;
	}

	public bool GetButtonStorePressed()
	{
		return _buttonStorePressed;
	}

	public void SetButtonStorePressed(bool ban)
	{
		_buttonStorePressed = ban;
	}

	public GameObject ChangeGui(string pName)
	{
		Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_screen, pName, "event_screen", "ChangeGui", pName);
		NortaVoController.Instance.EnterScreen(pName);
		// Destroy is deferred to the end of the frame, so listeners are notified while the object
		// still exists and its name can still be read.
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Gui"))
		{
			UnityEngine.Object.Destroy(gameObject);
			onRemoveUi(gameObject.name);
		}
		// The canvas is looked up on first use and cached after that.
		if (cv == null)
		{
			cv = GetCanvas();
		}
		GameObject gui = UnityEngine.Object.Instantiate(PrefabsList.Instance.getGui(pName), _distance, Quaternion.identity);
		gui.transform.SetParent(cv.transform, worldPositionStays: false);
		gui.transform.localPosition = _distance;
		gui.name = pName;
		onAddUi(pName);
		return gui;
	}

	/// <summary>
	/// _lastGui is only set through the LastGui setter, so this uses whatever name a caller stored
	/// there.
	/// </summary>
	public void ChangePreviousGui()
	{
		ChangeGui(_lastGui);
	}

	public GameObject AddGui(string pName)
	{
		Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_screen, pName, "event_screen", "AddGui", pName);
		NortaVoController.Instance.EnterScreen(pName);
		// Existing screens move back one step so that the new screen takes the front z;
		// getIsFrontGui treats the smallest z as the front.
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Gui"))
		{
			gameObject.transform.position += _distance;
		}
		if (cv == null)
		{
			cv = GetCanvas();
		}
		GameObject gui = UnityEngine.Object.Instantiate(PrefabsList.Instance.getGui(pName), _distance, Quaternion.identity);
		gui.transform.SetParent(cv.transform, worldPositionStays: false);
		gui.transform.localPosition = _distance;
		gui.name = pName;
		onAddUi(pName);
		return gui;
	}

	public void DestroyAllGui()
	{
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Gui"))
		{
			UnityEngine.Object.Destroy(gameObject);
			onRemoveUi(gameObject.name);
		}
	}

	/// <summary>
	/// If several screens share the name, removedZ keeps the z of the last one found. If none
	/// match, removedZ stays 0, so every screen with a positive z moves forward one step.
	/// </summary>
	public void DestroyGui(string pName)
	{
		float removedZ = 0f;
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Gui"))
		{
			if (gameObject.name == pName)
			{
				removedZ = gameObject.transform.position.z;
				UnityEngine.Object.Destroy(gameObject);
				onRemoveUi(gameObject.name);
			}
		}
		foreach (GameObject gui in GameObject.FindGameObjectsWithTag("Gui"))
		{
			if (removedZ < gui.transform.position.z)
			{
				gui.transform.position -= _distance;
			}
		}
	}

	public void DestroyGui(GameObject item)
	{
		float removedZ = item.transform.position.z;
		UnityEngine.Object.Destroy(item);
		onRemoveUi(item.name);
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Gui"))
		{
			if (removedZ < gameObject.transform.position.z)
			{
				gameObject.transform.position -= _distance;
			}
		}
	}

	/// <summary>
	/// True when no tagged screen has a smaller z than pObject.
	/// </summary>
	public bool getIsFrontGui(GameObject pObject)
	{
		foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("Gui"))
		{
			if (gameObject.transform.position.z < pObject.transform.position.z)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Walks backward, so the last assignment, and therefore the result, is the lowest-index
	/// overlay canvas; returns null if there is none.
	/// </summary>
	private Canvas GetCanvas()
	{
		Canvas result = null;
		Canvas[] canvases = UnityEngine.Object.FindObjectsOfType<Canvas>();
		for (int i = canvases.Length - 1; i >= 0; i--)
		{
			if (canvases[i].renderMode == RenderMode.ScreenSpaceOverlay)
			{
				result = canvases[i];
			}
		}
		return result;
	}

	/// <summary>
	/// While in game, any scene loads directly and the in-game flag clears unless the target is the
	/// game scene. Outside the game, the first game load shows the tutorial instead, and the
	/// callback is not passed on along that path.
	/// </summary>
	public void LoadScene(eScenes pScene, Action callback = null)
	{
		PrefabsList.Instance.UnloadAssets();
		if (_inGame)
		{
			_nextScene = pScene;
			if (pScene != eScenes.SceneInGame)
			{
				_inGame = false;
			}
			StartCoroutine(LoadLevelAsync(_nextScene, callback));
		}
		else if (pScene == eScenes.SceneInGame && !Configuration.Instance.GetTutorialControlsShowed())
		{
			ShowTutorial();
		}
		else
		{
			StartCoroutine(LoadLevelAsync(pScene, callback));
			if (pScene == eScenes.SceneInGame)
			{
				_inGame = true;
			}
		}
	}

	/// <summary>
	/// Passes through SceneUnloadAssets, unloads prefab assets again, waits one frame, then loads
	/// the target by its enum name; the callback runs only after the target scene has finished
	/// loading.
	/// </summary>
	private IEnumerator LoadLevelAsync(eScenes pScene, Action callback = null)
	{
		AsyncOperation async = SceneManager.LoadSceneAsync("SceneUnloadAssets");
		while (!async.isDone)
		{
			yield return null;
		}
		PrefabsList.Instance.UnloadAssets();
		yield return null;
		async = SceneManager.LoadSceneAsync(pScene.ToString());
		while (!async.isDone)
		{
			yield return null;
		}
		if (callback != null)
		{
			callback();
		}
	}

	private void ShowTutorial()
	{
		Configuration.Instance.SetTutorialControlsShowed();
		ChangeGui("UiTutorialControls").GetComponent<UiTutorialControls>().Init(ShowTutorialCallback);
	}

	private void ShowTutorialCallback()
	{
		Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
		StartCoroutine(LoadLevelAsync(eScenes.SceneInGame));
		_inGame = true;
	}

	public bool InGame
	{
		get
		{
			return _inGame;
		}
		set
		{
			_inGame = value;
		}
	}

	public string FirstGui
	{
		get
		{
			return _firstGui;
		}
		set
		{
			_firstGui = value;
		}
	}

	public string ReturnScreen
	{
		get
		{
			return _returnScreen;
		}
		set
		{
			_returnScreen = value;
		}
	}

	public void AddListener(IUiListener pListener)
	{
		_uiListeners.Add(pListener);
	}

	/// <summary>
	/// Removes only the first match and then breaks, so the list is not changed again while the
	/// foreach goes on.
	/// </summary>
	public void RemoveListener(IUiListener pListener)
	{
		foreach (IUiListener uiListener in _uiListeners)
		{
			if (uiListener == pListener)
			{
				_uiListeners.Remove(uiListener);
				break;
			}
		}
	}

	/// <summary>
	/// Listeners are called in the order they were added.
	/// </summary>
	private void onAddUi(string pUiName)
	{
		foreach (IUiListener uiListener in _uiListeners)
		{
			uiListener.onUiAdded(pUiName);
		}
	}

	private void onRemoveUi(string pUiName)
	{
		foreach (IUiListener uiListener in _uiListeners)
		{
			uiListener.onUiRemove(pUiName);
		}
	}
}
