// Stand-in for the Google Play Games plugin's BasicApi.SavedGame.SavedGameMetadataUpdate and its Builder (description and played time).
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public struct SavedGameMetadataUpdate
	{
		readonly bool mDescriptionUpdated;
		readonly string mNewDescription;
		readonly TimeSpan? mNewPlayedTime;

		SavedGameMetadataUpdate(Builder builder)
		{
			mDescriptionUpdated = builder.mDescriptionUpdated;
			mNewDescription = builder.mNewDescription;
			mNewPlayedTime = builder.mNewPlayedTime;
		}

		public bool IsDescriptionUpdated
		{
			get { return mDescriptionUpdated; }
		}

		public string UpdatedDescription
		{
			get { return mNewDescription; }
		}

		public bool IsPlayedTimeUpdated
		{
			get { return mNewPlayedTime.HasValue; }
		}

		public TimeSpan? UpdatedPlayedTime
		{
			get { return mNewPlayedTime; }
		}

		/// <summary>
		/// This Builder has no cover-image option, unlike the plugin's, which can also set a PNG
		/// cover image with WithUpdatedPngCoverImage.
		/// </summary>
		public struct Builder
		{
			internal bool mDescriptionUpdated;
			internal string mNewDescription;
			internal TimeSpan? mNewPlayedTime;

			public Builder WithUpdatedDescription(string description)
			{
				mNewDescription = description;
				mDescriptionUpdated = true;
				return this;
			}

			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
			{
				mNewPlayedTime = newPlayedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				return new SavedGameMetadataUpdate(this);
			}
		}
	}
}
