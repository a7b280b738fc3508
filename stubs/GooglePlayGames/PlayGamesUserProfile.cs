// Stand-in for the Google Play Games plugin's PlayGamesUserProfile: a player's name and id (src's BasicApi.Multiplayer.Player derives from it).
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesUserProfile : IUserProfile
	{
		string mDisplayName;
		string mPlayerId;
		string mAvatarUrl;

		/// <summary>Public (the plugin's is internal) because src's Player, in another assembly, calls it.</summary>
		public PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			ResetIdentity(displayName, playerId, avatarUrl);
		}

		public string userName
		{
			get { return mDisplayName; }
		}

		public string id
		{
			get { return mPlayerId; }
		}

		/// <summary>The plugin loads it from the avatar address; the stand-in has no avatars, so it stays null.</summary>
		public Texture2D image
		{
			get { return null; }
		}

		internal void ResetIdentity(string displayName, string playerId, string avatarUrl)
		{
			mDisplayName = displayName ?? string.Empty;
			mPlayerId = playerId ?? string.Empty;
			mAvatarUrl = avatarUrl ?? string.Empty;
		}
	}
}
