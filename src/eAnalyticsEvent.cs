/// <summary>
/// Analytics event kinds. The name is also the remote property that switches the kind on or off.
/// </summary>
public enum eAnalyticsEvent
{
	screen = 0,
	event_screen = 1,
	event_selection = 2,
	event_ingame = 3,
	event_played = 4,
	event_iap = 5,
	event_reward = 6,
	event_multiplayer = 7,
	event_notification = 8,
	event_performance = 9,
	ProfilePlayer = 10,
	OpenCars = 11,
	ClicksCarParams = 12,
	PlayBike = 13
}
