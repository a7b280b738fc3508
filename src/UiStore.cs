/*
 * Runs the store screen. Start requests the player's spending category, and its callback stores it
 * and calls Refresh. Refresh updates the coin and life counts and the remove-ads button, then
 * rebuilds the scrolling pack pages in the order given for that category. goBack plays the exit
 * animation, clears the pages and returns to the previous screen.
 */
using System.Collections;
using System.Collections.Generic;
using AlbeTix.Store;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class UiStore : MonoBehaviour
{
	[SerializeField]
	private Text _textCoins;

	[SerializeField]
	private Text _textLives;

	[SerializeField]
	private HorizontalScrollSnap _hsp;

	[SerializeField]
	private GameObject _itemPrefab;

	[SerializeField]
	private GameObject _removeAds;

	private ePlayerStatType _playerStatType;

	private bool _active = true;

	private List<eStoreId> ItemsList;

	private Animator _animator;

	public HorizontalScrollSnap Hsp => _hsp;

	public bool Active
	{
		get
		{
			return _active;
		}
		set
		{
			_active = value;
		}
	}

	private void Start()
	{
		_animator = GetComponent<Animator>();
		GooglePlayServicesHandler.Instance.PlayerStats.GetPlayerStatType(GetPlayerStatTypeCallback);
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GuiManager.Instance.getIsFrontGui(base.gameObject))
		{
			goBack();
		}
	}

	private void GetPlayerStatTypeCallback(ePlayerStatType type)
	{
		_playerStatType = type;
		Refresh();
	}

	private void createScroll()
	{
		GameObject gameObject = null;
		ItemsList = PushiapManager.Instance.GetStorePackOrderList(_playerStatType);
		int num = 0;
		foreach (eStoreId items in ItemsList)
		{
			bool flag = false;
			// Starter packs show only while unbought and before their offer deadline. The coin
			// multiplier shows only while unbought, and every other pack always shows.
			if (items == eStoreId.StarterPack1)
			{
				if (!MyStore.Instance.FindProduct(eStoreId.StarterPack1).IsBought() && Configuration.Instance.Pushiap.GetStoreStarterPackLimitTime() > System.DateTime.Now)
				{
					flag = true;
				}
			}
			else if (items == eStoreId.StarterPack2)
			{
				if (!MyStore.Instance.FindProduct(eStoreId.StarterPack2).IsBought() && Configuration.Instance.Pushiap.GetStoreStarterPackLimitTime() > System.DateTime.Now)
				{
					flag = true;
				}
			}
			else if (items == eStoreId.MultiplicadorCoins)
			{
				if (!MyStore.Instance.FindProduct(eStoreId.MultiplicadorCoins).IsBought())
				{
					flag = true;
				}
			}
			else
			{
				flag = true;
			}
			if (flag)
			{
				gameObject = UnityEngine.Object.Instantiate(_itemPrefab);
				// The template is deactivated after the first build, so each clone must be
				// switched on explicitly.
				gameObject.SetActive(value: true);
				// num counts only the packs actually added, giving each button its position.
				gameObject.GetComponent<ButtonStoreObj>().createButton(items.ToString(), items, this, num);
				Hsp.AddChild(gameObject);
				num++;
			}
		}
		_itemPrefab.SetActive(value: false);
		// The scroll starts centred on the second page.
		Hsp.centerPage(1);
		Hsp.StartingScreen = 1;
		// With fewer than 4 packs scrolling is turned off; for example, 3 packs stay fixed.
		if (num < 4)
		{
			Hsp.gameObject.GetComponent<ScrollRect>().horizontal = false;
		}
		else
		{
			Hsp.gameObject.GetComponent<ScrollRect>().horizontal = true;
		}
	}

	public void goBack()
	{
		if (Active)
		{
			// Once: a second back during the exit animation would change the previous screen again.
			Active = false;
			Adunion4Unity.Instance.logInformation("### button-uistore-goback");
			GarageBackground garageBackground = Object.FindObjectOfType<GarageBackground>();
			if (garageBackground)
			{
				garageBackground.BackFromStore();
			}
			SoundControllerUI.Instance.playScrollSound();
			StartCoroutine(animAndChangeGui());
		}
		// The press is reported on every call, including calls ignored while the screen is
		// leaving.
		NortaVoController.Instance.ButtonPress("goBack");
	}

	public void Refresh()
	{
		_textCoins.text = MyStore.Instance.FindCurrency(eCurrency.coin1).stock.ToString("n0");
		_textLives.text = Configuration.Instance.Bike.GetLives().ToString("n0");
		_removeAds.SetActive(BxWrapper.Instance.IsAdsEnabled());
		GameObject[] childItems;
		// Existing pages are detached and destroyed before rebuilding, so repeated refreshes do
		// not stack duplicates.
		Hsp.RemoveAllChildren(out childItems);
		foreach (GameObject child in childItems)
		{
			UnityEngine.Object.Destroy(child);
		}
		createScroll();
	}

	private IEnumerator animAndChangeGui()
	{
		_animator.Play("exit");
		// Waits one frame so the animator reports the exit state, then waits half its length, for
		// example 0.5 s for a 1 s clip.
		yield return null;
		float _time = _animator.GetCurrentAnimatorStateInfo(0).length / 2f;
		while (_time > 0f)
		{
			_time -= Time.deltaTime;
			yield return null;
		}
		Hsp.RemoveAllChildren(out GameObject[] childItems);
		foreach (GameObject child in childItems)
		{
			UnityEngine.Object.Destroy(child);
		}
		GuiManager.Instance.ChangePreviousGui();
	}
}
