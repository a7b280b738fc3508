// Stand-in for the Google Play Games plugin's BasicApi.SavedGame.ISavedGameMetadata.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameMetadata
	{
		/// <summary>True between an open and its commit; only open metadata can be read or committed.</summary>
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
		TimeSpan TotalTimePlayed { get; }
	}
}
