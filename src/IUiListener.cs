/// <summary>
/// Told by GuiManager when a screen is added or removed, by screen name.
/// </summary>
public interface IUiListener
{
	void onUiAdded(string pUiName);
	void onUiRemove(string pUiName);
}
