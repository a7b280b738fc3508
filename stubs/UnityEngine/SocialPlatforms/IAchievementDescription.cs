// Stand-in for the engine's UnityEngine.SocialPlatforms.IAchievementDescription and IScore (the members the game reads).
namespace UnityEngine.SocialPlatforms
{
	public interface IAchievementDescription
	{
		string id { get; }
		int points { get; }
	}

	public interface IScore
	{
		string userID { get; }
		long value { get; }
		int rank { get; }
	}
}
