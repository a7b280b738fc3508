// Stand-in for the Facebook SDK for Unity: the account behind the sign-in, read from facebook.json in the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	/// <summary>
	/// facebook.json: {"id": "1001", "name": "Ann", "friends": [{"id": "1002", "name": "Bob"}]}.
	/// A friend may be the account of another player (another data folder).
	/// </summary>
	internal sealed class FacebookAccount
	{
		public const string FileName = "facebook.json";

		public string Id { get; set; }
		public string Name { get; set; }
		public List<FacebookFriend> Friends { get; set; }

		/// <summary>The account, or null with the reason when there is none.</summary>
		public static FacebookAccount Load(out string error)
		{
			string path = Path.Combine(Application.persistentDataPath, FileName);
			if (!File.Exists(path))
			{
				error = "no Facebook account on this device (" + FileName + " missing in the data folder)";
				return null;
			}
			FacebookAccount account;
			try
			{
				account = JsonSerializer.Deserialize<FacebookAccount>(File.ReadAllText(path), new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
			}
			catch (JsonException e)
			{
				error = FileName + " is not valid: " + e.Message;
				return null;
			}
			if (account == null || string.IsNullOrEmpty(account.Id))
			{
				error = FileName + " holds no account id";
				return null;
			}
			if (account.Friends == null)
			{
				account.Friends = new List<FacebookFriend>();
			}
			error = null;
			return account;
		}

		public FacebookFriend FindFriend(string userId)
		{
			return Friends.Find(f => f != null && f.Id == userId);
		}

		/// <summary>The name of this account or of one of its friends; null for anyone else.</summary>
		public string NameOf(string userId)
		{
			if (userId == Id)
			{
				return Name ?? string.Empty;
			}
			FacebookFriend friend = FindFriend(userId);
			return friend == null ? null : friend.Name ?? string.Empty;
		}
	}

	internal sealed class FacebookFriend
	{
		public string Id { get; set; }
		public string Name { get; set; }
	}
}
