using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the bikes of a match: the player's, the AI rival and the ghost. Each bike gets its rider,
/// its paint and the references nothing else sets (Game, InGame, SoundController, IsIA). A new
/// spawn removes the bike it replaces, so a restart or a revive never leaves two of them.
/// </summary>
public class BikeSpawner : MonoBehaviour
{
	// The riders start on the inner lanes (IACarSpawner's lanes are at ±1.25 and ±3.75).
	[SerializeField]
	private float _laneX = 1.25f;

	private GameObject _playerBike;
	private GameObject _playerDriver;
	private GameObject _opponentBike;
	private GameObject _opponentDriver;
	private float _playerX;

	/// <summary>
	/// The player's chosen bike, rider and paint, on the given side at the start line. On revive
	/// the new bike keeps the z the old one reached, and the old bike is removed.
	/// </summary>
	public GameObject SpawnPlayerBike(eSpawnSide side, bool revive = false)
	{
		float z = 0;
		if (revive && _playerBike != null)
		{
			z = _playerBike.transform.position.z;
		}
		remove(_playerBike, _playerDriver);

		_playerX = getSideX(side);
		eBike type = Configuration.Instance.Bike.GetBike();
		_playerBike = Instantiate(PrefabsList.Instance.getBike(type), new Vector3(_playerX, 0, z), Quaternion.identity);
		setCar(_playerBike, false);
		_playerDriver = attachDriver(_playerBike, Configuration.Instance.getDriverType(), false);
		_playerBike.GetComponent<CarAccesories>().SetCarColor(Configuration.Instance.Bike.GetCarColorRGB(type));

		return _playerBike;
	}

	/// <summary>
	/// The AI rival on the other side. Its bike is one of the category matching the AI level
	/// (Easy initial .. Extreme gold), or the player's bike if none has that category.
	/// </summary>
	public GameObject SpawnIABike()
	{
		eBikeCategory category = (eBikeCategory)Game.Instance._IARaceLevel;
		List<GameObject> bikes = new List<GameObject>();
		foreach (GameObject bike in PrefabsList.Instance.getBikes())
		{
			if (bike != null && bike.GetComponent<CarController>().BikeCategory == category)
			{
				bikes.Add(bike);
			}
		}
		GameObject prefab = bikes.Count > 0 ? bikes[Random.Range(0, bikes.Count)] : PrefabsList.Instance.getBike(Configuration.Instance.Bike.GetBike());

		GameObject opponent = spawnOpponent(prefab, (eDriver)Random.Range(0, 5));
		opponent.GetComponent<CarAccesories>().SetDefaultColor();

		CarRaceIA raceIA = opponent.GetComponent<CarRaceIA>();
		if (raceIA == null)
		{
			raceIA = opponent.AddComponent<CarRaceIA>();
		}
		raceIA.PlayerCar = _playerBike;

		return opponent;
	}

	/// <summary>
	/// The recorded run with its own bike, rider and paint. The ghost is handed over before the
	/// controller's Start, which reads its first states.
	/// </summary>
	public GameObject SpawnGhostBike(GhostBike ghost)
	{
		GameObject opponent = spawnOpponent(PrefabsList.Instance.getBike(ghost.Bike), ghost.Driver);
		opponent.GetComponent<CarAccesories>().SetCarColor(ghost.Color);

		GhostBikeController controller = opponent.GetComponent<GhostBikeController>();
		if (controller == null)
		{
			controller = opponent.AddComponent<GhostBikeController>();
		}
		controller.SetGhostBike(ghost);

		return opponent;
	}

	private GameObject spawnOpponent(GameObject prefab, eDriver driver)
	{
		remove(_opponentBike, _opponentDriver);

		// The opponent takes the lane mirrored from the player's.
		_opponentBike = Instantiate(prefab, new Vector3(-_playerX, 0, 0), Quaternion.identity);
		// The player's bike keeps the only listener.
		Destroy(_opponentBike.GetComponent<AudioListener>());
		setCar(_opponentBike, true);
		_opponentDriver = attachDriver(_opponentBike, driver, true);

		return _opponentBike;
	}

	private void setCar(GameObject bike, bool isIA)
	{
		CarController car = bike.GetComponent<CarController>();
		car.Game = Game.Instance;
		car.InGame = true;
		car.SoundController = car.Game.SoundController;
		car.IsIA = isIA;
	}

	/// <summary>
	/// The rider sits on the bike's driver pivot. Only the player's rider gets the handlebar, where
	/// CarDriver mounts the first-person arms.
	/// </summary>
	private GameObject attachDriver(GameObject bike, eDriver type, bool isIA)
	{
		CarController car = bike.GetComponent<CarController>();
		Transform pivot = car.DriverPivot != null ? car.DriverPivot : bike.transform;
		GameObject driver = Instantiate(PrefabsList.Instance.getDriver(type), pivot.position, pivot.rotation, pivot);

		CarDriver carDriver = driver.GetComponent<CarDriver>();
		carDriver.CarController = car;
		carDriver.IsIA = isIA;
		if (!isIA && car.Volante != null)
		{
			carDriver.Manubrio = car.Volante.gameObject;
		}
		return driver;
	}

	private float getSideX(eSpawnSide side)
	{
		if (side == eSpawnSide.left)
		{
			return -_laneX;
		}
		if (side == eSpawnSide.right)
		{
			return _laneX;
		}
		return 0;
	}

	/// <summary>
	/// A crashed rider has left the bike, so it is removed on its own. Both are switched off at
	/// once, because Destroy only takes effect at the end of the frame.
	/// </summary>
	private void remove(GameObject bike, GameObject driver)
	{
		if (driver != null)
		{
			driver.SetActive(false);
			Destroy(driver);
		}
		if (bike != null)
		{
			bike.SetActive(false);
			Destroy(bike);
		}
	}
}
