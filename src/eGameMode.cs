/// <summary>
/// Game modes, saved as an int. OneWay (0) is what the mode screen falls back to.
/// </summary>
public enum eGameMode
{
	OneWay = 0,
	TwoWay = 1,
	Race = 2,
	Cruise = 3
}
