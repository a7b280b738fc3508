using UnityEngine;

/// <summary>
/// The menus of the incoming links over GuiManager's screens: the current menu is the front
/// screen, and a pushed menu is a screen added in front of it.
/// </summary>
public class MenuManager
{
	/// <summary>
	/// The menu of the front screen (null when none is on show): HomeMenu on the home screen,
	/// CarsWindowsManager on the garage, a plain MenuWindow on any other screen.
	/// </summary>
	public MenuWindow CurrentMenu
	{
		get
		{
			GameObject front = FrontScreen();
			if (!front)
			{
				return null;
			}
			MenuWindow menu = front.GetComponent<MenuWindow>();
			if (!menu)
			{
				switch (front.name)
				{
					case "UiPlay":
						menu = front.AddComponent<HomeMenu>();
						break;
					case "UiMotoSelection":
						menu = front.AddComponent<CarsWindowsManager>();
						break;
					default:
						menu = front.AddComponent<MenuWindow>();
						break;
				}
			}
			return menu;
		}
	}

	/// <summary>
	/// Adds that screen in front, unless it is already the front screen.
	/// </summary>
	public void Push(string screen)
	{
		if (!GuiManager.Instance)
		{
			return;
		}
		GameObject front = FrontScreen();
		if (front && front.name == screen)
		{
			return;
		}
		GuiManager.Instance.AddGui(screen);
	}

	private GameObject FrontScreen()
	{
		if (!GuiManager.Instance)
		{
			return null;
		}
		foreach (GameObject screen in GameObject.FindGameObjectsWithTag("Gui"))
		{
			if (GuiManager.Instance.getIsFrontGui(screen))
			{
				return screen;
			}
		}
		return null;
	}
}
