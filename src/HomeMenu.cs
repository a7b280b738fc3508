/// <summary>
/// The home screen ("UiPlay") as a menu of the incoming links.
/// </summary>
public class HomeMenu : MenuWindow
{
}
