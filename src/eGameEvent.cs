/// <summary>
/// Events of the incoming links that the running game may refuse (Game.EventsListener).
/// </summary>
public enum eGameEvent
{
	OnOpenProfile,
	OnOpenBikeDemostration
}
