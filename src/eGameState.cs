/// <summary>
/// The race state Game moves through. 0 is the state before the first countdown, so that the first
/// setGameState(countdown) is a change. Every other spelling of the running race is play.
/// </summary>
public enum eGameState
{
	countdown = 1,
	play = 2,
	pause = 3,
	end = 4,
	showrevive = 5,

	PLAYING = play,
	Playing = play,
	game = play,
	started = play,
	Racing = play,
	GBRUN = play
}
