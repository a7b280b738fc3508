using UnityEngine;

/// <summary>
/// One leaderboard row. key tells which load the row came from.
/// </summary>
public struct sLeaderboardUserInfo
{
	public string name;
	public long points;
	public int rank;
	public int key;
	public Texture2D image;
}
