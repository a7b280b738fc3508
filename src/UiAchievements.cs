/*
 * Fills a vertical snap scroll with one AchievementContainer per Google Play achievement
 * description, logging in first if needed. A failed login shows an error popup, and dismissing it
 * returns to UiPlay. After filling, the template is hidden and repos steps the scroll forward once
 * per added entry. Escape or goClose also return to UiPlay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;


public class UiAchievements : MonoBehaviour {
	
	//Button to instantiate into the scroll

	[SerializeField] private AchievementContainer 						_btnAchievement;
	[SerializeField] private UnityEngine.UI.Extensions.VerticalScrollSnap 	_scroll;

	/// <summary>
	/// Counts the entries added by either fill method; repos uses it as its number of steps.
	/// </summary>
	int scrollCant;

	void Start () {
		if(GooglePlayServicesHandler.Instance.Logued)
		{
			GooglePlayServicesHandler.Instance.Achievements.ShowAchievementsDescriptions(loadAchievementsList);
		}
		else
		{
			GooglePlayServicesHandler.Instance.Login(LoginToGetAchievements);
		}
	}

	/// <summary>
	/// Login callback: on success it loads the descriptions exactly as Start does for a player who
	/// is already logged in.
	/// </summary>
	private void LoginToGetAchievements(bool result)
	{
		if (result)
		{
			GooglePlayServicesHandler.Instance.Achievements.ShowAchievementsDescriptions(loadAchievementsList);
		}
		else
		{
			GuiManager.Instance.AddGui("UiGenericPopUp").
			GetComponent<UIGenericPopUp>().
			SetProperties(ePopUpType.Notification,
			              Language.LanguageSettings.GetString("txtError"),    
			              Language.LanguageSettings.GetString("txtNotLogged"),       
			              LoginErrorCallback);
		}
	}

    private void LoginErrorCallback(bool r)
    {
		GuiManager.Instance.ChangeGui("UiPlay");
	}

	/// <summary>
	/// Builds six placeholder entries through the editor path instead of the real achievement list.
	/// </summary>
	void startLoadAchievements()
	{
		loadAchievementsListEditor(6);
	}

	void loadAchievementsList(IAchievementDescription[] pValue)
	{
		foreach(IAchievementDescription _achievement in pValue)
		{
			AchievementContainer espacio = Instantiate(_btnAchievement,Vector3.zero,Quaternion.identity);
			_scroll.AddChild(espacio.gameObject);
			_scroll.PreviousScreen();
			// Scale is reset to 1 after the copy is added to the scroll.
			espacio.transform.localScale = new Vector3(1,1,1);
			espacio.setInformation(null,_achievement.points,_achievement.id);
			scrollCant++;
		}
		// The template is hidden only after all copies are made, since it is the source object for
		// Instantiate.
		_btnAchievement.gameObject.SetActive(false);
		StartCoroutine(repos());
	}
	
	void loadAchievementsListEditor(int cant)
	{
		for(int i = 0 ; i < cant ; i++)
		{
			AchievementContainer espacio = Instantiate(_btnAchievement,Vector3.zero,Quaternion.identity);
			_scroll.AddChild(espacio.gameObject);
			_scroll.PreviousScreen();
			espacio.transform.localScale = new Vector3(1,1,1);
			espacio.setInformation(null,10,"Achievement de prueba");
			scrollCant++;
		}
		_btnAchievement.gameObject.SetActive(false);
		StartCoroutine(repos());
	}

	/// <summary>
	/// Advances the scroll one screen per entry, 0.15 seconds apart; for six entries that is six
	/// steps over about 0.9 seconds.
	/// </summary>
	IEnumerator repos()
	{
		for(int i = 0; i < scrollCant ; i ++)
		{
			_scroll.NextScreen();
			yield return new WaitForSeconds(0.15f);
		}
	}

	public void goClose()
	{
		SoundControllerUI.Instance.playButtonSound ();
		GuiManager.Instance.ChangeGui("UiPlay");
		NortaVoController.Instance.ButtonPress("goClose");
	}

    void Update()
    {
        // GetKey is true on every frame the key is held, so goClose can run on several frames
        // until this screen stops being the front gui.
        if (Input.GetKey(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
        {
            goClose();
        }          
    }
}
