// Stand-in for the Google Play Games plugin's BasicApi.SavedGame enums: request and select-screen statuses, data source, conflict strategy (plugin values).
namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum SavedGameRequestStatus
	{
		Success = 1,
		AuthenticationError = -3,
		BadInputError = -4
	}

	public enum SelectUIStatus
	{
		UserClosedUI = 2,
		AuthenticationError = -3
	}

	public enum DataSource
	{
		ReadCacheOrNetwork
	}

	/// <summary>One device and one copy per save here, so no conflict arises and the strategy is never applied.</summary>
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime
	}
}
