/*
 * Shows the distance leaderboard. Start asks the Google Play services handler for leaderboard
 * descriptions, logging in first if needed, and showLeaderboard clones a hidden template row for
 * each entry under the body. A failed login shows an error popup whose callback returns to the
 * play screen, as do Escape and the close button.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;


public class UiLeaderboard : MonoBehaviour {
	[SerializeField]
	private RectTransform _body;
	[SerializeField] 
	private GameObject _lbItem;

	// Use this for initialization
	void Start () {

        // Ajuste para que no quede la ruleta en leaderboards
        _lbItem.SetActive (false);

        // When already logged in the request goes out directly. Otherwise LoginToGetLeaderBoard
        // makes the same request once login succeeds.
        if (GooglePlayServicesHandler.Instance.Logued){
            GooglePlayServicesHandler.Instance.Achievements.GetLeaderboardDescriptions(Common.IDLeaderBoard_DistanceKms, 6, showLeaderboard);
        }else{
            GooglePlayServicesHandler.Instance.Login(new LoginDelegate(LoginToGetLeaderBoard));
        }
	}

	void LoginToGetLeaderBoard(bool result){
        if (result)
        {
            GooglePlayServicesHandler.Instance.Achievements.GetLeaderboardDescriptions(Common.IDLeaderBoard_DistanceKms, 6, showLeaderboard);
        }
        else
        {
            //************* PopUp error de login **************
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification,
                Language.LanguageSettings.GetString("txtError"),
                Language.LanguageSettings.GetString("txtNotLogged"),
                LoginErrorCallback);
        }
	}

    void LoginErrorCallback(bool r)
    {
        GuiManager.Instance.ChangeGui("UiPlay");
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey is true on every frame Escape is held, but closing happens only while this screen
        // is the front GUI.
        if (Input.GetKey(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
        {
            goClose();
        }


    }


    public void goClose()
    {
        SoundControllerUI.Instance.playButtonSound();

        // The garage background slides left only if one exists in the scene.
        UnityEngine.UI.Extensions.GarageBackground gb = FindObjectOfType<UnityEngine.UI.Extensions.GarageBackground>();
        if (gb) gb.moveLeft();

        GuiManager.Instance.ChangeGui("UiPlay");

        NortaVoController.Instance.ButtonPress("goClose");

    }

    private void showLeaderboard(sLeaderboardUserInfo[] pInfo)
    {
        // Only the first row gets true for the last setInformation argument.
        bool first = true;
		foreach (sLeaderboardUserInfo i in pInfo){
			GameObject lbItem = GameObject.Instantiate(_lbItem);

            lbItem.SetActive(true);
            // Passing false keeps the template's local layout instead of its world position.
            lbItem.transform.SetParent(_body, false);
            lbItem.transform.localScale = Vector3.one;
            LeaderboardContainer lbcontainer = lbItem.GetComponent<LeaderboardContainer> ();

			lbcontainer.setInformation (i.name, i.points, i.rank,first);
            first = false;
		}
		// The template stays hidden; each clone was activated on its own.
		_lbItem.SetActive (false);
	}
}
