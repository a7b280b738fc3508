/*
 * Binds the generic Facebook wrapper to RTTMUserData and finds its scene instance on first use.
 */
using UnityEngine;

public class FacebookManagerRTTM : FacebookManager<RTTMUserData>
{
    static FacebookManagerRTTM _instance;
	public static FacebookManagerRTTM Instance
	{
		get 
		{
			if (_instance == null)
			{
                // If none exists, the result is null and the next access searches again.
                _instance = GameObject.FindObjectOfType<FacebookManagerRTTM>();
			}

			return _instance;
		}
	}
}
