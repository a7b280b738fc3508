/// <summary>
/// The local player as the incoming links see it.
/// </summary>
public static class MyPlayer
{
	/// <summary>The player's bike.</summary>
	public static eBike Car
	{
		get { return Configuration.Instance.Bike.GetBike(); }
	}
}
