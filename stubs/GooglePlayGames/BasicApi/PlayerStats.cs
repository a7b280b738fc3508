// Stand-in for the Google Play Games plugin's BasicApi.PlayerStats: the stats the game reads, -1 when unset.
namespace GooglePlayGames.BasicApi
{
	public class PlayerStats
	{
		internal const float UnsetValue = -1.0f;
		internal const int UnsetInt = -1;

		public PlayerStats()
		{
			NumberOfPurchases = UnsetInt;
			AvgSessonLength = UnsetValue;
			DaysSinceLastPlayed = UnsetInt;
			NumberOfSessions = UnsetInt;
			SessPercentile = UnsetValue;
			SpendPercentile = UnsetValue;
			SpendProbability = UnsetValue;
			ChurnProbability = UnsetValue;
			TotalSpendNext28Days = UnsetValue;
		}

		public int NumberOfPurchases { get; internal set; }
		public float AvgSessonLength { get; internal set; }
		public int DaysSinceLastPlayed { get; internal set; }
		public int NumberOfSessions { get; internal set; }
		public float SessPercentile { get; internal set; }
		public float SpendPercentile { get; internal set; }
		public float SpendProbability { get; internal set; }
		public float ChurnProbability { get; internal set; }
		public float TotalSpendNext28Days { get; internal set; }

		/// <summary>
		/// Only two Has checks exist here, while the plugin's PlayerStats also offers them for the
		/// other stats, such as HasNumberOfPurchases.
		/// </summary>
		public bool HasTotalSpendNext28Days()
		{
			return TotalSpendNext28Days != UnsetValue;
		}

		public bool HasChurnProbability()
		{
			return ChurnProbability != UnsetValue;
		}
	}
}
