/*
 * Listens for Firebase Dynamic Links and routes each received URL by which BikeStoreManager URL it
 * contains: profile, bike demonstration, bike params, bike driving or play. The URL is split on
 * '/', and the segments carry arguments such as a user id or a car number. The class also builds a
 * long dynamic link to the local player's profile and shares it through Facebook. Routing
 * dereferences several singletons directly: Game, BikeStoreManager, WindowsController,
 * PlayerProfileManager, RankingsManager and MyPlayer.
 */
using UnityEngine;
using System;
using Firebase;
using Firebase.DynamicLinks;
using System.Threading.Tasks;
using Facebook.Unity;
using System.Linq;

public class DynamicLinksManager : MonoBehaviour {
	/// <summary>
	/// The last received link URL, also exposed through Url.
	/// </summary>
	private string _url;
	DependencyStatus _dependencyStatus = DependencyStatus.UnavailableOther;
	DynamicLinkComponents _components;

	public string Url
	{
	    get { return _url; }
	    set { _url = value;}
	}

	// Use this for initialization
	void Start () {
		InitializeFirebase();
	}
	
	void InitializeFirebase() {
		// Subscribes in Start, so any link delivered before Start is not seen here.
		FirebaseDynamicLinks.DynamicLinkReceived += OnDynamicLink;
	}
	
	void OnDynamicLink(object sender, EventArgs args) {
		ReceivedDynamicLinkEventArgs e = args as ReceivedDynamicLinkEventArgs;
		Debug.Log("OnDynamicLink_E: " + e.ToString());
		// The URL is stored before routing, so Url reflects the latest link even when no branch
		// acts on it.
		_url = e.ReceivedDynamicLink.Url.ToString();

		// Invites are taken in the menu too; other links that arrive while there is no Game
		// instance are only recorded.
		if(Game.Instance != null || _url.Contains(BikeStoreManager.Instance.url_Profile)) {
	     	// Check Profile
			if(_url.Contains(BikeStoreManager.Instance.url_Profile)) {
				// In the menu, where Game.Instance is null, a profile link opens directly. In
				// game, it opens only when Game.EventsListener allows it.
				if(Game.Instance == null || Game.Instance.EventsListener(eGameEvent.OnOpenProfile)) {
					Debug.Log("OnOpenProfileLink");
						string[]urlParts = _url.Split('/');
					// The invite link is scheme://host/veldavex/{id}/profile (createLongDynamicLink),
					// so part 3 is "veldavex" and part 4 the inviter's id.
					if(urlParts.Length > 4 && urlParts[3] == "veldavex") {
						if(Game.Instance != null) Game.Instance.EventAnalytics(eAnalyticsEvent.ProfilePlayer);
					
						// Local Player
						if(urlParts[4] == "profile") {
							// Reached when segment 4 is literally "profile", meaning a path with
							// no id. The local player's own name, car and a 500x500 Facebook
							// picture are shown.
							string imageFormat = "https://graph.facebook.com/" + FacebookManagerRTTM.Instance.userLocalId + "/picture?type=small&redirect=true&width=500&height=500";
							PlayerProfileManager.Instance.ShowPlayerProfile(PlayerProfileManager.Instance.UserName, imageFormat, (int)PlayerProfileManager.Instance.UserCar);	

						} else {
							// Remote Player
							string userId = urlParts[4];
							string imageFormat = "https://graph.facebook.com/" + userId +
									"/picture?type=small&redirect=true&width=500&height=500";
							// The picture is requested with an empty callback. The profile opens
							// right away with the user id as its name and car 0.
							RankingsManager.Instance.GetUserPicture(imageFormat, userId,  delegate(Texture2D userPicture) {});
							PlayerProfileManager.Instance.ShowPlayerProfile(userId, imageFormat, 0);
						}
						
					}
				}
			}
			// Checking Cars Preview
			else if(_url.Contains(BikeStoreManager.Instance.url_Bike)) 
			{
				// Reaching any branch below means Game.Instance is set, because the outer test
				// lets non-profile links through only in that case. Analytics are logged before
				// the EventsListener check.
				Game.Instance.EventAnalytics(eAnalyticsEvent.OpenCars);
				if(Game.Instance.EventsListener(eGameEvent.OnOpenBikeDemostration)) {
					string[]urlParts = _url.Split('/');
						// Segment 3 must be "demostration". The accessories flag depends only on
						// "gifts_accesories" appearing anywhere in the URL.
						if(urlParts.Length > 3 && urlParts[3] == "demostration") {
					
							bool accessories = false;	
							if(_url.Contains("gifts_accesories")) {
								accessories = true;
							}
							
							BikeStoreManager.Instance.ShowBikesDemostration(accessories);

					}
				}
			}
			// Checking Params
			else if(_url.Contains(BikeStoreManager.Instance.url_Params)) 
			{
				string[]urlParts = _url.Split('/');
				
					// For example, a path ending "/params/7" opens car 7 in the store. A
					// non-numeric segment, or one that isn't an eCarType value, does nothing.
					if(urlParts.Length > 4 && urlParts[3] == "params") {
						Game.Instance.EventAnalytics(eAnalyticsEvent.ClicksCarParams);

						int carId;
						if(int.TryParse(urlParts[4], out carId) && Enum.IsDefined(typeof(eCarType), carId)) {
							WindowsController.Instance.BikesStoreOnCarClicked((eCarType)carId, true); 
						}
				}
			}	
			// open CarDrivers
			else if(_url.Contains(BikeStoreManager.Instance.url_BikeDriving)) 
			{
				// From the home menu or cars panel, it navigates to cars. If a CarsWindowsManager
				// is already open, its back button runs first.
				if(WindowsController.Instance.MenuManager.CurrentMenu is HomeMenu || WindowsController.Instance.MenuManager.CurrentMenu is CarsPanelBackground) {
					WindowsController.Instance.HomeGoToCars();
				} else if(WindowsController.Instance.MenuManager.CurrentMenu is CarsWindowsManager) {
					// opened with Camera - CameraBack
					WindowsController.Instance.MenuManager.CurrentMenu.BackButton();
				}
				// FindObjectsOfTypeAll also returns inactive objects. The last one found is moved
				// to page 1.
				var list = Resources.FindObjectsOfTypeAll<CarsWindowsManager>().ToList();
				if(list.Count > 0) {
					list[list.Count-1].MoveToPage(1);
					Debug.Log((int)MyPlayer.Car + " is equal " + (int)carTypes.mustang);
					// The player's car and carTypes.mustang are compared as ints, and on a match
					// the nitro unlocker window is pushed.
					if((int)MyPlayer.Car == (int)carTypes.mustang) {
						WindowsController.Instance.MenuManager.Push(WindowsController.Instance.NitroUnlockerWindow);
					}
				}
			} else
			// checking state in game
			if(_url.Contains(BikeStoreManager.Instance.url_Play)) 
			{
				string[]urlParts = _url.Split('/');
				// Segment 3 picks the car. For example, a path ending "/5" gives car 5 when
				// carTypes defines it, and any other case falls back to 0.
				int carIndex = 0;
				if(urlParts.Length > 3) {
					if(!int.TryParse(urlParts[3], out carIndex) || !Enum.IsDefined(typeof(carTypes), carIndex)) {
						carIndex = 0;
					}
				}
				
				// While the stored "latest-version" is below Configuration.VersionCode, the play
				// link is ignored.
				if(PlayerPrefs.GetInt("latest-version", 0) < Configuration.Instance.VersionCode) { 
				} else {
					// Play starts only from the home menu or cars panel. The chosen car is also
					// saved as "DefaultCar".
					if(WindowsController.Instance.MenuManager.CurrentMenu is HomeMenu || WindowsController.Instance.MenuManager.CurrentMenu is CarsPanelBackground) {
						Game.Instance.EventAnalytics(eAnalyticsEvent.PlayBike);
						carTypes car = (carTypes)carIndex;
						WindowsController.Instance.PlayBikeByLink(car);
						PlayerPrefs.SetInt("DefaultCar", (int)car);
					}
				}

			}
		}
	}

