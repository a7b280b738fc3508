// Stand-in for Firebase Cloud Messaging: the token is computed from the data folder, and sent messages are only logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Firebase.Messaging
{
	public class FirebaseNotification
	{
		public string Title { get; set; }
		public string Body { get; set; }
		public string Tag { get; set; }
	}

	public class FirebaseMessage
	{
		public string To { get; set; }
		public string Priority { get; set; }
		public IDictionary<string, string> Data { get; set; }
		public FirebaseNotification Notification { get; set; }
	}

	public class MessageReceivedEventArgs : EventArgs
	{
	}

	public class TokenReceivedEventArgs : EventArgs
	{
		public string Token { get; internal set; }
	}

	public static class FirebaseMessaging
	{
		private static EventHandler<TokenReceivedEventArgs> _tokenReceived;

		/// <summary>
		/// A handler is given this device's token as soon as it subscribes. The token is computed
		/// from the full path of the data folder, so each data folder is its own device.
		/// </summary>
		public static event EventHandler<TokenReceivedEventArgs> TokenReceived
		{
			add
			{
				_tokenReceived += value;
				if (value != null)
				{
					value(null, new TokenReceivedEventArgs { Token = ComputeToken() });
				}
			}
			remove
			{
				_tokenReceived -= value;
			}
		}

		/// <summary>Logs the message that would be sent; nothing leaves the machine.</summary>
		public static void Send(FirebaseMessage message)
		{
			StringBuilder sb = new StringBuilder("FirebaseMessaging: sent to ");
			sb.Append(message.To).Append(" priority=").Append(message.Priority);
			if (message.Notification != null)
			{
				sb.Append(" title=\"").Append(message.Notification.Title).Append("\" body=\"").Append(message.Notification.Body).Append('"');
				if (!string.IsNullOrEmpty(message.Notification.Tag))
				{
					sb.Append(" tag=").Append(message.Notification.Tag);
				}
			}
			if (message.Data != null)
			{
				foreach (KeyValuePair<string, string> kvp in message.Data)
				{
					sb.Append(' ').Append(kvp.Key).Append('=').Append(kvp.Value);
				}
			}
			Debug.Log(sb.ToString());
		}

		private static string ComputeToken()
		{
			string folder = Application.persistentDataPath ?? string.Empty;
			if (folder.Length > 0)
			{
				folder = Path.GetFullPath(folder);
			}
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(folder));
			return "token-" + Convert.ToHexString(hash, 0, 16).ToLowerInvariant();
		}
	}
}
