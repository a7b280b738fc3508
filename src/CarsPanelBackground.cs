/// <summary>
/// The garage backdrop as a menu of the incoming links. This game shows its backdrop
/// (GarageBackground) only behind a screen, never as the front menu, so MenuManager never
/// answers with it.
/// </summary>
public class CarsPanelBackground : MenuWindow
{
}
