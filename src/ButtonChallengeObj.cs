/*
 * Drives one entry of the challenge player list: a friend or random opponent with an avatar,
 * win/loss counts and one action button chosen by the challenge state. createButton fills the
 * entry and finds the UIChallengesController. Update then keeps asking that controller for the
 * player's data until an avatar arrives. The click handlers share the _active flag, so only one
 * server check or scene load runs at a time. A handler may send a challenge, play a received
 * challenge, or start a local ghost race against a random player. When a received challenge is
 * played, a timeout coroutine races the match download through _dataLoaded.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Language.Components;

public class ButtonChallengeObj : MonoBehaviour {

    [SerializeField] private GameObject _backgroundFriend;
    [SerializeField] private GameObject _backgroundRandomPlayer;
    [SerializeField] private GameObject _won_lost;

    [Header("TextFields:")]
    
    [SerializeField] private Text _name;

    [Header("Icons:")]
   
    [SerializeField] private Image _image;
    [SerializeField] private Image _imageBike;


    [Header("Buttons:")]
    [SerializeField]
    private GameObject _buttonInvite;
    [SerializeField] private GameObject _buttonChallenge;
    [SerializeField] private GameObject _buttonPlay;
    [SerializeField] private GameObject _buttonSent;
    [SerializeField] private StringLanguageSettings _txtWon;
    [SerializeField] private StringLanguageSettings _txtLost;

    [SerializeField] private Animator _newFriendAnim;

    /// <summary>
    /// UpdateButton replaces this record once an avatar arrives, so the click handlers read the
    /// refreshed data.
    /// </summary>
    private ChallengePlayerData _friendData;
    private UIChallengesController _UIChallengesController;

    /// <summary>
    /// Set once an avatar has been applied, which stops the polling in Update.
    /// </summary>
    private bool _updated;
    /// <summary>
    /// Shared by PlayChallenge's download callback and iCheckTimeout. Whichever sets it first wins,
    /// and the other then does nothing.
    /// </summary>
    private bool _dataLoaded;
    /// <summary>
    /// Cleared before any server check or scene load, and restored only on failure or timeout, so
    /// repeated taps start nothing new.
    /// </summary>
    private bool _active = true;

	/// <summary>
	/// Every optional part stays hidden until createButton shows the ones that the player data
	/// calls for.
	/// </summary>
	void Awake(){
		_buttonInvite.SetActive (false);
		_buttonChallenge.SetActive (false);
		_buttonPlay.SetActive (false);
		_buttonSent.SetActive (false);
		_image.gameObject.SetActive (false);
		_imageBike.gameObject.SetActive (false);
	}

    private void Update()
    {
        // Polls the controller every frame until an avatar is available. It reads the controller
        // and fbid that createButton sets, so createButton has to run before the first Update.
        if(!_updated)
            UpdateButton(_UIChallengesController.GetChallengePlayerData(_friendData.fbid));
    }


    public void UpdateButton(ChallengePlayerData user)
    {
        // Data without an avatar is ignored, leaving the previous name and data in place.
        if(user.avatar != null)
        {
            _friendData = user;
            _name.text = user.name;
            if(_name.text.Length > 20)
                _name.text = _name.text.Substring(0, 20) + "...";

            _image.sprite = Sprite.Create(user.avatar, new Rect(0, 0, user.avatar.width, user.avatar.height), Vector2.zero);
            _image.gameObject.SetActive(true);

            _updated = true;
        }
    }

    public void createButton(ChallengePlayerData user)
    {
        _friendData = user;
        _UIChallengesController = FindObjectOfType<UIChallengesController>();

        // Friends get their own background and the won/lost counts; random players get the other
        // background and no counts.
        _backgroundFriend.SetActive(!_friendData.isRandomPlayer);
        _backgroundRandomPlayer.SetActive(_friendData.isRandomPlayer);
        _won_lost.SetActive(!_friendData.isRandomPlayer);

        _image.gameObject.SetActive(false);
        _name.text = user.name;

        if(_name.text.Length > 20)
            _name.text = _name.text.Substring(0,20) + "...";

        if(user.avatar != null)
        {
            _image.sprite = Sprite.Create(user.avatar, new Rect(0, 0, user.avatar.width, user.avatar.height), Vector2.zero);
            _image.gameObject.SetActive(true);
            _updated = true;
        }

        // The bike icon shows only for a challenge waiting to be played.
        if(user.state == eChallegeState.play)
        {
            _imageBike.sprite = PrefabsList.Instance.GetBikeIcon(user.bike);
            _imageBike.gameObject.SetActive(true);
        }

        _txtWon.SetAttribute(user.win.ToString());
        _txtLost.SetAttribute(user.loss.ToString());

        // Exactly one action button is shown for each listed state; any other state shows none.
        switch(user.state)
        {
            case eChallegeState.invite:
                _buttonInvite.SetActive(true);
                break;
            case eChallegeState.send:
                _buttonChallenge.SetActive(true);
                // The new-friend animation plays only for a newly added friend who is not a random
                // player.
                if (user.newBxFriend && !user.isRandomPlayer)
                    _newFriendAnim.SetTrigger("newfriend");
                break;
            case eChallegeState.sent:
                _buttonSent.SetActive(true);
                break;
            case eChallegeState.play:
                _buttonPlay.SetActive(true);
                break;
        };
    }

    public void InviteOnClick()
    {
    }

    public void ChallengeOnClick()
    {   
        if (_active)
        {
			_active = false;
			GuiManager.Instance.AddGui ("UILoadingSimple");
            FindObjectOfType<UIServerChallengeCheck>().CheckServer(
                delegate(bool serverOk)
                {
                    GuiManager.Instance.DestroyGui("UILoadingSimple");
                    if (serverOk)
                    {
                        // Sets up a race that sends a challenge to this player, then loads the
                        // game scene. On success _active stays false while the scene loads.
                        Configuration.Instance.setGameMode(eGameMode.Race);
                        Configuration.Instance.setRaceMode(eRaceMode.RaceFBChallenge);
                        Main.Instance.GhostBikeManager.SetSendChallenge(_friendData.fbid, _friendData.isRandomPlayer);

				NortaVoController.Instance.ButtonPress ("goPlay");
                        SoundControllerUI.Instance.playButtonSound();
                        GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                        GuiManager.Instance.LoadScene(eScenes.SceneInGame);
                    }
                    else
                    {
                        _active = true;
                    }

});
        }
    }

    public void PlayOnClick()
    {
        // A random player with no challenge is raced locally against the stored ghost bike; every
        // other case plays the received challenge.
        if(_friendData.isRandomPlayer && _friendData.challenge == null)
            PlayQuickmatch();
        else
            PlayChallenge();     
    }

    void PlayChallenge()
    {
        if(_active)
        {
			_active = false;
			GuiManager.Instance.AddGui ("UILoadingSimple");
            FindObjectOfType<UIServerChallengeCheck>().CheckServer(
                delegate(bool serverOk)
                {
                    GuiManager.Instance.DestroyGui("UILoadingSimple"); 
                    if (serverOk)
                    {
                        // Reset before the request, so both the timeout coroutine and the download
                        // callback start from not-loaded.
                        _dataLoaded = false;
                        StartCoroutine(iCheckTimeout(Main.Instance.ChallengesWebService.Timeout));
                        Debug.Log("Challenge ChallangeReceiverPlayMatch init...");
                        GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                        Main.Instance.ChallengesWebService.ChallangeReceiverPlayMatch(_friendData.challenge, delegate(string data)
                        {
                            // A response arriving after the timeout has set _dataLoaded is
                            // dropped.
                            if (!_dataLoaded)
                            {
                                _dataLoaded = true;
                                // The downloaded match data is stored on the challenge before the
                                // challenge is handed to GhostBikeManager.
                                _friendData.challenge.Player1Match.RawData = data;

                                Configuration.Instance.setGameMode(eGameMode.Race);
                                Configuration.Instance.setRaceMode(eRaceMode.RaceFBChallenge);

                                Sprite faceBookAvatarSprite = null;
                                if(_friendData.avatar != null)
                                    faceBookAvatarSprite = Sprite.Create(_friendData.avatar, new Rect(0, 0, _friendData.avatar.width, _friendData.avatar.height), Vector2.zero);

                                Main.Instance.GhostBikeManager.SetPlayChallenge(_friendData.fbid, _friendData.challenge, faceBookAvatarSprite);
                                Debug.Log("match data received");
                                Debug.Log("GetGhostBikeWebService init ");
                                GhostBike gb = Main.Instance.GhostBikeManager.GetGhostBikeWebService(true);
                                Debug.Log("GetGhostBikeWebService finish ");
                                // Weather and night come from the ghost bike fetched just above.
                                Configuration.Instance.SetWeatherRaceMode(gb.Weather);
                                Configuration.Instance.SetNightRaceMode(gb.Night);
						NortaVoController.Instance.ButtonPress ("goPlay");
						Configuration.Instance.Gps.AnalyticsEvent (eAnalyticsEvent.event_multiplayer,"UiChallenge", eAnalyticsEvent.event_multiplayer.ToString (), "Challenge", "Accepted", 0);	
                                SoundControllerUI.Instance.playButtonSound();
                                GuiManager.Instance.LoadScene(eScenes.SceneInGame);
                            }

});
                    }
                    else
                    {
                        GuiManager.Instance.DestroyGui("UiLoading");
                        _active = true;
                    }

});
        }
    }

    void PlayQuickmatch()
    {
        if (_active)
        {
			_active = false;
			GuiManager.Instance.AddGui ("UILoadingSimple");
            FindObjectOfType<UIServerChallengeCheck>().CheckServer(
                delegate(bool serverOk) {
                    GuiManager.Instance.DestroyGui("UILoadingSimple");
                    if (serverOk)
                    {
                        Debug.Log("GoQuickmatch");
				NortaVoController.Instance.ButtonPress ("GoQuickmatch");

                    // Level, weather and night are copied from the stored ghost bike, and the race
                    // runs locally with no server challenge attached.
                    Configuration.Instance.SetQuickmatchLevel(_friendData.ghostbike.Category);
                    Configuration.Instance.SetWeatherRaceMode(_friendData.ghostbike.Weather);
                    Configuration.Instance.SetNightRaceMode(_friendData.ghostbike.Night);
                    Configuration.Instance.setGameMode(eGameMode.Race);
                    Configuration.Instance.setRaceMode(eRaceMode.RaceGhostLocal);

                    Main.Instance.GhostBikeManager.SetGhostBike(_friendData.ghostbike);
                    Main.Instance.GhostBikeManager.SetNoChallenge();
                    Main.Instance.GhostBikeManager.PlayChallengeLocal = true;
                        Main.Instance.GhostBikeManager.IsRandomPlayer = _friendData.isRandomPlayer;

                        GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                        GuiManager.Instance.LoadScene(eScenes.SceneInGame);
                    }
                    else
                    {
                        _active = true;
                    }
                }
                
);
        }
    }

    IEnumerator iCheckTimeout(float timeout)
    {
        float timer = 0;
        timer = 0;

        while(!_dataLoaded)
        {
            // Unscaled time keeps the timeout running while the game is paused or slowed. With a
            // 10 second timeout at 60 frames per second, the popup appears after about 600 frames.
            timer += Time.unscaledDeltaTime;

            if(timer > timeout)
            {
                // Setting the flag ends this loop after the current frame and makes a late
                // download callback do nothing.
                _dataLoaded = true;
                GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Warning, Language.LanguageSettings.GetString("txtTimeOutTitle"), Language.LanguageSettings.GetString("txtTimeOutDesc"), delegate(bool a)
                {
                    // Closing the popup removes the loading screen and allows another tap.
                    GuiManager.Instance.DestroyGui("UiLoading");
                    _active = true;
                });
            }

            yield return null;
        }
    }

    /// <summary>
    /// Runs at most once per entry: after it clears _active, this method and the _active-guarded
    /// click handlers do nothing.
    /// </summary>
    public void SetInviteFriends()
    {
        if (_active)
        {
            _active = false;
            _buttonInvite.SetActive(true);
        }
    }

    public void SetQuickmatch()
    {
        if (_active)
        {
            _active = false;
            _buttonPlay.SetActive(true);
        }
    }
}
