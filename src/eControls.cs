/// <summary>
/// Input modes, saved as an int. Tilt is the accelerometer.
/// </summary>
public enum eControls
{
	Tilt = 0,
	Buttons = 1
}
