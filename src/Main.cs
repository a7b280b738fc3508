/*
 * Keeps one Main object alive across scene loads, exposes a debug-tools flag and managers that are
 * found on first use, and logs an analytics event when the app is paused.
 */
using UnityEngine;


public class Main : MonoBehaviour
{
	#region singleton
	static Main s_instance = null;
	public static Main Instance { get { return s_instance; } }
	#endregion


	#region non-public variables
	[SerializeField]private bool _debugTools = false;
	public bool DebugTools {
		get {return _debugTools;}
		set {_debugTools = value;}
	}


	/// <summary>
	/// Found with FindObjectOfType on first use and cached; while no GhostBikeManager exists the
	/// getter returns null and searches again on the next call, and it also searches again after
	/// the cached object is destroyed.
	/// </summary>
	private GhostBikeManager _GhostBikeManager;
	public GhostBikeManager GhostBikeManager{
		get{
			if(_GhostBikeManager == null){
				_GhostBikeManager = GameObject.FindObjectOfType<GhostBikeManager>();
			}
			return _GhostBikeManager;
		}
	}

	private ChallengesWebService _ChallengesWebService;
	public ChallengesWebService ChallengesWebService{
		get{
			if(_ChallengesWebService == null){
				_ChallengesWebService = GameObject.FindObjectOfType<ChallengesWebService>();
			}
			return _ChallengesWebService;
		}
	}
	#endregion

	#region MonoBehaviour_methods

	void Awake()
	{
		// The first instance becomes the singleton and survives scene changes; any later copy
		// destroys its own GameObject, and its OnDestroy leaves s_instance unchanged because that
		// copy is not the stored instance.
		if ( s_instance == null )
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
			Initialize();
		}
		else Destroy( gameObject );

	}

	void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
		}
	}
		#endregion

	#region non-public_methods

	/// <summary> Initialize this instance.</summary>
	void Initialize()
	{

	}
			#endregion

	#region public_methods

	/// <summary> Sends an analytics event when the application is paused.</summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus==true) // pausa
		{
			Configuration.Instance.Gps.AnalyticsEvent(eAnalyticsEvent.event_screen,"N/A",eAnalyticsEvent.event_screen.ToString() ,"OnApplicationPause", "N/A", 0);
		} else { // te vas y vuelves
		}
	}


		#endregion

}
