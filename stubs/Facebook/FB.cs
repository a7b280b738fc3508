// Stand-in for the Facebook SDK for Unity (FB): login, graph, share and app requests, answered from the account in facebook.json (no network, no dialogs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		static FacebookAccount s_account;
		static int s_lastObjectNumber;

		/// <summary>Nothing to load here: the SDK is ready at once. No session survives a restart, so the game logs in again.</summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			Debug.Log("Facebook: initialized");
			// onHideUnity is never called, and onInitComplete runs before Init returns, whereas
			// the SDK finishes initializing asynchronously and calls onHideUnity when its own
			// screens cover or uncover the game.
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static bool IsLoggedIn
		{
			get { return s_account != null && AccessToken.CurrentAccessToken != null; }
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		/// <summary>Succeeds with the account of facebook.json; without a usable file the login fails with an error.</summary>
		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			string error;
			// No login screen opens, and facebook.json is read again on every call. Every
			// requested permission is reported as granted and the result is never cancelled,
			// whereas in the SDK the user can decline permissions or cancel the login.
			FacebookAccount account = FacebookAccount.Load(out error);
			FacebookResult result;
			if (account == null)
			{
				Debug.Log("Facebook: login failed: " + error);
				result = FacebookResult.Failure(error);
			}
			else
			{
				s_account = account;
				AccessToken.CurrentAccessToken = new AccessToken(account.Id);
				string granted = permissions == null ? string.Empty : string.Join(",", permissions);
				Debug.Log("Facebook: logged in as " + account.Name + " (" + account.Id + "), permissions: " + granted);
				result = FacebookResult.Success(new Dictionary<string, object>() {
					{ "user_id", account.Id },
					{ "granted_permissions", granted }
				});
				result.AccessToken = AccessToken.CurrentAccessToken;
			}
			if (callback != null)
			{
				callback(result);
			}
		}

		public static void LogOut()
		{
			s_account = null;
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(query, method, callback, formData == null || formData.Count == 0 ? "no fields" : string.Join(", ", formData.Select(p => p.Key + "=" + p.Value)));
		}

		/// <summary>
		/// The SDK's WWWForm overload. Its form is typed object here so that API(query, method, null, null)
		/// binds to the dictionary overload instead of being ambiguous.
		/// </summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, object formData)
		{
			Answer(query, method, callback, formData == null ? "no fields" : "a " + formData.GetType().Name);
		}

		public static void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			// No share dialog opens, and the callback always gets success, with a post id only
			// while an account is logged in; the SDK's dialog can be cancelled or fail.
			string by = s_account == null ? "the share dialog" : s_account.Name + " (" + s_account.Id + ")";
			Debug.Log("Facebook: " + by + " would share link " + contentURL + " titled \"" + contentTitle + "\": \"" + contentDescription + "\", photo " + photoURL);
			var dictionary = new Dictionary<string, object>();
			string postId = null;
			if (s_account != null)
			{
				postId = NextObjectId();
				dictionary["postId"] = postId;
			}
			FacebookResult result = FacebookResult.Success(dictionary);
			result.PostId = postId;
			if (callback != null)
			{
				callback(result);
			}
		}

		/// <summary>Without recipients the SDK's dialog lets the user pick friends; here every friend of the account is picked.</summary>
		public static void AppRequest(string message, string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			FacebookResult result;
			if (s_account == null)
			{
				result = FacebookResult.Failure("no user is logged in");
			}
			else
			{
				List<object> to = s_account.Friends.Where(f => f != null).Select(f => (object)f.Id).ToList();
				Debug.Log("Facebook: " + s_account.Name + " would send the app request \"" + title + "\": \"" + message + "\" to " +
					string.Join(", ", s_account.Friends.Where(f => f != null).Select(f => f.Name + " (" + f.Id + ")")));
				result = FacebookResult.Success(new Dictionary<string, object>() { { "request", NextObjectId() }, { "to", to } });
			}
			if (callback != null)
			{
				callback(result);
			}
		}

		static string NextObjectId()
		{
			s_lastObjectNumber++;
			return s_account.Id + "_" + s_lastObjectNumber;
		}

		static void Answer(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, string form)
		{
			FacebookResult result = s_account == null ? FacebookResult.Failure("(#190) no user is logged in") : Graph(query ?? string.Empty, method, form);
			if (callback != null)
			{
				callback(result);
			}
		}

		/// <summary>
		/// Graph paths the game uses: GET {id} (id, name), GET {id}/friends, GET {id}/picture (blank texture of the
		/// asked width and height), POST {id}/apprequests, POST me/photos and me/feed, DELETE {id}. Others fail.
		/// </summary>
		static FacebookResult Graph(string query, HttpMethod method, string form)
		{
			string path = query;
			var arguments = new Dictionary<string, string>();
			int mark = query.IndexOf('?');
			if (mark >= 0)
			{
				path = query.Substring(0, mark);
				foreach (string pair in query.Substring(mark + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
				{
					int equals = pair.IndexOf('=');
					string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
					arguments[key] = equals < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(equals + 1));
				}
			}
			string[] parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0 || parts.Length > 2)
			{
				return FacebookResult.Failure("(#2500) unknown path: " + query);
			}
			string id = parts[0] == "me" ? s_account.Id : parts[0];
			string edge = parts.Length > 1 ? parts[1] : null;
			string name = s_account.NameOf(id);

			if (method == HttpMethod.GET && edge == null)
			{
				if (name == null)
				{
					return FacebookResult.Failure("(#803) Some of the aliases you requested do not exist: " + id);
				}
				var user = new Dictionary<string, object>() { { "id", id } };
				string fields;
				if (!arguments.TryGetValue("fields", out fields) || fields.Split(',').Contains("name"))
				{
					user["name"] = name;
				}
				return FacebookResult.Success(user);
			}
			if (method == HttpMethod.GET && edge == "friends")
			{
				if (id != s_account.Id)
				{
					return FacebookResult.Failure("(#100) only the friends of the logged-in user can be read");
				}
				var data = new List<object>();
				foreach (FacebookFriend friend in s_account.Friends.Where(f => f != null))
				{
					data.Add(new Dictionary<string, object>() { { "id", friend.Id }, { "name", friend.Name ?? string.Empty } });
				}
				var summary = new Dictionary<string, object>() { { "total_count", data.Count } };
				return FacebookResult.Success(new Dictionary<string, object>() { { "data", data }, { "summary", summary } });
			}
			if (method == HttpMethod.GET && edge == "picture")
			{
				if (name == null)
				{
					return FacebookResult.Failure("(#803) Some of the aliases you requested do not exist: " + id);
				}
				FacebookResult picture = FacebookResult.Success(new Dictionary<string, object>());
				picture.Texture = new Texture2D(Dimension(arguments, "width"), Dimension(arguments, "height"));
				return picture;
			}
			if (method == HttpMethod.POST && edge == "apprequests")
			{
				if (s_account.FindFriend(id) == null)
				{
					return FacebookResult.Failure("(#100) app requests go to friends only: " + id);
				}
				Debug.Log("Facebook: " + s_account.Name + " would send an app request to " + name + " (" + id + ") with " + form);
				return FacebookResult.Success(new Dictionary<string, object>() { { "request", NextObjectId() }, { "to", new List<object>() { id } } });
			}
			if (method == HttpMethod.POST && id == s_account.Id && (edge == "photos" || edge == "feed"))
			{
				string objectId = NextObjectId();
				Debug.Log("Facebook: " + s_account.Name + " would post to " + edge + " with " + form + ": id " + objectId);
				return FacebookResult.Success(new Dictionary<string, object>() { { "id", objectId } });
			}
			if (method == HttpMethod.DELETE && edge == null)
			{
				Debug.Log("Facebook: " + s_account.Name + " would delete " + id);
				return FacebookResult.Success(new Dictionary<string, object>() { { "success", true } });
			}
			return FacebookResult.Failure("(#2500) the stand-in graph does not answer " + method + " " + query);
		}

		/// <summary>The asked picture size; the graph's default picture is 50 pixels.</summary>
		static int Dimension(Dictionary<string, string> arguments, string key)
		{
			string text;
			int value;
			if (arguments.TryGetValue(key, out text) && int.TryParse(text, out value) && value > 0)
			{
				return value;
			}
			return 50;
		}
	}
}
