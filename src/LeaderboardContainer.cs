/*
 * Fills one leaderboard row with a player's name, position and distance, dimming the rows of other
 * players.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardContainer : MonoBehaviour
{
	[SerializeField]

	private Text _name;

	[SerializeField]

	private Text _points;

	[SerializeField]

	private Text _position;

	[SerializeField]

	private Image _bg;

	[SerializeField]

	private GameObject _titles;

	private string _nameSt;

	private long _pointsLg;

	private int _positionInt;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void setInformation(string pName, long pPoints, int pPosition, bool pFirst = false)
	{
		_nameSt = pName;
		_pointsLg = pPoints;
		_positionInt = pPosition;
		_titles.SetActive(value: false);
		// Matching is by name; rows for other players get alpha 0.7, while the current user's row
		// keeps the prefab's alpha.
		if (pName != GooglePlayServicesHandler.Instance.getUserName())
		{
			_bg.color = new Color(_bg.color.r, _bg.color.g, _bg.color.b, 0.7f);
		}
		_name.text = pName;
		_position.text = pPosition.ToString();
		_points.text = pPoints.ToString();
		_points.text += " km";
		// Only the row flagged as first shows the column titles.
		if (pFirst)
		{
			_titles.SetActive(value: true);
		}
	}
}
