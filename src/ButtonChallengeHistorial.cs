/*
 * Shows one finished challenge in the history list and handles its claim and share buttons.
 * createButton must run first, because it stores the challenge data and the controller that
 * ClaimOnClick and Share read. A claim goes through a server check and then an acknowledgement
 * through UIChallengesController. Only after both succeed are the coins paid and the share button
 * revealed. Share opens a share popup that lists the faster player first and treats a time of 0 as
 * an abandoned race.
 */
using UnityEngine;
using UnityEngine.UI;
using Language;

public class ButtonChallengeHistorial : MonoBehaviour {

	[Header("TextFields:")]
	[SerializeField] private Text _txtPlayerName;

	[SerializeField] private GameObject _resultWin;
	[SerializeField] private GameObject _resultLose;

	[SerializeField] private GameObject _buttonClaim;
	[SerializeField] private GameObject _buttonShare;

	[SerializeField] private UIChallengeHistorialItem _player1Item;
	[SerializeField] private UIChallengeHistorialItem _player2Item;

	private ChallengeHistorialData _challengeData;
	private UIChallengeHistorial _historial;
	private UIChallengesController _ChallengesController;

	private bool _active = true;

	/// <summary>
	/// Both result marks stay hidden until createButton picks one.
	/// </summary>
	void Awake(){
		_resultWin.SetActive (false);
		_resultLose.SetActive (false);
	}

	public void createButton(ChallengeHistorialData challenge, UIChallengesController ChallengesController)
	{
		_ChallengesController = ChallengesController;
		_challengeData = challenge;

		_txtPlayerName.text = _challengeData.oponentName;
		// Names longer than 20 characters are cut to their first 20 plus "...", so a 25-character
		// name shows as 23 characters.
		if (_txtPlayerName.text.Length > 20)
			_txtPlayerName.text = _txtPlayerName.text.Substring (0, 20) + "...";


		_player1Item.SetValues(_challengeData.player1.Time, _challengeData.player1.AvatarSprite, _challengeData.player1.BikeSprite);
		_player2Item.SetValues(_challengeData.player2.Time, _challengeData.player2.AvatarSprite, _challengeData.player2.BikeSprite);

		// Exactly one mark is shown: the win mark when the opponent did not win, the lose mark
		// when it did.
		_resultWin.SetActive( !_challengeData.oponentwin);
		_resultLose.SetActive( _challengeData.oponentwin);

		_buttonClaim.SetActive( _challengeData.claim );
		_buttonShare.SetActive( _challengeData.share );
	}

	public void ClaimOnClick(){

		// The claim button is hidden before the server check so it can't be pressed twice. It comes
		// back if the check fails or the server refuses the claim.
		_buttonClaim.SetActive (false);
        FindObjectOfType<UIServerChallengeCheck>().CheckServer(
            delegate(bool serverOk)
            {
                if (serverOk)
                {
                    // Coins are paid only after both the server check and this acknowledgement
                    // succeed; after a success the claim button stays hidden.
                    _ChallengesController.SetChallengeAcknowledgedResult(_challengeData, delegate (bool result) {
                        // The server refused the claim: nothing is paid and the button comes back.
                        if (!result)
                        {
                            _buttonClaim.SetActive(true);
                            return;
                        }
                        //mostrar indicador moneda
                        float coins = 0;
                        // The first argument is always the local player's bike category and the
                        // second the opponent's. When the opponent is player1 the local player is
                        // player2, and the other way round.
                        if (_challengeData.oponentBxId == _challengeData.player1.BxId)
                            coins = ScoresManager.Instance.getWinRaceReward(PrefabsList.Instance.getBike(_challengeData.player2.Biketype).GetComponent<CarController>().BikeCategory, PrefabsList.Instance.getBike(_challengeData.player1.Biketype).GetComponent<CarController>().BikeCategory);
                        else
                            coins = ScoresManager.Instance.getWinRaceReward(PrefabsList.Instance.getBike(_challengeData.player1.Biketype).GetComponent<CarController>().BikeCategory, PrefabsList.Instance.getBike(_challengeData.player2.Biketype).GetComponent<CarController>().BikeCategory);

                        // The reward is scaled by the multiplier before it is given. The coin
                        // animation shows the floored value, so 37.8 coins given appear as 37.
                        coins *= ScoresManager.Instance.MultiplicadorCoinsIAP;
                        MyStore.Instance.GiveCoins(coins, eCurrency.coin1);

                        // Both acknowledged flags are set on the challenge object only after the
                        // coins are given.
                        _challengeData.challenge.Player1AcknowledgedResult = true;
                        _challengeData.challenge.Player2AcknowledgedResult = true;

                        FindObjectOfType<UiCoinPool>().ShowCoins(Mathf.FloorToInt(coins), _buttonClaim.gameObject.transform.position);

                        Debug.Log("Claim");
                        _buttonShare.SetActive(true);
                    });
			
		}else{
			_buttonClaim.SetActive(true);
		}
		
});
	}

	public void Share(){
		

			UiShareChallenge shareChallenge = GuiManager.Instance.AddGui ("UiShareChallenge").GetComponent<UiShareChallenge> ();

		// The n2 format keeps two decimals, so a time of 12.345 reads "12.35s".
		string timeResult = _challengeData.player1.Time.ToString("n2") + "s";
		string bestTimeResult = _challengeData.player2.Time.ToString("n2") + "s";
		string wentTooSlow = LanguageSettings.GetString ("txtAbandon");

		// The faster player is listed first, but a time of 0 counts as an abandoned race. With
		// player1 at 0 and player2 at 45.2, player2 goes first with "45.20s" and player1 gets the
		// abandon text. Equal times fall to the else branch, which lists player2 first unless
		// player2's time is 0.
		if ( _challengeData.player1.Time < _challengeData.player2.Time) {
			
			if (_challengeData.player1.Time != 0){
				shareChallenge.SetValues (_challengeData.player1.AvatarSprite, _challengeData.player2.AvatarSprite, _challengeData.player1.BikeSprite, _challengeData.player2.BikeSprite, _challengeData.player1.Name, _challengeData.player2.Name, timeResult, bestTimeResult);
			}else{
				shareChallenge.SetValues (_challengeData.player2.AvatarSprite, _challengeData.player1.AvatarSprite, _challengeData.player2.BikeSprite, _challengeData.player1.BikeSprite, _challengeData.player2.Name, _challengeData.player1.Name, bestTimeResult, wentTooSlow);
			}
   

		} else {
			if (_challengeData.player2.Time != 0){
				shareChallenge.SetValues (_challengeData.player2.AvatarSprite, _challengeData.player1.AvatarSprite, _challengeData.player2.BikeSprite, _challengeData.player1.BikeSprite, _challengeData.player2.Name, _challengeData.player1.Name, bestTimeResult, timeResult);
			}else{
				shareChallenge.SetValues (_challengeData.player1.AvatarSprite, _challengeData.player2.AvatarSprite, _challengeData.player1.BikeSprite, _challengeData.player2.BikeSprite, _challengeData.player1.Name, _challengeData.player2.Name, timeResult, wentTooSlow);
			}
		}
		
	}
}
