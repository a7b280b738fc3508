using System.Collections;
using UnityEngine;
using Language;

/// <summary>
/// The first-run tutorial of the menu. It sits in the menu scene and follows the screens through
/// GuiManager's listeners: the garage asks for a first bike, the rider screen for a first rider,
/// and reaching mode selection (or the challenge screen the rider screen leads to) with both owned
/// ends it. The state is kept in PlayerPrefs by Configuration, so a tutorial left halfway goes on
/// from the same step on the next run. While it is not finished the selection screens hide Back
/// and Play and lead from bike to rider to mode.
/// </summary>
public class MenuTutorial : MonoBehaviour, IUiListener
{
	public enum eTutorialState
	{
		NEW = 0,
		bikeSelection = 1,
		characterSelection = 2,
		finished = 3
	}

	/// <summary>
	/// Lets the garage finish its entry, and its scroll pick a bike, before the coins popup shows.
	/// </summary>
	[SerializeField]
	private float _coinsPopupDelay = 0.5f;

	void Start()
	{
		GuiManager.Instance.AddListener(this);
		// A screen shown before this listener was added (the first screen of the scene) still gets
		// its step.
		foreach (GameObject gui in GameObject.FindGameObjectsWithTag("Gui"))
		{
			onUiAdded(gui.name);
		}
	}

	void OnDestroy()
	{
		if (GuiManager.Instance != null)
		{
			GuiManager.Instance.RemoveListener(this);
		}
	}

	public void onUiAdded(string pName)
	{
		if (Configuration.Instance.GetTutorialState() == eTutorialState.finished)
		{
			return;
		}

		switch (pName)
		{
			case "UiMotoSelection":
				if (!MyStore.Instance.GetAnyBikeBought())
				{
					GiveTutorialCoins();
					Configuration.Instance.SetTutorialState(eTutorialState.bikeSelection);
					UiMotoSelection motoSelection = FindObjectOfType<UiMotoSelection>();
					motoSelection.setInTutorial();
					StartCoroutine(iShowTutorialCoins(motoSelection));
				}
				break;
			case "UiCharacterSelection":
				if (!MyStore.Instance.GetAnyDriverBought())
				{
					GiveTutorialCoins();
					Configuration.Instance.SetTutorialState(eTutorialState.characterSelection);
					UiCharacterSelection characterSelection = FindObjectOfType<UiCharacterSelection>();
					characterSelection.setInTutorial();
					// The garage's popup has just asked for a rider, so the coins show without one.
					characterSelection.ShownTutorialCoins();
				}
				break;
			case "UiModeSelection":
			case "UiModeSelectionV2":
			case "UiChallenge":
				if (MyStore.Instance.GetAnyBikeBought() && MyStore.Instance.GetAnyDriverBought())
				{
					Configuration.Instance.SetTutorialState(eTutorialState.finished);
				}
				break;
		}
	}

	public void onUiRemove(string pName)
	{
	}

	/// <summary>
	/// Once, when the tutorial starts: tops the coins up to what the first bike and the first rider
	/// it asks for cost, the cheapest of each not yet owned.
	/// </summary>
	void GiveTutorialCoins()
	{
		if (Configuration.Instance.GetTutorialState() != eTutorialState.NEW)
		{
			return;
		}

		int needed = 0;
		if (!MyStore.Instance.GetAnyBikeBought())
		{
			needed += CheapestPrice(PrefabsList.Instance.getBikes(), true);
		}
		if (!MyStore.Instance.GetAnyDriverBought())
		{
			needed += CheapestPrice(PrefabsList.Instance.getDrivers(), false);
		}

		float coins = needed - MyStore.Instance.FindCurrency(eCurrency.coin1).stock;
		if (coins > 0)
		{
			MyStore.Instance.GiveCoins(coins, eCurrency.coin1);
		}
	}

	int CheapestPrice(System.Collections.Generic.List<GameObject> prefabs, bool bikes)
	{
		int cheapest = 0;
		bool found = false;
		foreach (GameObject prefab in prefabs)
		{
			Price price = bikes ? prefab.GetComponent<CarAccesories>().Price : prefab.GetComponent<CarDriver>().Price;
			if (!found || price.Quantity < cheapest)
			{
				cheapest = price.Quantity;
				found = true;
			}
		}
		return cheapest;
	}

	/// <summary>
	/// Tells the player the coins they have for the first bike; when the popup is accepted the
	/// garage refreshes its coins and the bike's buy button.
	/// </summary>
	IEnumerator iShowTutorialCoins(UiMotoSelection motoSelection)
	{
		yield return new WaitForSeconds(_coinsPopupDelay);
		if (motoSelection == null)
		{
			yield break;
		}

		GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
			ePopUpType.Notification,
			LanguageSettings.GetString("txtTutorialTitle"),
			MyStore.Instance.FindCurrency(eCurrency.coin1).stock.ToString("n0") + " " + LanguageSettings.GetString("txtCoins"),
			delegate (bool accepted)
			{
				if (motoSelection != null)
				{
					motoSelection.ShownTutorialCoins();
				}
			});
	}
}
