/*
 * A generic Facebook wrapper parameterised by a user data type. It initialises the SDK in Awake,
 * restores an earlier login, and keeps the local user plus a cache of friend users keyed by id.
 * Graph API calls fetch pictures, names and friends, send app requests and post photos, and
 * results reach the caller through callbacks. Photo publishing uploads the picture first, then
 * posts a feed item linking to it. If that post fails, the photo is deleted. The persisted
 * "FB_Logged" flag drives the automatic re-login.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using System.Linq;

[Serializable]
public class FacebookManager<T> : MonoBehaviour where T : AUserData, new()
{
	/// <summary>
	/// The photo id from an upload is appended to make the feed link.
	/// </summary>
	const string FBLink = "https://www.facebook.com/photo.php?fbid=";
	/// <summary>
	/// Filled only by GetUserFriendsData. GetUserPicture reads it.
	/// </summary>
	private IDictionary<string, T> m_usersCache;
	private T m_localUser;
	bool _logged = false;

	/// <summary>
	/// Unity runs this when it creates the component, so the permissions and cache exist before
	/// Awake. The write permission is used only by PromptForPublish.
	/// </summary>
	public FacebookManager () 
	{
		m_readPermissions = new List<string>() { "public_profile"
			                                     ,"user_friends"

		};
		m_writePermissions = new List<string>() { "publish_actions"
		};
		m_usersCache = new Dictionary<string, T>();
	}

	public virtual bool isPlayerLogged
	{
		// FB.IsLoggedIn is checked too, so a session the SDK no longer holds reads as logged out.
		get { return _logged && FB.IsLoggedIn; }
	}

	public T localUser
	{
		get { return m_localUser; }
	}

	public virtual string userLocalId
	{
		get
		{
			string userId = string.Empty;
			if (m_localUser != null)
			{
				// Empty until a login succeeds.
				userId = m_localUser.userId;
			}
			return userId;
		}
	}

	void Awake() {
		FB.Init(InitCallback, OnHideUnity);
	}

	void CheckLogin() {
		// The flag is set only by a successful Login, so only players who logged in before are
		// logged in again, with no callback.
		if(PlayerPrefs.GetInt("FB_Logged", 0) == 1) {
			Login(null);
		}
	}

	/// <summary>A player who logged in on an earlier run is logged in again once the SDK is ready.</summary>
	void InitCallback ()
	{
		CheckLogin();
	}
	/// <summary>
	/// Stops game time while Facebook UI covers the game and resumes it afterwards.
	/// </summary>
	void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;                                                                                         
		}
	}

	void OnApplicationPause ( bool pauseStatus )
	{
	}
	
	private List<string> m_readPermissions;

	private List<string> m_writePermissions;

	public virtual void Login (Action<ILoginResult> callback)
	{
		// Always goes through the SDK, which answers at once when it already holds a session, so
		// the local user is set and the callback runs in every case.
		Facebook.Unity.FB.LogInWithReadPermissions(m_readPermissions, response => {
				if (FB.IsLoggedIn)
				{ 
					// Each successful login replaces the local user with a fresh one that holds
					// only the id. Name and picture are not filled here.
					m_localUser = new T();
					m_localUser.SetUserId(AccessToken.CurrentAccessToken.UserId);
					
					PlayerPrefs.SetInt("FB_Logged", 1);
					_logged = true;

				} 
				// The callback gets the response whether or not login succeeded.
				if (callback != null) 
				{
					callback(response);
				}
			});
	}
	
	public void LogOut()
	{
		FB.LogOut();
	}

	public void SendRequest(string pMessage,string pUserId, Action<IGraphResult> callback)
	{
		// The callback gets the Graph result whether or not it failed.
		FB.API("/" + pUserId + "/apprequests", Facebook.Unity.HttpMethod.POST,
			  (response) =>
				{
					Debug.Log("response.Error = -" + response.Error + "-");
					Debug.LogFormat("*** Player Invite {0} ***", response.RawResult);
					callback(response);
				},
			new Dictionary<string, string>() { {"message", pMessage} });  
	}

	public void GetFriendsRequests()
	{
		// Only logs the result.
		FB.API("/me/apprequests?fields=id,action_type,message,from", Facebook.Unity.HttpMethod.GET, (response) => { 
			Debug.Log("response.Error = -" + response.Error + "-");
			Debug.LogFormat("*** Player Get Requests {0} ***", response.RawResult);
		});
	}

	public void Share(string pTitle,string pDescription, Action<IShareResult> callback)
	{
		FB.ShareLink(
			contentTitle: pTitle,
			contentDescription: pDescription,  
			callback: delegate (IShareResult result) {
				callback(result);
			}
		);
	}

	public void SendRequest()
	{
		IAppRequestResult result = null;
		Facebook.Unity.FB.AppRequest(
			message: "Im sending a request: Wooooo",
			title: "App Request Title",
			callback: (r) => { result = r; }
		);
	}

	public virtual void GetUserPicture(string userId, Action<Texture2D> callback) {
		// When not logged in, nothing is requested and the callback never runs.
		if(FB.IsLoggedIn) {
			T user;
			// A cached user that already has a picture is answered at once, with no request.
			if(m_usersCache.TryGetValue(userId, out user)) {
				if(user.userPicture != null) {
					if(callback != null) {
						callback(user.userPicture);
					}
					return;
				}
			}
			// A user not in the cache gets a user of its own to hold the picture.
			if(user == null) {
				user = new T();
				user.SetUserId(userId);
			}

			FB.API("/" + userId + "/picture?width=240&height=240" , Facebook.Unity.HttpMethod.GET, delegate (IGraphResult response) {
				
				// On an error or a missing texture, the callback receives null.
				if(response.Error == null && response.Texture != null)
				{
					user.SetTexture(response.Texture);
					
					if(callback != null)
						callback(user.userPicture);
				}
				else
				{
					if(callback != null)
						callback(null);
				}
			});
		}
	}

	public virtual void GetUserName(string userId, Action<string> callback) {
		// The callback runs only on success. On an error it is never called.
		FB.API("/" + userId + "?fields=id,name", Facebook.Unity.HttpMethod.GET, delegate (IGraphResult response) {
			if(response.Error == null) {
				callback((string) response.ResultDictionary["name"]);
			}
		});
	}

	public virtual void GetUserFriendsData(Action<IList<T>> callback)
	{
		var dataResult = new List<T>();
		if (FB.IsLoggedIn)
		{

			FB.API("me/friends?fields=id,name,picture", Facebook.Unity.HttpMethod.GET, delegate (IGraphResult response)
			{
				// On an error, the callback gets an empty list.
				if (string.IsNullOrEmpty(response.Error))
				{
					Debug.Log("response.Error = -" + response.Error + "-");
					Debug.LogFormat("*** Get Player Friends {0} ***", response.RawResult);
					var dataResponse = response.ResultDictionary["data"] as System.Collections.IList;
					Debug.Log(dataResponse.Count);

					for (int i = 0; i < dataResponse.Count; i++)
					{
						System.Collections.IDictionary dictData = dataResponse[i] as System.Collections.IDictionary;

						string friendProfileId = (string)dictData["id"];
						T newUserData = new T();
						newUserData.SetUserId(friendProfileId);

						// A friend already cached keeps its existing entry, including any picture,
						// and the new object is dropped.
						if (!m_usersCache.ContainsKey(friendProfileId))
						{
							m_usersCache.Add(newUserData.userId, newUserData);
						}
					}

					// The result lists every cached user, from this call and earlier ones.
					dataResult.AddRange(m_usersCache.Values);

					if (callback != null)
					{
						callback(dataResult);
					}
				}
				else
				{
					if (callback != null)
					{
						callback(dataResult);
					}
				}
			});
		}
	}
	
	public void PublishPhoto(string message, WWWForm image, Action<bool> callback){
		if(HavePublishActions()) {
			// Publish Photo
			FB.API("/me/photos?no_story=false", Facebook.Unity.HttpMethod.POST,delegate (IGraphResult response) {
				Debug.Log("/me/photos?no_story=false");
				// Stays true unless the feed post is cancelled or fails.
				bool result = true;
				string photoId = string.Empty;
				Facebook.Unity.Utilities.TryGetValue(response.ResultDictionary, "id", out photoId);
				// A failed upload, or one with no id, is not posted.
				if(response.Error != null || string.IsNullOrEmpty(photoId)){
					if(callback != null){
						callback(false);
					}
					return;
				}

				// Post Feed
				var data = new Dictionary<string, string>() {
					{"message", message},
					{ "link", FBLink + photoId }
				};

				FB.API("/me/feed", Facebook.Unity.HttpMethod.POST, delegate (IGraphResult shareResponse) {
						Debug.Log("/me/feed");
						// On cancel or error, the photo is deleted with a DELETE that has no
						// callback, so the upload doesn't remain without its post.
						if(shareResponse.Cancelled || shareResponse.Error != null ){
							// Delete photo
							FB.API("/" + photoId, Facebook.Unity.HttpMethod.DELETE, null, null);
							result = false;
							Debug.Log ("shareResponse.Error: " + shareResponse.Error);
						}
						
						if(callback != null){
							callback(result);
						}
				}, data);
			}, image);
		} else {
			PromptForPublish((success) => {
				Debug.Log("PromptForPublish((success) " + success);
				if(success) {
					// After permission is granted, the whole publish runs again.
					PublishPhoto(message, image, (result) => {
						callback(result);
					});
				} else {
					callback(false);
				}
			});
		}
	}

	bool HavePublishActions()
	{
		return false;
	}

	void PromptForPublish(Action<bool> callback = null)
	{
		Debug.Log("PromptForPublish");
		// It is generally good behavior to do the following when asking for
		// additional permissions:
		//	- Ask for permissions just before they are needed, and just in time.
		// 	- Only ask for one additional permission group at a time, unless you
		//	  need several permissions all at once for a tightly coupled feature.
		//	- Always explain to the user how the new permissions will benefit them.
		
		FB.LogInWithPublishPermissions(m_writePermissions, response => {
			Debug.Log("LogInWithPublishPermissions result : " +response.RawResult);
			bool success = false;
			 // Success is decided by HavePublishActions, not by the login response.
			 if(HavePublishActions()){
				success = true;
			}
			if(callback != null){
				callback(success);
			}
		});
		
		
	}
}
