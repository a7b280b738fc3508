/*
 * Builds the challenge lobby: a snap scroller of opponents plus navigation to quick match, invite,
 * history and bike selection. Start shows a loading screen, requests opponent data from
 * UIChallengesController and registers as a GUI listener. When the data arrives, GetDataCallback
 * fills the scroller, updates the claim badge and removes the loading screen. If no data arrives
 * it leaves the screen instead. The _active flag makes later taps do nothing once a navigating
 * action has started. onUiRemove refreshes the badge when the history panel closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;


/// <summary>
/// Per-opponent record delivered by UIChallengesController. Each entry becomes one
/// ButtonChallengeObj in the scroller.
/// </summary>
public class ChallengePlayerData
{
    public string fbid;
    public string name;
    public VELMENIX.Social.Model.Player player;
    public eChallegeState state;
    public Texture2D avatar;
    public eBike bike;
    public VELMENIX.ChallangeMatchmaking.Model.Challenge challenge;
    public GhostBike ghostbike;
    public int win;
    public int loss;
    public bool newBxFriend;
    public bool isBXFriend;
    public bool isRandomPlayer;
}

public class UIChallenge : MonoBehaviour, IUiListener
{
    [SerializeField]
    private HorizontalScrollSnap _Scroll;
    [SerializeField]
    private GameObject _itemQuickmatch, _itemChallenge, _itemPrefab;
    [SerializeField]
    private Image _playerBike;
    [SerializeField]
    private Text _playerName;
    List<ChallengePlayerData> _playerList;

    UIChallengesController _ChallengesController;
    [SerializeField]
    private Animator _historyAnimator;
    [SerializeField]
    private GameObject _countContainer;
    [SerializeField]
    private Text _countText;
    
    /// <summary>
    /// Starts true and is cleared by goBack and GoQuickmatch. Only a failed server check in
    /// GoQuickmatch sets it back to true.
    /// </summary>
    private bool _active = true;

    #region MonoBehaviour

    void Start()
    {
        GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
        _ChallengesController = GetComponent<UIChallengesController>();
        // The list comes back through GetDataCallback, which builds the items and destroys the
        // loading GUI added above. When data is null it calls goBack instead.
        _ChallengesController.GetData(GetDataCallback);
        
        SetLocalPlayerInfo();

        // The PlayerPrefs flag is saved before the popup opens, so the tutorial appears only on
        // the first visit on this device.
        if (PlayerPrefs.GetInt("FirstEntryLobbyChallenges",0) == 0)
        {
            PlayerPrefs.SetInt("FirstEntryLobbyChallenges", 1);
            GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(ePopUpType.Notification, Language.LanguageSettings.GetString("txtChallengeTitle"), Language.LanguageSettings.GetString("txtChallengeTutorial"));
        }

        GuiManager.Instance.AddListener(this);
    }

    private void SetLocalPlayerInfo()
    {
        _playerBike.sprite = PrefabsList.Instance.GetBikeIcon(Configuration.Instance.Bike.GetBike());
        _playerName.text = Configuration.Instance.GetPlayerName();
        // Long names are cut. For example, a 25-character name shows its first 20 characters plus
        // "...", 23 characters in all.
        if (_playerName.text.Length > 20)
        {
            _playerName.text = _playerName.text.Substring(0, 20) + "...";
        }
    }

    void OnDestroy()
    {
        GuiManager.Instance.RemoveListener(this);
    }
    #endregion
    private void historyAnimation()
    {
        // Any pending claim triggers HaveClaim and shows the count. Zero triggers Empty and hides
        // the badge.
        var count = _ChallengesController.GetFinishedChallengesToClaim();
       
        Debug.Log("Count: " + count);
        if (count > 0)
        {
            _historyAnimator.SetTrigger("HaveClaim");
            _countContainer.SetActive(true);
            _countText.text = count.ToString();
        }
        else
        {
            _historyAnimator.SetTrigger("Empty");
            _countContainer.SetActive(false);
        }
    }
    void GetDataCallback(List<ChallengePlayerData> data)
    {
        if(data == null)
        {
            goBack();
        }
        else
        {
            _playerList = data;
            SetLocalPlayerInfo();
            createFriendsListUIItems();
            historyAnimation();
        }
    }


    void Update()
    {
        // Escape, which Unity also raises for the Android back button, acts only when this GUI is
        // frontmost. That way an overlay on top handles the key itself.
        if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
            goBack();
    }

    void createFriendsListUIItems()
    {
        // The challenge header is cloned first, so it becomes page 0 and opponents start at page
        // 1.
        GameObject InstanciaItem = Instantiate(_itemChallenge);
        InstanciaItem.SetActive(true);
        _Scroll.AddChild(InstanciaItem);

        for (int i = 0; i < _playerList.Count; i++)
        {
            InstanciaItem = Instantiate(_itemPrefab);
            InstanciaItem.SetActive(true);
            ButtonChallengeObj button = InstanciaItem.GetComponent<ButtonChallengeObj>();

            button.createButton(_playerList[i]);
            _Scroll.AddChild(InstanciaItem);
        }

        // The templates stay in the hierarchy, so they are hidden after cloning. Each clone was
        // activated on its own above.
        _itemPrefab.SetActive(false);
        _itemQuickmatch.SetActive(false);
        _itemChallenge.SetActive(false);
        // Centring page 1 shows the first opponent rather than the header. This is skipped when
        // the list is empty.
        if (_playerList.Count > 0)
            _Scroll.centerPage(1);

        GuiManager.Instance.DestroyGui("UiLoading");
    }

    #region public methods

    public void goBack()
    {
        if (_active)
        {
            // Cleared before changing GUI so repeated taps or Escape presses do not queue more
            // transitions.
            _active = false;
            SoundControllerUI.Instance.playButtonSound();
            GuiManager.Instance.ChangeGui("UiModeSelectionV2");
            NortaVoController.Instance.ButtonPress("goBack");
        }
    }

    public void GoInvite()
    {
        if (_active)
        {
            Debug.Log("GoInvite");

            // Invite leaves _active set, so the button can be pressed repeatedly.
            _ChallengesController.Invite();
            Configuration.Instance.Gps.AnalyticsEvent(
                   eAnalyticsEvent.event_multiplayer,
                   "UiChallenge",
                   eAnalyticsEvent.event_multiplayer.ToString(),
                   "FriendsBx",
                   "Invite", 0);
        }
    }
    public void GoQuickmatch()
    {
        if (_active)
        {
            _active = false;
            // _active stays cleared for the whole server check and is restored only when the check
            // reports failure.
            FindObjectOfType<UIServerChallengeCheck>().CheckServer(
                (bool serverOk) =>
                {
                    if (serverOk)
                    {
                        Debug.Log("GoQuickmatch");
                        NortaVoController.Instance.ButtonPress("GoQuickmatch");
                        Debug.Log("GetGhostBikeLocal init...");
                        // The quick match level follows the category of the currently selected
                        // bike. A local ghost of that category becomes the opponent and supplies
                        // the race's weather and night settings.
                        eBikeCategory bikeCategory = PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike()).GetComponent<CarController>().BikeCategory;
                        Configuration.Instance.SetQuickmatchLevel(bikeCategory);
                        GhostBike ghostbike = Main.Instance.GhostBikeManager.GetGhostBikeLocal(bikeCategory, true);

                        Debug.Log("GetGhostBikeLocal finish ");
                        Configuration.Instance.SetWeatherRaceMode(ghostbike.Weather);
                        Configuration.Instance.SetNightRaceMode(ghostbike.Night);
                        Configuration.Instance.setGameMode(eGameMode.Race);
                        Configuration.Instance.setRaceMode(eRaceMode.RaceGhostLocal);
                        Main.Instance.GhostBikeManager.SetNoChallenge();
                        // The callback given to UiSearchingPlayers shows a loading screen and
                        // loads SceneInGame when it is invoked.
                        GuiManager.Instance.ChangeGui("UiSearchingPlayers").GetComponent<UiSearchingPlayers>().SetProperties(5, 8, ghostbike, ()=>
                        {
                            GuiManager.Instance.AddGui("UiLoading").GetComponent<UILoading>().SetTips();
                            GuiManager.Instance.LoadScene(eScenes.SceneInGame, null);
                        });

                    }
                    else
                    {
                        _active = true;
                    }
                });
        }

    }

    /// <summary>
    /// Opens history as an overlay with AddGui, unlike the ChangeGui calls, and does not check or
    /// clear _active.
    /// </summary>
    public void GoHistorial()
    {
        NortaVoController.Instance.ButtonPress("GoHistorial");
        GuiManager.Instance.AddGui("UiChallengeHistorial");
    }

    public void goMotoSelection()
    {
        SoundControllerUI.Instance.playButtonSound();
        var garageBackground = FindObjectOfType<GarageBackground>();
        if (garageBackground)
        {
            // moveLeft is called twice, moving the garage background back two steps.
            garageBackground.moveLeft();
            garageBackground.moveLeft();
        }
        GuiManager.Instance.ChangeGui("UiMotoSelection");
        NortaVoController.Instance.ButtonPress("goBack");
    }
    #endregion

    #region IUiListener

    public void onUiAdded(string pValue)
    {
    }

    public void onUiRemove(string pValue)
    {
        // Claims made in the history panel can change the count, so the badge is re-read when that
        // panel is removed.
        if (pValue == "UiChallengeHistorial")
        {
            historyAnimation();
        }
    }
    #endregion
}
