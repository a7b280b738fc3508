using UnityEngine;

/// <summary>
/// The traffic cars for one match, built under the pool parent from the PrefabsList prefabs, and
/// the single drunk driver, kept apart from IacarList. A car is free when its controller is not
/// active.
/// </summary>
public class IACarsPool
{
	private GameObject[] _iacarList = new GameObject[0];
	private GameObject _drunkDriver;
	private CarController _player;

	public GameObject[] IacarList { get { return _iacarList; } }

	/// <summary>
	/// One car per entry of types, in that order. The drunk driver is made once and reused.
	/// </summary>
	public void Init(GameObject parent, CarController player, eIAcar[] types)
	{
		Transform parentTransform = parent != null ? parent.transform : null;

		_iacarList = new GameObject[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			GameObject prefab = PrefabsList.Instance.getIACar(types[i]);
			if (prefab == null)
				Debug.LogError("IACarsPool: no traffic car prefab of type " + types[i]);
			_iacarList[i] = Object.Instantiate(prefab, parentTransform);
		}

		if (_drunkDriver == null)
			_drunkDriver = Object.Instantiate(PrefabsList.Instance.DrunkDriver, parentTransform);
		else
			_drunkDriver.GetComponent<IACarController>().setIsActive(false);

		SetPlayer(player);
	}

	public void SetPlayer(CarController player)
	{
		_player = player;
		if (_drunkDriver != null)
			_drunkDriver.GetComponent<IACarController>().SetPlayer(_player);
	}

	/// <summary> A free car of any type, or null when all are on the road.</summary>
	public GameObject getIACar()
	{
		for (int i = 0; i < _iacarList.Length; i++)
		{
			if (!_iacarList[i].GetComponent<IACarController>().IsActive)
				return _iacarList[i];
		}
		return null;
	}

	/// <summary> A free car of that type, or null.</summary>
	public GameObject getIACar(eIAcar type)
	{
		for (int i = 0; i < _iacarList.Length; i++)
		{
			IACarController controller = _iacarList[i].GetComponent<IACarController>();
			if (controller.Type == type && !controller.IsActive)
				return _iacarList[i];
		}
		return null;
	}

	public GameObject getDrunkDriver()
	{
		return _drunkDriver;
	}
}
