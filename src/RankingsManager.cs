using System;
using UnityEngine;

/// <summary>
/// Player pictures for the incoming links, through the Facebook manager the challenge lobby
/// gets its pictures from.
/// </summary>
public class RankingsManager
{
	private static RankingsManager s_instance;

	public static RankingsManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new RankingsManager();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// Gets the picture of the user with that id; the url names the same picture, and the
	/// Facebook manager builds it from the id.
	/// </summary>
	public void GetUserPicture(string url, string id, Action<Texture2D> callback)
	{
		if (FacebookManagerRTTM.Instance)
		{
			FacebookManagerRTTM.Instance.GetUserPicture(id, callback);
		}
		else if (callback != null)
		{
			callback(null);
		}
	}
}
