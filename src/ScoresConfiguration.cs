using UnityEngine;

/// <summary>
/// Keeps the best score as an int in PlayerPrefs under Common.keyHighScore, the same key and type the
/// cloud save writes back with SetInt.
/// </summary>
public class ScoresConfiguration
{
	public ScoresConfiguration()
	{
	}

	public int getHighScore()
	{
		return PlayerPrefs.GetInt(Common.keyHighScore, 0);
	}

	public void setHighScore(float pScore)
	{
		// Rounded as the "n0" record label shows it.
		PlayerPrefs.SetInt(Common.keyHighScore, Mathf.RoundToInt(pScore));
	}
}
