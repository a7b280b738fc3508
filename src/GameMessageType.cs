/// <summary>
/// The game's event bus messages. The name is the Messenger key, so the spelling must not change.
/// </summary>
public enum GameMessageType
{
	// Sent with an int.
	distancemts,
	overtake,
	highspeedseconds,
	baddirectionseconds,
	baddirectionovertake,
	changecamera,

	// Sent without a value.
	checkpoint,
	nightcheckpoint,
	initIngame,
	endIngame,
	winrace,
	winnightrace,
	extremedie,
	drunkdriverspawn,
	shiftGear,
	loadgame,
	buybike,
	buydriver,
	changepaint
}
