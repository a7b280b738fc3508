/// <summary>
/// The bikes as the store links number them: the garage order of eBike.
/// </summary>
public enum eCarType
{
	Vespa = eBike.Vespa,
	YamahaXmax = eBike.YamahaXmax,
	HusqvarnaNuda = eBike.HusqvarnaNuda,
	KawasakiVn900 = eBike.KawasakiVn900,
	HondaXR650L = eBike.HondaXR650L,
	HarleyChopper = eBike.HarleyChopper,
	YamahaXv750 = eBike.YamahaXv750,
	DucatiM1200 = eBike.DucatiM1200,
	HondaVt750 = eBike.HondaVt750,
	BmwR1200 = eBike.BmwR1200,
	KTMDakar = eBike.KTMDakar,
	YamahaR1 = eBike.YamahaR1,
	YamahaYZR = eBike.YamahaYZR,
	DucatiPanigale1199 = eBike.DucatiPanigale1199,
	LotusC01 = eBike.LotusC01
}
