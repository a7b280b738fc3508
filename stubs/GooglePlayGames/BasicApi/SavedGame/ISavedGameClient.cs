// Stand-in for the Google Play Games plugin's BasicApi.SavedGame.ISavedGameClient: open, read, commit and the select screen, in the plugin's shape.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);

		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

		void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback);
	}
}
