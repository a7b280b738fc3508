// Stand-in for the Google Play Games plugin's BasicApi.CommonStatusCodes (plugin values).
namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		SuccessCached = -1,
		Success = 0,
		SignInRequired = 4
	}
}
