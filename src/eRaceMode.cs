/// <summary>
/// What the opponent is in a race, saved as an int. RaceIA (0) is the race against the AI bike.
/// </summary>
public enum eRaceMode
{
	RaceIA = 0,
	RaceGhostLocal = 1,
	RaceFBChallenge = 2,
	RaceFBChallengeLocal = 3,
	RaceSingleRace = 4,
	Single = 5
}
