using System.Collections;
using UnityEngine;
using Language;

/// <summary>
/// The first-run tutorial of the menu. It sits in the menu scene and follows the screens through
/// GuiManager's listeners: when it starts it gives the new player one free bike and one free rider
/// (the garage's and the rider screen's Get buttons), the garage asks for a first bike, the rider
/// screen for a first rider, and reaching mode selection (or the challenge screen the rider screen
/// leads to) with both owned ends it. The state is kept in PlayerPrefs by Configuration, so a
/// tutorial left halfway goes on from the same step on the next run. While it is not finished the
/// selection screens hide Back and Play and lead from bike to rider to mode.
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
	/// Lets the garage finish its entry, and its scroll pick a bike, before the tutorial popup shows.
	/// </summary>
	[SerializeField]
	private float _popupDelay = 0.5f;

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
					GiveFreeBikeAndRider();
					Configuration.Instance.SetTutorialState(eTutorialState.bikeSelection);
					UiMotoSelection motoSelection = FindObjectOfType<UiMotoSelection>();
					motoSelection.setInTutorial();
					StartCoroutine(iShowTutorialPopup(motoSelection));
				}
				break;
			case "UiCharacterSelection":
				if (!MyStore.Instance.GetAnyDriverBought())
				{
					GiveFreeBikeAndRider();
					Configuration.Instance.SetTutorialState(eTutorialState.characterSelection);
					UiCharacterSelection characterSelection = FindObjectOfType<UiCharacterSelection>();
					characterSelection.setInTutorial();
					// The garage's popup has just asked for a rider, so the buttons show without one.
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
	/// Once, when the tutorial starts: one free bike if none is owned and one free rider if none is
	/// owned, taken with the Get buttons of the garage and the rider screen.
	/// </summary>
	void GiveFreeBikeAndRider()
	{
		if (Configuration.Instance.GetTutorialState() != eTutorialState.NEW)
		{
			return;
		}

		if (!MyStore.Instance.GetAnyBikeBought())
		{
			Configuration.Instance.Bike.SetFreeBikes(Configuration.Instance.Bike.GetFreeBikes() + 1);
		}
		if (!MyStore.Instance.GetAnyDriverBought())
		{
			Configuration.Instance.Bike.SetFreeDrivers(Configuration.Instance.Bike.GetFreeDrivers() + 1);
		}
	}

	/// <summary>
	/// Tells the player the free bikes they can get; when the popup is accepted the garage refreshes
	/// its coins and the bike's buy and get buttons.
	/// </summary>
	IEnumerator iShowTutorialPopup(UiMotoSelection motoSelection)
	{
		yield return new WaitForSeconds(_popupDelay);
		if (motoSelection == null)
		{
			yield break;
		}

		GuiManager.Instance.AddGui("UiGenericPopUp").GetComponent<UIGenericPopUp>().SetProperties(
			ePopUpType.Notification,
			LanguageSettings.GetString("txtTutorialTitle"),
			string.Format(LanguageSettings.GetString("txtGetFree"), Configuration.Instance.Bike.GetFreeBikes()),
			delegate (bool accepted)
			{
				if (motoSelection != null)
				{
					motoSelection.ShownTutorialCoins();
				}
			});
	}
}
