/// <summary>
/// What the opponent is in a race, saved as an int. RaceIA (0) is the race against the AI bike.
/// RaceFBChallengeLocal is the challenge sent to a friend, one meaning with RaceFBChallenge; declared
/// after it, so the mode's name stays RaceFBChallenge.
/// </summary>
public enum eRaceMode
{
	RaceIA = 0,
	RaceGhostLocal = 1,
	RaceFBChallenge = 2,
	RaceFBChallengeLocal = RaceFBChallenge,
	RaceSingleRace = 4,
	Single = 5
}
