/// <summary>
/// The riders (0..4). The name is the prefab name ("Drivers/" + name) and the number goes into saves
/// and product ids ("D" + number).
/// </summary>
public enum eDriver
{
	DriverMale1 = 0,
	DriverFemale1 = 1,
	DriverMale2 = 2,
	DriverFemale2 = 3,
	DriverMale3 = 4
}
