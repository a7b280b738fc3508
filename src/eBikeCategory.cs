/// <summary>
/// Bike tiers by rank. The number goes into ghost files and PlayerPrefs keys.
/// </summary>
public enum eBikeCategory
{
	initial = 0,
	bronze = 1,
	silver = 2,
	gold = 3
}
