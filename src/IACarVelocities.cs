/*
 * Holds inspector-set tables of lane speeds in kph and traffic spacing for each bike category. The
 * lane index reads straight into the category's array, so the array needs an entry for each lane
 * asked for. Unknown categories use the initial speeds. Spacing for initial and bronze, and for
 * any other category, comes from the bronze setting.
 */
using UnityEngine;

public class IACarVelocities : MonoBehaviour
{

	[SerializeField]
	private int[]	_bronzeLaneVelocities;
	[SerializeField]
	private int[]	_silverLaneVelocities;
	[SerializeField]
	private int[]	_goldLaneVelocities;
	[SerializeField]
	private int[]	_initialLaneVelocities;

	[SerializeField]
	private sTrafficDistance _bronceDistance;
	[SerializeField]
	private sTrafficDistance _silverDistance;
	[SerializeField]
	private sTrafficDistance _goldDistance;

	public int GetLaneVelocitiesKPH(int ncarril,eBikeCategory cat)
	{
		int Vel;
		switch(cat)
		{
		case eBikeCategory.initial:
			Vel=_initialLaneVelocities[ncarril];
			break;
		case eBikeCategory.bronze:
			Vel=_bronzeLaneVelocities[ncarril];
			break;
		case eBikeCategory.silver:
			Vel=_silverLaneVelocities[ncarril];
			break;
		case eBikeCategory.gold:
			Vel=_goldLaneVelocities[ncarril];
			break;
		default:
			Vel=_initialLaneVelocities[ncarril];
			break;
		}
		return Vel;
	}

	public sTrafficDistance GetDistances(eBikeCategory cat)
	{
		// Bronze spacing is the starting value, so any category without a case keeps it.
		sTrafficDistance distance = _bronceDistance;
		switch (cat) 
		{
		case eBikeCategory.initial:
			distance = _bronceDistance;
			break;
		case eBikeCategory.bronze:
			distance = _bronceDistance;
			break;
		case eBikeCategory.silver:
			distance = _silverDistance;
			break;
		case eBikeCategory.gold:
			distance = _goldDistance;
			break;
		default:
			break;
		}
		return distance;
	}
}