	void OnDestroy() {
	}

	/// <summary>
	/// Shares a link to /veldavex/{id}/profile. Sharing happens inside the picture callback, which
	/// runs once the player is logged in to Facebook.
	/// </summary>
	public void createLongDynamicLink(string pUserId, string pTitle, string pDescription){
		string domain = "veldavex";
		string host = "veldavexapps.page.link";
		string path = "/veldavex/"+ pUserId +"/profile";

		// The components are built before the picture request and captured by its callback.
		DynamicLinkComponents components = new DynamicLinkComponents(
				  new System.Uri(domain + "://" + host)){
					Path = path
				  };

		FacebookManagerRTTM.Instance.GetUserPicture(FacebookManagerRTTM.Instance.userLocalId, (image) => { 
			
			// Add some more stuff to the link using helper objects
			components.GoogleAnalyticsParameters = new GoogleAnalyticsParameters {
				Source = "RTTM",
				Medium = "Facebook",
				Campaign = pUserId 
			};

			IosParameters iosParameters = new IosParameters("com.VeldavexApps.RaceTheTimeMachine");
			components.IOSParameters = iosParameters;

			// iOS and Android get the same package identifier.
			AndroidParameters androidParameters = new AndroidParameters("com.VeldavexApps.RaceTheTimeMachine");
			components.AndroidParameters = androidParameters;
	
			// construct the long form link instead of the short one
			string longDynamicLink = components.LongDynamicLink.ToString();
			Debug.Log("Firebase LONG dynamic link " + longDynamicLink);

			// The shared preview image is a 90x90 Graph picture URL built from the local id.
			FB.ShareLink(
				contentTitle: pTitle,
				contentDescription: pDescription,  
				photoURL: new System.Uri("https://graph.facebook.com/"+ FacebookManagerRTTM.Instance.userLocalId +"/picture?type=small&redirect=true&width=90&height=90"),
				contentURL: components.LongDynamicLink, 
				callback: (result) => {});	
		});			
	}
	
	/// <summary>
	/// Asks Firebase for a short-path link for the stored _components.
	/// </summary>
	private void createShortDynamicLink() {
		DynamicLinkOptions options = new DynamicLinkOptions { PathLength = ShortDynamicLinkPathLength.Short };
				
		FirebaseDynamicLinks.CreateDynamicLinkAsync(_components, options).ContinueWith(task => {
			if (!(task.IsCanceled || task.IsFaulted)) {
			}
		});
	}
	
	private void continueWithTask(Task<ShortDynamicLink> task) {
	}
	
}
