/// <summary>
/// The bike store side of the incoming links: the path parts that tell the links apart, and the
/// bike demonstration, which in this game is the garage.
/// </summary>
public class BikeStoreManager
{
	private static BikeStoreManager s_instance;

	// A link's kind is told by the part its path contains. The invite link the game makes
	// (DynamicLinksManager.createLongDynamicLink) ends in "/profile".
	public string url_Profile = "/profile";
	public string url_Bike = "/bike/";
	public string url_Params = "/params/";
	public string url_BikeDriving = "/bikedriving";
	public string url_Play = "/play/";

	public static BikeStoreManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new BikeStoreManager();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Opens the garage. It shows each bike with its paints on the same page, so the accessories
	/// demonstration opens it too.
	/// </summary>
	public void ShowBikesDemostration(bool accessories)
	{
		WindowsController.Instance.HomeGoToCars();
	}
}
