// Stand-in for the Google Play Games plugin's BasicApi.Quests.IQuest and IQuestMilestone (src names the types only).
namespace GooglePlayGames.BasicApi.Quests
{
	public interface IQuest
	{
	}

	public interface IQuestMilestone
	{
	}
}
