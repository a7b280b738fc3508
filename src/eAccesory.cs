/// <summary>
/// Bike upgrades. The numbers are the save slots Configuration and BikeConfiguration use.
/// </summary>
public enum eAccesory
{
	Speed = 0,
	Handling = 1,
	Brake = 2,
	Paint = 3,
	Nitro = 4
}
