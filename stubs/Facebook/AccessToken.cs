// Stand-in for the Facebook SDK for Unity: the session token of the account signed in from facebook.json.
namespace Facebook.Unity
{
	public class AccessToken
	{
		/// <summary>Null while no account is logged in.</summary>
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string UserId { get; private set; }

		internal AccessToken(string userId)
		{
			UserId = userId;
		}
	}
}
