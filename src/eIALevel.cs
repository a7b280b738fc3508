/// <summary>
/// The AI opponent's level. Easy (0) is the level before one is picked.
/// </summary>
public enum eIALevel
{
	Easy = 0,
	Normal = 1,
	Hard = 2,
	Extreme = 3
}
