// Stand-in for the Google Play Games plugin's BasicApi.LeaderboardScoreData: the scores a LoadScores call answers.
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class LeaderboardScoreData
	{
		internal LeaderboardScoreData(IScore[] scores)
		{
			Scores = scores;
		}

		public IScore[] Scores { get; private set; }
	}
}
