// Stand-in for the Google Play Games plugin's BasicApi.Achievement (the members the game reads).
namespace GooglePlayGames.BasicApi
{
	public class Achievement
	{
		public string Id { get; set; }
		public bool IsUnlocked { get; set; }
	}
}
