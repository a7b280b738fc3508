/*
 * Applies one of five weather presets by turning effect objects on or off, writing global fog and
 * skybox settings, swapping the main texture of five shared materials and passing three flags to a
 * CameraWeatherFX. Init picks the first preset from race or configuration settings, and
 * ChangeWeather steps through the presets in enum order. Each preset records the particle systems
 * of its active effect object. Every frame the object follows the player bike along Z. About once
 * a second it checks the frame rate and halves those particle systems' emission when the rate is
 * too low, up to a capped number of times per preset.
 */
using System;
using UnityEngine;

public class WeatherController : MonoBehaviour
{
    private static WeatherController _instance;

    [SerializeField]
    private FogMode _ClearedFogMode = FogMode.Linear;

    private GameObject _PlayerBike;

    [Header("Cleared Config")]
    [SerializeField] private Material _ClearedSkybox;
    [SerializeField] private Material _ClearedNightSkybox;
    [SerializeField] private Color _ClearedFogColor;
    [SerializeField] private Color _ClearedNightFogColor;
    [SerializeField] private float _ClearedFogValue;
    [SerializeField] private float _ClearedNightFogValue;
    [SerializeField] private Material _SunsetSkybox;
    [SerializeField] private Color _SunsetFogColor;
    [SerializeField] private float _SunsetFogValue;

    [Header("Sunset Config")]
    [SerializeField] private int _SunsetProbability = 30;

    [Header("Fog Config")]
    [SerializeField] private GameObject _Fog;
    [SerializeField] private Material _FogSkybox;
    [SerializeField] private Material _FogNightSkybox;
    [SerializeField] private Color _FogFog;
    [SerializeField] private Color _FogNightFog;
    [SerializeField] private float _FogFogValue;
    [SerializeField] private float _FogNightFogValue;
    [SerializeField] private FogMode _FogFogMode = FogMode.Linear;

    [Header("Rain Config")]
    [SerializeField] private GameObject _Rain;
    [SerializeField] private Material _RainSkybox;
    [SerializeField] private Material _RainNightSkybox;
    [SerializeField] private Color _RainFog;
    [SerializeField] private Color _RainNightFog;
    [SerializeField] private float _RainFogValue;
    [SerializeField] private float _RainNightFogValue;
    [SerializeField] private FogMode _RainFogMode = FogMode.Linear;

    [Header("TStorm Config")]
    [SerializeField] private GameObject _Tstorm;
    [SerializeField] private Material _TStormSkybox;
    [SerializeField] private Material _TStormNightSkybox;
    [SerializeField] private Color _TStormFog;
    [SerializeField] private Color _TStormNightFog;
    [SerializeField] private float _TStormFogValue;
    [SerializeField] private float _TStormNightFogValue;
    [SerializeField] private FogMode _TStormFogMode = FogMode.Linear;

    [Header("Snow Config")]
    [SerializeField] private GameObject _Snow;
    [SerializeField] private Material _SnowSkybox;
    [SerializeField] private Material _SnowNightSkybox;
    [SerializeField] private Color _SnowFog;
    [SerializeField] private Color _SnowNightFog;
    [SerializeField] private float _SnowFogValue;
    [SerializeField] private float _SnowNightFogValue;
    [SerializeField] private FogMode _SnowFogMode = FogMode.Linear;

    [Header("Materials Config")]
    [SerializeField] private Material _Transparencies;
    [SerializeField] private Material _Woods;
    [SerializeField] private Material _City;
    [SerializeField] private Material _Road;
    [SerializeField] private Material _RoadUrban;

    [SerializeField] private Texture _TrsNormal;
    [SerializeField] private Texture _TrsSnow;
    [SerializeField] private Texture _WoodsNormal;
    [SerializeField] private Texture _WoodsSnow;
    [SerializeField] private Texture _CityNormal;
    [SerializeField] private Texture _CitySnow;
    [SerializeField] private Texture _RoadNormal;
    [SerializeField] private Texture _RoadSnow;
    [SerializeField] private Texture _RoadUrbanNormal;
    [SerializeField] private Texture _RoadUrbanSnow;

    // FPS
    private float _sampleTimer = 0;
    /// <summary>
    /// A one-second sample below this frame rate counts as too slow and triggers a reduction.
    /// </summary>
    [SerializeField] private float LowerFpsLimit = 30;
    /// <summary>
    /// Caps how many times emission is halved for one preset. ChangeWeather sets the running count
    /// back to zero.
    /// </summary>
    [SerializeField] private int maxParticlesReductions = 8;
    private int particlesReductions = 0;

    // Camera FX
    private CameraWeatherFX cam;

