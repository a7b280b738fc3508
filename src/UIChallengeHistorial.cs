/*
 * Shows finished challenges in a horizontal snap scroller and relays claim acknowledgements to the
 * shared controller. ChallengeHistorialData holds one finished challenge with a nested record for
 * each player. Start locates UIChallengesController, fetches the finished list and creates one
 * ButtonChallengeHistorial per entry, handing each button the controller as well. goBack destroys
 * only this panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using VELMENIX.Social.Model;
using VELMENIX.ChallangeMatchmaking.Model;
using Language.Components;
public class ChallengeHistorialData
{
    public string oponentBxId;
    public string oponentName;
    public bool oponentwin;
    public bool claim;
    public bool share;
    public Challenge challenge;
    public ChallengeHistorial_playerData player1 = new ChallengeHistorial_playerData();
    public ChallengeHistorial_playerData player2 = new ChallengeHistorial_playerData();
	
    public class ChallengeHistorial_playerData
    {
        public string BxId;
        public Sprite AvatarSprite;
		public eBike Biketype;
        public Sprite BikeSprite;
        public float Time;
        public string Name;
    }
}
public class UIChallengeHistorial : MonoBehaviour
{
    [SerializeField]
    private HorizontalScrollSnap _Scroll;
    [SerializeField]
    private GameObject _itemPrefab;
    
    UIChallengesController _ChallengesController;
    List<ChallengeHistorialData> _challengesList;

    #region MonoBehaviour

    void Start()
    {
        // The controller sits on the lobby object, where UIChallenge reads it with GetComponent,
        // so this panel searches the scene for it.
        _ChallengesController = FindObjectOfType<UIChallengesController>();
		_challengesList = _ChallengesController.GetFinishedChallengesUIData();
        createListUIItems();
    }
       

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(gameObject))
            goBack();
    }
    #endregion
    void createListUIItems()
    {

        for (int i = 0; i < _challengesList.Count; i++)
        {
            GameObject instanciaItem = Instantiate(_itemPrefab);
            instanciaItem.SetActive(true);
            ButtonChallengeHistorial button = instanciaItem.GetComponent<ButtonChallengeHistorial>();
            button.createButton(_challengesList[i], _ChallengesController);
            _Scroll.AddChild(instanciaItem);
        }
        // With more than two entries the scroller opens on the second page (index 1) instead of
        // the first.
        if (_challengesList.Count > 2)
            _Scroll.StartingScreen = 1;
        _itemPrefab.SetActive(false);
        
    }

    #region public methods
    /// <summary>
    /// Forwards the request to the controller and passes its boolean result on unchanged to the
    /// caller's callback.
    /// </summary>
    public void SetChallengeAcknowledgedResult(ChallengeHistorialData challenge, System.Action<bool> callback) {
        _ChallengesController.SetChallengeAcknowledgedResult(challenge, (bool result) => {
            callback(result);
        });
    }

    public void goBack()
    {
        SoundControllerUI.Instance.playButtonSound();
		// Destroys only this panel's object, leaving the GUI beneath it in place.
		GuiManager.Instance.DestroyGui(this.gameObject);
        NortaVoController.Instance.ButtonPress("goBack");
    }
    #endregion
}
