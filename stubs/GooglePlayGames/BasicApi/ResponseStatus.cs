// Stand-in for the Google Play Games plugin's BasicApi.ResponseStatus (plugin values; positive is success, see src's CommonTypesUtil).
namespace GooglePlayGames.BasicApi
{
	public enum ResponseStatus
	{
	}
}
