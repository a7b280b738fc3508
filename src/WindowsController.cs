using UnityEngine;

/// <summary>
/// The menu side of the incoming links over this game's screens: the garage is UiMotoSelection.
/// A link that asks for a screen while a race is on leaves it for the menu to open when it loads
/// (GuiManager.FirstGui), rather than breaking the race.
/// </summary>
public class WindowsController
{
	private static WindowsController s_instance;
	private MenuManager _menuManager = new MenuManager();

	public static WindowsController Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new WindowsController();
			}
			return s_instance;
		}
	}

	public MenuManager MenuManager
	{
		get { return _menuManager; }
	}

	/// <summary>
	/// This game unlocks a bike's nitro with the upgrade buttons of the garage, so the nitro
	/// unlocker is the garage screen.
	/// </summary>
	public string NitroUnlockerWindow
	{
		get { return "UiMotoSelection"; }
	}

	/// <summary>
	/// Opens the garage on that bike. The garage page shows the bike with its parameters and
	/// upgrades, so showParams asks for nothing more.
	/// </summary>
	public void BikesStoreOnCarClicked(eCarType car, bool showParams)
	{
		Configuration.Instance.Bike.LastViewedBike = (eBike)car;
		HomeGoToCars();
	}

	/// <summary>
	/// Opens the garage, on the last viewed bike.
	/// </summary>
	public void HomeGoToCars()
	{
		GameObject garage = ChangeScreen("UiMotoSelection");
		if (garage && !garage.GetComponent<CarsWindowsManager>())
		{
			garage.AddComponent<CarsWindowsManager>();
		}
	}

	/// <summary>
	/// Picks that bike and goes on to choose the race, as the garage's play button does. A bike
	/// the player does not own is shown in the garage instead.
	/// </summary>
	public void PlayBikeByLink(carTypes car)
	{
		eBike bike = (eBike)car;
		ProductCar product = MyStore.Instance.FindCar(bike);
		if (product == null || !product.IsBought())
		{
			BikesStoreOnCarClicked((eCarType)bike, false);
			return;
		}
		Configuration.Instance.Bike.LastViewedBike = bike;
		Configuration.Instance.Bike.SetCar(bike);
		if (!Main.Instance.GhostBikeManager.GetChallengeModeActive())
		{
			ChangeScreen("UiModeSelection");
		}
		else
		{
			ChangeScreen("UiModeSelectionV2");
		}
	}

	/// <summary>
	/// Shows the screen now, or, during a race, when the menu loads (then null).
	/// </summary>
	private GameObject ChangeScreen(string screen)
	{
		if (!GuiManager.Instance)
		{
			return null;
		}
		if (GuiManager.Instance.InGame)
		{
			GuiManager.Instance.FirstGui = screen;
			return null;
		}
		return GuiManager.Instance.ChangeGui(screen);
	}
}
