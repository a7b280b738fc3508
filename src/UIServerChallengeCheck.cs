/*
 * Asks the challenges web service for its state and reports to one stored callback whether the
 * challenge can go ahead. CheckServer saves the callback, clears the shared _dataLoaded flag,
 * starts the timeout coroutine and then sends the request. Whichever of the reply or the timeout
 * sets _dataLoaded first handles the result, and the other stops. The callback gets true at once
 * when the reply carries none of the four problem flags. Otherwise it gets false after the player
 * dismisses a warning popup. The callback field is cleared once it has been answered.
 */
using UnityEngine;
using System.Collections;

public class UIServerChallengeCheck : MonoBehaviour {
	
	bool _dataLoaded = false;

	System.Action<bool> _callback;

	public void CheckServer(System.Action<bool> callback)
	{
		_callback = callback;		
		// Cleared before the coroutine starts, because a flag left true by an earlier check would
		// end the timeout loop on its first pass and no timeout would ever fire.
		_dataLoaded = false;
		// The coroutine runs alongside the request and counts toward the web service's own Timeout
		// value.
		StartCoroutine(iCheckTimeout(Main.Instance.ChallengesWebService.Timeout));

		// The reply delegate may run after the timeout has already fired, which is why it checks
		// the shared flag before doing anything.
		Main.Instance.ChallengesWebService.GetServiceInfo(delegate(sServerState info) {
			// A reply after the timeout is ignored: the timeout popup answers the callback.
			if (_dataLoaded)
				return;
			// Set on the reply, so the timeout raises no second popup while an error popup is open.
			_dataLoaded = true;
			// The flags are tested in this order and only the first one set is reported, so a
			// reply with both error and no_conection shows only the server error popup.
			if (info.error)
			{
				GuiManager.Instance.AddGui("UiGenericPopUp")
				          .GetComponent<UIGenericPopUp>()
				          .SetProperties(ePopUpType.Warning,
				               			Language.LanguageSettings.GetString("txtServerErrorTitle"),
				               			Language.LanguageSettings.GetString("txtServerErrorDesc"),
				               			delegate(bool a) {
							_dataLoaded = true;
							_callback(false);
							_callback = null;
						});
			}
			else if (info.no_conection)
			{
				GuiManager.Instance.AddGui("UiGenericPopUp")
				          .GetComponent<UIGenericPopUp>()
				          .SetProperties(ePopUpType.Warning,
				               			Language.LanguageSettings.GetString("txtNoInternetTitle"),
				               			Language.LanguageSettings.GetString("txtNoInternetDesc"),
				               			delegate(bool a) {
							_dataLoaded = true;
							_callback(false);
							_callback = null;
						});
			}
			else if (info.no_available)
			{
				GuiManager.Instance.AddGui("UiGenericPopUp")
				          .GetComponent<UIGenericPopUp>()
				          .SetProperties(ePopUpType.Warning,
				               			Language.LanguageSettings.GetString("txtWebServiceOfflineTitle"),
				               			Language.LanguageSettings.GetString("txtWebServiceOfflineDesc"),
				               			delegate(bool a) {
							_dataLoaded = true;
							_callback(false);
							_callback = null;
						});
				// Of the four problems, only the unavailable-service case sends an analytics
				// event.
				Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_multiplayer,"Challenge",eAnalyticsEvent.event_multiplayer.ToString(),"Challenge","Error_server",0);
			}
			else if (info.no_compatible)
			{
				GuiManager.Instance.AddGui("UiGenericPopUp")
				          .GetComponent<UIGenericPopUp>()
				          .SetProperties(ePopUpType.Warning,
				               			Language.LanguageSettings.GetString("txtActualizarJuegoTitle"),
				               			Language.LanguageSettings.GetString("txtActualizarJuegoDesc"),
				               			delegate(bool a) {
							_dataLoaded = true;
							_callback(false);
							_callback = null;
						});
			}
			else
			{
				// Success answers the callback directly, with no popup, and clears it so it cannot
				// be answered twice.
				_dataLoaded = true;
				_callback(true);
				_callback = null;
			}
		});
	}

	/// <summary>
	/// Polls _dataLoaded every frame until the reply arrives or the time runs out. On timeout it
	/// raises a popup whose dismissal reports false.
	/// </summary>
	IEnumerator iCheckTimeout(float timeout)
	{
		float timer =0.0f;

		timer = 0;
		// Ends as soon as the reply delegate or the timeout branch sets the flag.
		while (!_dataLoaded)
		{
			// Unscaled time keeps the timer counting even when Time.timeScale is 0, for example
			// while the game is paused.
			timer	+= Time.unscaledDeltaTime;
		 	// For example, with a Timeout of 10 this fires after roughly 600 frames at 60 fps,
		 	// unless a reply has set the flag first.
		 	if(timer > timeout)
			{
				//timeout problem
				_dataLoaded = true;
				
				// Setting the flag before showing the popup makes any later reply return early, so
				// only this popup answers the callback.
				GuiManager.Instance.AddGui("UiGenericPopUp")
				          .GetComponent<UIGenericPopUp>()
				          .SetProperties(ePopUpType.Warning,
				               			Language.LanguageSettings.GetString("txtTimeOutTitle"),
				               			Language.LanguageSettings.GetString("txtTimeOutDesc"),
				               			delegate(bool a) {
							// A reply after the timeout is ignored, so the callback is still set here.
							if (_callback != null)
								_callback(false);
							_callback = null;
						});
				
			}

			yield return null;
		}
	}
}
