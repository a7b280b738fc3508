using UnityEngine;

/// <summary>
/// One of this game's screens (a GuiManager screen, named after its prefab) seen as a menu of
/// the incoming links. MenuManager puts it on the screen's GameObject when the screen is asked
/// for; the subclasses are the menus the links name.
/// </summary>
public class MenuWindow : MonoBehaviour
{
	/// <summary>
	/// Leaves the screen the way the screens' own back buttons do: back to the home screen.
	/// </summary>
	public virtual void BackButton()
	{
		GuiManager.Instance.ChangeGui("UiPlay");
	}
}
