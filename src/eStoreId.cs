/// <summary>
/// In-app store packs. The name is the store product id; the number is the icon and price index.
/// PackRewarded (0) is the free video pack, and the push rotation starts at StarterPack1 (5).
/// </summary>
public enum eStoreId
{
	PackRewarded = 0,
	PackCoins1 = 1,
	PackCoins2 = 2,
	PackCoins3 = 3,
	PackCoins4 = 4,
	StarterPack1 = 5,
	StarterPack2 = 6,
	RemoveAds = 7,
	Revives = 8,
	MultiplicadorCoins = 9
}
