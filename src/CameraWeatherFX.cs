using UnityEngine;

/// <summary>
/// Weather effects on the camera: rain drops on the lens, lightning flashes, and the general
/// weather overlay. Each is a child object switched on or off; ReduceWeather halves the
/// particle emission of the effects when the frame rate is low.
/// </summary>
public class CameraWeatherFX : MonoBehaviour
{
	[SerializeField]
	private GameObject _rainDrops;
	[SerializeField]
	private GameObject _lightning;
	[SerializeField]
	private GameObject _weather;

	/// <summary>
	/// rainDrops and lightning show only while weatherOn; weatherOn false clears the camera.
	/// </summary>
	public void SetWeather(bool rainDrops, bool lightning, bool weatherOn)
	{
		setEffect(_weather, weatherOn);
		setEffect(_rainDrops, weatherOn && rainDrops);
		setEffect(_lightning, weatherOn && lightning);
	}

	/// <summary> Halves the emission rate of every particle system of the camera effects.</summary>
	public void ReduceWeather()
	{
		foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>(true))
		{
			ParticleSystem.EmissionModule em = particle.emission;
			em.rateOverTime = em.rateOverTime.constant * 0.5f;
		}
	}

	void setEffect(GameObject effect, bool on)
	{
		if (effect != null && effect.activeSelf != on)
			effect.SetActive(on);
	}
}
