/// <summary>
/// The state of a row in the challenge lobby.
/// </summary>
public enum eChallegeState
{
	invite = 0,
	send = 1,
	sent = 2,
	play = 3,
	finished = 4
}
