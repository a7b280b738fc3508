// Stand-in for the Google Play Games plugin's saved-games client: saves (name -> bytes, description, played time) kept in playgames_state.json.
using System;
using System.Linq;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;

namespace GooglePlayGames
{
	/// <summary>
	/// Each request finishes and calls back before the method returns, unlike the plugin, whose
	/// callbacks come after the service answers.
	/// </summary>
	internal sealed class PlayGamesSavedGameClient : ISavedGameClient
	{
		readonly PlayGamesLocalUser mLocalUser;

		public PlayGamesSavedGameClient(PlayGamesLocalUser localUser)
		{
			mLocalUser = localUser;
		}

		/// <summary>Opens the save of that name, or a new empty one. AuthenticationError when signed out, BadInputError without a name.</summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			// The source and resolutionStrategy arguments are ignored: there is one stored copy
			// per name, so cache against network and conflict resolution change nothing.
			SavedGameRequestStatus status;
			SavedGameMetadata metadata = null;
			if (!mLocalUser.authenticated)
			{
				status = SavedGameRequestStatus.AuthenticationError;
			}
			else if (string.IsNullOrEmpty(filename))
			{
				status = SavedGameRequestStatus.BadInputError;
			}
			else
			{
				SavedGameState saved;
				PlayGamesStore.LoadState().SavedGames.TryGetValue(filename, out saved);
				metadata = saved == null ? new SavedGameMetadata(filename, string.Empty, TimeSpan.Zero, true) :
					new SavedGameMetadata(filename, saved.Description ?? string.Empty, saved.TotalTimePlayed, true);
				status = SavedGameRequestStatus.Success;
			}
			if (callback != null)
			{
				callback(status, metadata);
			}
		}

		/// <summary>The stored bytes of an open save (empty for a new one).</summary>
		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			SavedGameRequestStatus status;
			byte[] data = null;
			if (!mLocalUser.authenticated)
			{
				status = SavedGameRequestStatus.AuthenticationError;
			}
			else if (metadata == null || !metadata.IsOpen)
			{
				status = SavedGameRequestStatus.BadInputError;
			}
			else
			{
				SavedGameState saved;
				PlayGamesStore.LoadState().SavedGames.TryGetValue(metadata.Filename, out saved);
				data = saved == null || saved.Data == null ? new byte[0] : saved.Data;
				status = SavedGameRequestStatus.Success;
			}
			if (completedCallback != null)
			{
				completedCallback(status, data);
			}
		}

		/// <summary>Writes the bytes and the updated description and played time of an open save, and closes it.</summary>
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameRequestStatus status;
			ISavedGameMetadata committed = null;
			if (!mLocalUser.authenticated)
			{
				status = SavedGameRequestStatus.AuthenticationError;
			}
			else if (metadata == null || !metadata.IsOpen || updatedBinaryData == null)
			{
				status = SavedGameRequestStatus.BadInputError;
			}
			else
			{
				PlayGamesState state = PlayGamesStore.LoadState();
				var saved = new SavedGameState {
					Description = updateForMetadata.IsDescriptionUpdated ? updateForMetadata.UpdatedDescription : metadata.Description,
					TotalTimePlayed = updateForMetadata.IsPlayedTimeUpdated ? updateForMetadata.UpdatedPlayedTime.Value : metadata.TotalTimePlayed,
					LastModified = DateTime.Now,
					Data = (byte[])updatedBinaryData.Clone()
				};
				state.SavedGames[metadata.Filename] = saved;
				PlayGamesStore.SaveState(state);
				SavedGameMetadata opened = metadata as SavedGameMetadata;
				if (opened != null)
				{
					opened.Close();
				}
				committed = new SavedGameMetadata(metadata.Filename, saved.Description ?? string.Empty, saved.TotalTimePlayed, false);
				status = SavedGameRequestStatus.Success;
			}
			if (callback != null)
			{
				callback(status, committed);
			}
		}

		/// <summary>There is no screen to pick from: the saves it would list are logged and the player closes it.</summary>
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			SelectUIStatus status;
			if (!mLocalUser.authenticated)
			{
				status = SelectUIStatus.AuthenticationError;
			}
			else
			{
				var saves = PlayGamesStore.LoadState().SavedGames.OrderByDescending(s => s.Value.LastModified).Take((int)Math.Min(maxDisplayedSavedGames, int.MaxValue));
				Debug.Log("Play Games: saved games screen \"" + uiTitle + "\": " +
					string.Join(", ", saves.Select(s => s.Key + " (" + s.Value.Description + ", played " + s.Value.TotalTimePlayed + ")")) +
					"; closed by the player");
				// The player can never pick a save or ask for a new one, and showCreateSaveUI and
				// showDeleteSaveUI are ignored. The plugin can also answer SavedGameSelected with
				// the chosen save's metadata.
				status = SelectUIStatus.UserClosedUI;
			}
			if (callback != null)
			{
				callback(status, null);
			}
		}
	}

	internal sealed class SavedGameMetadata : ISavedGameMetadata
	{
		public SavedGameMetadata(string filename, string description, TimeSpan totalTimePlayed, bool isOpen)
		{
			Filename = filename;
			Description = description;
			TotalTimePlayed = totalTimePlayed;
			IsOpen = isOpen;
		}

		public bool IsOpen { get; private set; }
		public string Filename { get; private set; }
		public string Description { get; private set; }
		public TimeSpan TotalTimePlayed { get; private set; }

		public void Close()
		{
			IsOpen = false;
		}
	}
}
