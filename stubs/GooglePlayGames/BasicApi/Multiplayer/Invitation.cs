// Stand-in for the Google Play Games plugin's BasicApi.Multiplayer.Invitation (src names the type only).
namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
		internal Invitation()
		{
		}
	}
}
