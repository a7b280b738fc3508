// Stand-in for Firebase Dynamic Links: links are built locally from their parts; a received link is handed in by firebase.json in the data folder.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.DynamicLinks
{
	public class ReceivedDynamicLink
	{
		public Uri Url { get; internal set; }
	}

	public class ReceivedDynamicLinkEventArgs : EventArgs
	{
		public ReceivedDynamicLink ReceivedDynamicLink { get; internal set; }
	}

	public class GoogleAnalyticsParameters
	{
		public string Source { get; set; }
		public string Medium { get; set; }
		public string Campaign { get; set; }
	}

	public class IosParameters
	{
		internal readonly string BundleId;

		public IosParameters(string bundleId)
		{
			BundleId = bundleId;
		}
	}

	public class AndroidParameters
	{
		internal readonly string PackageName;

		public AndroidParameters(string packageName)
		{
			PackageName = packageName;
		}
	}

	public enum ShortDynamicLinkPathLength
	{
		Short
	}

	public class DynamicLinkOptions
	{
		public ShortDynamicLinkPathLength PathLength { get; set; }
	}

	public class ShortDynamicLink
	{
		public Uri Url { get; internal set; }
	}

	/// <summary>
	/// The constructor's uri is scheme://host: the host is the link domain and scheme://host + Path
	/// is the deep link. LongDynamicLink is https://host/?link=deep link plus the Android, iOS and
	/// analytics parameters, named as Firebase names them (apn, ibi, utm_*).
	/// </summary>
	public class DynamicLinkComponents
	{
		private readonly Uri _uri;

		public DynamicLinkComponents(Uri uri)
		{
			_uri = uri;
		}

		public string Path { get; set; }
		public GoogleAnalyticsParameters GoogleAnalyticsParameters { get; set; }
		public IosParameters IOSParameters { get; set; }
		public AndroidParameters AndroidParameters { get; set; }

		public Uri LongDynamicLink
		{
			get
			{
				string path = Path ?? string.Empty;
				if (path.Length > 0 && !path.StartsWith("/"))
				{
					path = "/" + path;
				}
				string deepLink = _uri.GetLeftPart(UriPartial.Authority) + path;

				StringBuilder sb = new StringBuilder();
				sb.Append("https://").Append(_uri.Host).Append("/?link=").Append(Uri.EscapeDataString(deepLink));
				if (AndroidParameters != null)
				{
					AppendParameter(sb, "apn", AndroidParameters.PackageName);
				}
				if (IOSParameters != null)
				{
					AppendParameter(sb, "ibi", IOSParameters.BundleId);
				}
				if (GoogleAnalyticsParameters != null)
				{
					AppendParameter(sb, "utm_source", GoogleAnalyticsParameters.Source);
					AppendParameter(sb, "utm_medium", GoogleAnalyticsParameters.Medium);
					AppendParameter(sb, "utm_campaign", GoogleAnalyticsParameters.Campaign);
				}
				return new Uri(sb.ToString());
			}
		}

		private static void AppendParameter(StringBuilder sb, string name, string value)
		{
			if (!string.IsNullOrEmpty(value))
			{
				sb.Append('&').Append(name).Append('=').Append(Uri.EscapeDataString(value));
			}
		}
	}

	public static class FirebaseDynamicLinks
	{
		private const string SettingsFile = "firebase.json";
		private const int ShortPathLength = 4;

		private static EventHandler<ReceivedDynamicLinkEventArgs> _dynamicLinkReceived;

		/// <summary>
		/// On each subscription a link waiting in firebase.json ({"link": "..."}) in the data folder
		/// is read, the file deleted, and the link delivered to the handlers at once.
		/// </summary>
		public static event EventHandler<ReceivedDynamicLinkEventArgs> DynamicLinkReceived
		{
			add
			{
				_dynamicLinkReceived += value;
				Uri fromFile = ReadSettingsLink();
				if (fromFile != null)
				{
					Deliver(fromFile);
				}
			}
			remove
			{
				_dynamicLinkReceived -= value;
			}
		}

		public static Task<ShortDynamicLink> CreateDynamicLinkAsync(DynamicLinkComponents components, DynamicLinkOptions options)
		{
			if (components == null)
			{
				return Task.FromException<ShortDynamicLink>(new ArgumentNullException("components"));
			}
			// options is ignored and no service is asked. The short path is the first four bytes
			// of a SHA-256 of the long link, each taken modulo 62 into the alphabet, so the same
			// components always give the same short link, whereas Firebase gets the short link
			// from its service.
			Uri longLink = components.LongDynamicLink;
			byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(longLink.ToString()));
			const string alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
			StringBuilder code = new StringBuilder();
			for (int i = 0; i < ShortPathLength; i++)
			{
				code.Append(alphabet[hash[i] % alphabet.Length]);
			}
			ShortDynamicLink shortLink = new ShortDynamicLink { Url = new Uri("https://" + longLink.Host + "/" + code) };
			Debug.Log("FirebaseDynamicLinks: short link " + shortLink.Url + " for " + longLink);
			return Task.FromResult(shortLink);
		}

		private static void Deliver(Uri link)
		{
			Uri deepLink = Resolve(link);
			Debug.Log("FirebaseDynamicLinks: received " + deepLink);
			EventHandler<ReceivedDynamicLinkEventArgs> handlers = _dynamicLinkReceived;
			if (handlers != null)
			{
				handlers(null, new ReceivedDynamicLinkEventArgs { ReceivedDynamicLink = new ReceivedDynamicLink { Url = deepLink } });
			}
		}

		private static Uri Resolve(Uri link)
		{
			string query = link.IsAbsoluteUri ? link.Query : string.Empty;
			foreach (string part in query.TrimStart('?').Split('&'))
			{
				int eq = part.IndexOf('=');
				if (eq > 0 && part.Substring(0, eq) == "link")
				{
					return new Uri(Uri.UnescapeDataString(part.Substring(eq + 1)));
				}
			}
			return link;
		}

		private static Uri ReadSettingsLink()
		{
			string folder = Application.persistentDataPath;
			if (string.IsNullOrEmpty(folder))
			{
				return null;
			}
			string file = System.IO.Path.Combine(folder, SettingsFile);
			if (!File.Exists(file))
			{
				return null;
			}
			string text = File.ReadAllText(file);
			File.Delete(file);
			using (JsonDocument doc = JsonDocument.Parse(text))
			{
				JsonElement link;
				if (doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("link", out link) && link.ValueKind == JsonValueKind.String)
				{
					return new Uri(link.GetString());
				}
			}
			Debug.LogWarning("FirebaseDynamicLinks: " + SettingsFile + " has no \"link\" string");
			return null;
		}
	}
}
