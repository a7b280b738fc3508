/// <summary>
/// Lazily created singleton for the quest events; an increment is reported to Google Play Games
/// through GooglePlayServicesHandler's events.
/// </summary>
public class BxQuestManager
{
	static BxQuestManager g_instance = null;

	public static BxQuestManager Instance
	{
		get
		{
			if (g_instance == null) g_instance = new BxQuestManager();
			return g_instance;
		}
	}

	public void IncrementEvent(string id, int quantity)
	{
		GooglePlayServicesHandler.Instance.Events.IncrementEvent(id, quantity);
	}
}
