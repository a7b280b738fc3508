/// <summary>
/// The lane side the player bike starts on.
/// </summary>
public enum eSpawnSide
{
	center = 0,
	left = 1,
	right = 2
}
