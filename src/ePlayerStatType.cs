/// <summary>
/// The player's spending segment from the Play Games player stats.
/// </summary>
public enum ePlayerStatType
{
	uncategorized = 0,
	noSpender = 1,
	lowNPSpenders = 2,
	highNPSpenders = 3,
	churner = 4
}