    // Particles to desable
    private ParticleSystem[] particleS;

    private Material _SelectedSkybox;
    private Color _SelectedFog;
    private float _SelectedFogValue;

    /// <summary>
    /// The integer value of this enum drives the cycling in ChangeWeather.
    /// </summary>
    private eWeather _weather;
    /// <summary>
    /// Chosen once in Init and then read by every preset setter, including the calls from
    /// ChangeWeather and OnDestroy.
    /// </summary>
    private bool _night;

    /// <summary>
    /// Finds a WeatherController in the scene on first use and caches it. If none exists it returns
    /// null and searches again on the next call.
    /// </summary>
    public static WeatherController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<WeatherController>();
            }
            return _instance;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    public void Init( GameObject playerBike )
    {
        // Local ghost races, and challenge races that are being played, take weather and night
        // from the race settings instead of the player's configuration.
        bool ghostAuthorMode = (Configuration.Instance.getGameMode() == eGameMode.Race && Configuration.Instance.getRaceMode() == eRaceMode.RaceGhostLocal);
        bool fbChallengeMode = Configuration.Instance.getGameMode() == eGameMode.Race && Configuration.Instance.getRaceMode() == eRaceMode.RaceFBChallenge && Main.Instance.GhostBikeManager.PlayChallenge;

        if (ghostAuthorMode || fbChallengeMode) 
        {
            _weather = Configuration.Instance.GetWeatherRaceMode();
            _night = Configuration.Instance.GetNightRaceMode();
        } 
        else
        {
            // In random mode both values are rolled anew, so the stored weather and night settings
            // are not used.
            if (Configuration.Instance.GetWeatherRandomMode())
            {
                _weather = Configuration.Instance.setRandomWeather(50);
                _night = Configuration.Instance.setRandomNight();
            }
            else
            {
                _weather = Configuration.Instance.getWeather();
                _night = Configuration.Instance.getNightMode();
            }
        }

        // Exponential fog is only a starting value, because each preset below writes its own
        // serialized FogMode. It remains only when _weather matches none of the cases.
        RenderSettings.fogMode = FogMode.Exponential;
        RenderSettings.fog = true;
        _PlayerBike = playerBike;

        // Cached for ReduceWeather, which searches again later if nothing is found now.
        cam = FindObjectOfType<CameraWeatherFX>();

        if (_PlayerBike != null)
        {
            // Only Z follows the bike, while X and Y keep this object's own placement.
            transform.position = new Vector3(transform.position.x, transform.position.y, _PlayerBike.transform.position.z);
        }

        switch (_weather)
        {
            case eWeather.cleared:
                setCleared();
                break;
            case eWeather.storm:
                setStorm();
                break;
            case eWeather.fog:
                setFog();
                break;
            case eWeather.snow:
                setSnow();
                break;
            case eWeather.rain:
                setRain();
                break;
            default:
                break;
        }
    }

    public void ReduceWeather()
    {
        // The cleared preset sets the array to null, so under that preset neither the particles
        // nor the camera effect is reduced.
        if (particleS != null && particleS.Length > 0)
        {
            foreach (ParticleSystem particle in particleS)
            {
                // The emission module writes through to its particle system, so assigning
                // rateOverTime on this copy changes the live system. For example, a constant rate
                // of 200 becomes 100 here and about 0.78 after eight calls.
                ParticleSystem.EmissionModule em = particle.emission;
                float newRate = em.rateOverTime.constant * 0.5f;
                em.rateOverTime = newRate;
            }
            if (cam != null)
            {
                cam.ReduceWeather();
            }
            else
            {
                // Searches the scene again when Init found no camera effect or the cached one has
                // since been destroyed.
                cam = FindObjectOfType<CameraWeatherFX>();
                if(cam != null)
                {
                    cam.ReduceWeather();
                }
            }
        }
    }

    public void ChangeWeather()
    {
        // Clearing the count lets the new preset's particles be halved up to
        // maxParticlesReductions times again.
        particlesReductions = 0;
        int next = (int)_weather + 1;
        // Cycles through values 0..4, each with its preset below.
        if (next > 4)
            next = 0;
        // For example, from value 4 the next value is 5, which wraps to 0 and restarts the cycle
        // at the first enum value.
        _weather = (eWeather)next;
        switch (_weather)
            {
                case eWeather.cleared:
                    setCleared();
                    break;
                case eWeather.storm:
                    setStorm();
                    break;
                case eWeather.fog:
                    setFog();
                    break;
                case eWeather.snow:
                    setSnow();
                    break;
                case eWeather.rain:
                    setRain();
                    break;
                default:
                    break;
            }
    }


    // Update is called once per frame
    void Update()
    {
        if (_PlayerBike != null)
        {
            // Runs every frame so the weather effects travel with the bike. Until a bike exists,
            // one is requested from Game on each frame.
            transform.position = new Vector3(transform.position.x, transform.position.y, _PlayerBike.transform.position.z);
        }
        else
        {
            _PlayerBike = Game.Instance.getPlayerBike();
        }

        if(particlesReductions < maxParticlesReductions)
        {
            // The timer advances only while reductions remain, so once the cap is reached the
            // frame-rate check stops for good until ChangeWeather runs.
            _sampleTimer += Time.deltaTime;
        
            // If no FPS instance exists, the timer keeps growing without reset, and the check
            // fires on the first frame an instance appears.
            if (_sampleTimer >= 1f && FPS.Instance)
            {
                _sampleTimer = 0;
                // A reading of 0 is skipped, so a counter that has not measured yet cannot trigger
                // a reduction. With a limit of 30, a reading of 24 counts as too slow and a
                // reading of 30 does not.
                if (FPS.Instance.LastFps < LowerFpsLimit && FPS.Instance.LastFps > 0)
                {
                    particlesReductions++;
                    ReduceWeather();
                }
            }
        }

    }

    /// <summary>
    /// Activates only the snow effects and applies the snow or night-snow fog and skybox. It is the
    /// only preset that swaps the five shared materials to their snow textures.
    /// </summary>
    public void setSnow()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(false);
        _Snow.SetActive(true);
        _Fog.SetActive(false);

        if (_night)
        {
            RenderSettings.fogColor = _SnowNightFog;
            // One value feeds both fogDensity and fogEndDistance. Unity reads density in the
            // exponential modes and the end distance in linear mode, so one serialized field
            // serves whichever _SnowFogMode is chosen.
            RenderSettings.fogDensity = _SnowNightFogValue;
            RenderSettings.fogEndDistance = _SnowNightFogValue;
            RenderSettings.skybox = _SnowNightSkybox;
        }
        else
        {
            RenderSettings.fogColor = _SnowFog;
            RenderSettings.fogDensity = _SnowFogValue;
            RenderSettings.fogEndDistance = _SnowFogValue;
            RenderSettings.skybox = _SnowSkybox;
        }
        
        RenderSettings.fogMode = _SnowFogMode;
        // Linear fog starts 20 units from the camera. This setting has no effect in the
        // exponential modes.
        RenderSettings.fogStartDistance = 20;
        // These materials are assets that every renderer using them shares, so one texture swap
        // changes all of those renderers at once.
        _Transparencies.mainTexture = _TrsSnow;
        _Woods.mainTexture = _WoodsSnow;
        _City.mainTexture = _CitySnow;
        _Road.mainTexture = _RoadSnow;
        _RoadUrban.mainTexture = _RoadUrbanSnow;

        // Stored so that the frame-rate check halves the snow particles' emission.
        particleS = _Snow.GetComponentsInChildren<ParticleSystem>();

        // This local variable shadows the cam field, so the cached field stays as it was.
        CameraWeatherFX cam = FindObjectOfType<CameraWeatherFX>();
        if (cam != null)
        {
            cam.SetWeather(false, false, true);
        }
    }

    /// <summary>
    /// Follows the same steps as setSnow with the rain objects and settings, except that it
    /// restores the normal textures and passes true, false, true to the camera.
    /// </summary>
    public void setRain()
    {
        _Rain.SetActive(true);
        _Tstorm.SetActive(false);
        _Snow.SetActive(false);
        _Fog.SetActive(false);
        if (_night)
        {
            RenderSettings.fogColor = _RainNightFog;
            RenderSettings.fogDensity = _RainNightFogValue;
            RenderSettings.fogEndDistance = _RainNightFogValue;
            RenderSettings.skybox = _RainNightSkybox;
        }
        else
        {
            RenderSettings.fogColor = _RainFog;
            RenderSettings.fogDensity = _RainFogValue;
            RenderSettings.fogEndDistance = _RainFogValue;
            RenderSettings.skybox = _RainSkybox;
        }
        
        RenderSettings.fogMode = _RainFogMode;
        RenderSettings.fogStartDistance = 20;
        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = _Rain.GetComponentsInChildren<ParticleSystem>();

        CameraWeatherFX cam = FindObjectOfType<CameraWeatherFX>();
        if (cam != null)
        {
            cam.SetWeather(true, false, true);
        }
    }

    /// <summary>
    /// Turns off all four effect objects and clears the particle list, so ReduceWeather has nothing
    /// to act on under this preset.
    /// </summary>
    public void setCleared()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(false);
        _Snow.SetActive(false);
        _Fog.SetActive(false);
        
        if (_night)
        {
            RenderSettings.fogColor = _ClearedNightFogColor;
            RenderSettings.fogDensity = _ClearedNightFogValue;
            RenderSettings.fogEndDistance = _ClearedNightFogValue;
            RenderSettings.skybox = _ClearedNightSkybox;
        }
        else
        {
            // Range with integer arguments returns 0 to 99. With _SunsetProbability at 30, rolls 0
            // to 29 pick sunset, a 30 percent chance. Night never rolls for sunset.
            int random = UnityEngine.Random.Range(0, 100);
			
            if (random >= _SunsetProbability)
            {
                RenderSettings.fogColor = _ClearedFogColor;
                RenderSettings.fogDensity = _ClearedFogValue;
                RenderSettings.fogEndDistance = _ClearedFogValue;
                RenderSettings.skybox = _ClearedSkybox;
            }
            else {
                RenderSettings.fogColor = _SunsetFogColor;
                RenderSettings.fogDensity = _SunsetFogValue;
                RenderSettings.fogEndDistance = _SunsetFogValue;
                RenderSettings.skybox = _SunsetSkybox;
            }
        }
        RenderSettings.fogMode = _ClearedFogMode;
        RenderSettings.fogStartDistance = 20;
        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = null;

        CameraWeatherFX cam = FindObjectOfType<CameraWeatherFX>();
        if (cam != null)
        {
            cam.SetWeather(false, false, false);
        }
    }

    /// <summary>
    /// Activates only the thunderstorm object. It is the only preset that passes true for all three
    /// camera flags.
    /// </summary>
    public void setStorm()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(true);
        _Snow.SetActive(false);
        _Fog.SetActive(false);
        if (_night)
        {
            RenderSettings.fogColor = _TStormNightFog;
            RenderSettings.fogDensity = _TStormNightFogValue;
            RenderSettings.fogEndDistance = _TStormNightFogValue;
            RenderSettings.skybox = _TStormNightSkybox;
        }
        else
        {
            RenderSettings.fogColor = _TStormFog;
            RenderSettings.fogDensity = _TStormFogValue;
            RenderSettings.fogEndDistance = _TStormFogValue;
            RenderSettings.skybox = _TStormSkybox;
        }
        
        RenderSettings.fogMode = _TStormFogMode;
        RenderSettings.fogStartDistance = 20;
        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = _Tstorm.GetComponentsInChildren<ParticleSystem>();

        CameraWeatherFX cam = FindObjectOfType<CameraWeatherFX>();
        if (cam != null)
        {
            cam.SetWeather(true, true, true);
        }
    }

    /// <summary>
    /// Activates only the fog object and restores the normal textures. Unlike the other presets it
    /// does not set fogStartDistance, so linear fog keeps whatever start value the previous preset
    /// or the scene left.
    /// </summary>
    public void setFog()
    {
        _Rain.SetActive(false);
        _Tstorm.SetActive(false);
        _Snow.SetActive(false);
        _Fog.SetActive(true);

        if (_night)
        {
            RenderSettings.fogColor = _FogNightFog;
            RenderSettings.fogDensity = _FogNightFogValue;
            RenderSettings.fogEndDistance = _FogNightFogValue;
            RenderSettings.skybox = _FogNightSkybox;
        }
        else
        {
            RenderSettings.fogColor = _FogFog;
            RenderSettings.fogDensity = _FogFogValue;
            RenderSettings.fogEndDistance = _FogFogValue;
            RenderSettings.skybox = _FogSkybox;
        }

        RenderSettings.fogMode = _FogFogMode;
        _Transparencies.mainTexture = _TrsNormal;
        _Woods.mainTexture = _WoodsNormal;
        _City.mainTexture = _CityNormal;
        _Road.mainTexture = _RoadNormal;
        _RoadUrban.mainTexture = _RoadUrbanNormal;

        particleS = _Fog.GetComponentsInChildren<ParticleSystem>();

        CameraWeatherFX cam = FindObjectOfType<CameraWeatherFX>();
        if (cam != null)
        {
            cam.SetWeather(false, false, true);
        }

    }

    /// <summary>
    /// Puts the global render settings and the shared material textures back to the cleared preset,
    /// because both outlive this object. The daytime sunset roll happens again here.
    /// </summary>
    void OnDestroy()
    {
        setCleared();
    }

    public eWeather GetWeather()
    {
        return _weather;
    }

    public bool GetNight()
    {
        return _night;
    }
}
