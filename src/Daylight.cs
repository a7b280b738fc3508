using UnityEngine;

/// Runtime daytime cycle.
public class Daylight : MonoBehaviour {
	/// The current in game hour.
	[SerializeField]
	private float m_hour;

	/// The amount of elapsed in game hours.
	float m_hoursElapsed = 0.0f;

	/// The amount of real time seconds before a new in game hour.
	float m_realSecondsPerHour = 0.0f;

	/// The sped multiplier from real time to in game time.
	[SerializeField, Range(0.0f, 1.0f)]
	float m_speed;

	/// The orbital direction of the sun and moon.
	[SerializeField]
	Vector3 m_orbitAxis;

	/// The sun.
	[SerializeField]
	Light m_sun;

	/// The moon.
	[SerializeField]
	Light m_moon;

	/// <summary>
	/// Evaluated with the hour in 0 to 24 and multiplied by the starting sun intensity.
	/// </summary>
	[SerializeField]
	AnimationCurve m_lightIntensity;

	[SerializeField] private Color m_dayAmbientLight;
	[SerializeField] private Color m_nightAmbientLight;
	[SerializeField] private Color m_dayFog;
	[SerializeField] private Color m_nightFog;
	[SerializeField] private Material m_skybox;

	/// Elapsed sun phase in radians.
	float m_elapsedSunPhase;

	/// Elapsed moon phase in radians.
	float m_elapsedMoonPhase = 0.0f;

	float m_initialSunIntensity = 0.0f;

	/// The current in game hour, from 0 to 24.
	public float hour {
		get {
			return m_hour;
		}

		set {
			m_hour = value;
		}
	}

	/// The amount of elapsed in game hours.
	public float hoursElapsedTotal {
		get {
			return m_hoursElapsed;
		}
	}

	/// The amount of elapsed in game days.
	public float days {
		get {
			return m_hoursElapsed / 24.0f;
		}
	}

	/// The amount of real time seconds before a new in game hour.
	public float realSecondsPerHour {
		get {
			return m_realSecondsPerHour;
		}
	}

	// Use this for initialization
	void Start()
	{
		// Every intensity and blend is scaled against this start value, so a zero here makes the
		// blend divide by zero.
		m_initialSunIntensity = m_sun.intensity;
	}

	/// Update the sun and moon orbit and the daytime visualization.
	void Update () {
		// Speed is in game hours per real second, e.g. 0.1 makes one game hour every 10 seconds.
		var fraction = Time.deltaTime * m_speed;

		m_hour = m_hour + fraction;
		m_hoursElapsed = m_hoursElapsed + fraction;

		// Keeps the hour inside 0 to 24; the total elapsed count is never wrapped.
		while(m_hour > 24.0f)
			m_hour -= 24.0f;
		while(m_hour < 0.0f)
			m_hour += 24.0f;
		
		// Infinity when speed is 0.
		m_realSecondsPerHour = 1 / m_speed;

		// Maps hour to degrees: hour 0 gives 180, hour 6 gives 270, hour 12 gives 360.
		transform.eulerAngles = m_orbitAxis * InterpolateOrbit(m_hour);

		m_sun.intensity = InterpolateSunIntensity (m_hour);

		RenderSettings.ambientLight = InterpolateAmbientLight (m_sun.intensity);
		RenderSettings.fogColor = InterpolateFogColor (m_sun.intensity);
	}

	

	Color InterpolateAmbientLight(float sunIntensity){
		// A blend of 1, full start intensity, gives the day colour and 0 gives night.
		return Color.Lerp (m_dayAmbientLight, m_nightAmbientLight, 1 - InterpolateSkyboxBlending(sunIntensity));
	}

	Color InterpolateFogColor(float sunIntensity){
		return Color.Lerp (m_dayFog, m_nightFog, 1 - InterpolateSkyboxBlending (sunIntensity));
	}

	float InterpolateSkyboxBlending(float sunIntensity){
		return sunIntensity / m_initialSunIntensity;
	}

	/// Interpolate the orbital axis up ward rotation.
	float InterpolateOrbit(float hour) {
		return (hour / 24) * 360.0f + 180.0f;
	}

	/// Interpolate the smooth sun intensity (directional light) from current hour.
	float InterpolateSunIntensity(float hour) {
		return m_initialSunIntensity * m_lightIntensity.Evaluate (hour);
	}
}
