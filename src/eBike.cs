/// <summary>
/// The player bikes, in garage order (0..14). The name is the prefab name ("Bikes/Moto" + name) and the
/// number goes into saves, product ids ("M" + number) and ghost files, so neither may change.
/// </summary>
public enum eBike
{
	Vespa = 0,
	YamahaXmax = 1,
	HusqvarnaNuda = 2,
	KawasakiVn900 = 3,
	HondaXR650L = 4,
	HarleyChopper = 5,
	YamahaXv750 = 6,
	DucatiM1200 = 7,
	HondaVt750 = 8,
	BmwR1200 = 9,
	KTMDakar = 10,
	YamahaR1 = 11,
	YamahaYZR = 12,
	DucatiPanigale1199 = 13,
	LotusC01 = 14
}
