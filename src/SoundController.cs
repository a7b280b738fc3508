/*
 * Builds and drives the player's audio. init, run from Awake, creates child AudioSources for the
 * countdown and the ambient loop and applies the music and sound settings. It also starts a
 * coroutine that waits for the player bike controller, then creates the engine, nitro,
 * transmission, brake, crash and wind sources from the bike's ConfigCar. Update caches the engine
 * and its max RPM, and FixedUpdate then maps RPM to the throttle loop's pitch. One-shot effects
 * play through an AudioSource on this object itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class SoundController : MonoBehaviour
{
	//CAR
	public float engineThrottleVolume = 1.0f;
	
	[SerializeField]
	private float engineThrottlePitchFactor = 1.0f;
	
	
	public float engineNoThrottleVolume = 1.0f;
	public float engineNoThrottlePitchFactor = 1.0f;
	public float startEngineVolume = 1.0f;
	public float startEnginePitch = 1.0f;
	
	public float transmissionVolume = 0.5f;
	public float transmissionVolumeReverse = 0.5f;
	public float transmissionSourcePitch = 1.0f;
	
	public float brakeNoiseVolume = 0.2f;
	
	public float skidVolume = 1.0f;
	public float skidPitchFactor = 1.0f;
	
	public float crashHighVolume = 0.75f;
	public float crashLowVolume = 0.7f;
	public float scrapeNoiseVolume = 1.0f;
	
	public float shiftTriggerVolume = 1.0f;
	public float windVolume = 1.0f;
	
	[SerializeField]
	private float _ambientVolumne = 0.5f;
	
	/// <summary>
	/// Records whether stopAllSound or playAllSound was called last; isPlaySound returns it.
	/// </summary>
	private bool isSoundPlay = true;
	
	private AudioClip engineThrottle;

	private AudioClip engineNoThrottle;

	public AudioClip startEngine;
	
	public GameObject enginePosition;

	public AudioClip transmission;
	public AudioClip brakeNoise;
	public AudioClip skid;
	public AudioClip crashHiSpeed;
	public AudioClip crashLowSpeed;
	public AudioClip scrapeNoise;
	
	public AudioClip shiftTrigger;
	public AudioClip wind;

	private AudioSource engineThrottleSource;
	
	private AudioSource engineNoThrottleSource;
	
	private AudioSource startEngineSource;

	private AudioSource transmissionSource;
	private AudioSource brakeNoiseSource;
	private AudioSource[] skidSource;
	private AudioSource crashHiSpeedSource;
	private AudioSource crashLowSpeedSource;
	private AudioSource scrapeNoiseSource;
	private AudioSource ABSTriggerSource;

	private AudioSource shiftTriggerSource;
	private AudioSource windSource;

	private AudioSource[] rollingNoiseSource;

	private float volumeFactor;
	
	private int i;
	private int k;
	private CarController _car;
	private Engine _engine;
	
	[SerializeField]
	[Header("CountDown")]
	private AudioClip count_1Sound;
	[SerializeField]
	private AudioClip count_2Sound;
	[SerializeField]
	private AudioClip count_3Sound;
	[SerializeField]
	private AudioClip count_goSound;
	
	private AudioSource count_1SoundSource;
	private AudioSource count_2SoundSource;
	private AudioSource count_3SoundSource;
	private AudioSource count_goSoundSource;
	
	[SerializeField]
	[Header("Ambient")]
	private AudioClip CitySound;
	[SerializeField]
	private AudioClip FieldSound;
	[SerializeField]
	private AudioClip TunnelSound;
	[SerializeField]
	private AudioClip MountainSound;
	[SerializeField]
	private AudioClip DesertSound;
	
	private AudioSource ambientSoundSource;
	
	private GameObject camera;
	
	[SerializeField]
	public AudioClip _hornSound;
	[SerializeField]
	public AudioClip[] _crashSounds;
	[SerializeField]
	public AudioClip _skidSound;
	[SerializeField]
	public AudioClip _backfireSound;
	private AudioSource AudioSourceNitro;
	[SerializeField]
	private AudioClip nitroSound;
	[SerializeField]
	public AudioClip IACarHornSound;
	[SerializeField]
	public AudioClip checkpointSound;
	
	/// <summary>
	/// FixedUpdate divides the engine's RPM by this value, which is captured when the engine is
	/// first found.
	/// </summary>
	private float _originalMaxRpm;
	
	/// <summary>
	/// The last countdown step played. It starts at 0.
	/// </summary>
	private int contCount;
	
	void Awake ()
	{
		init();
	}
	
	public void init ()
	{
		// A GameObject named Main Camera must exist when init runs, because its position is read
		// below.
		camera = GameObject.Find("Main Camera");
		StartCoroutine(InitializeCarPropertiesAsync());

		count_1SoundSource = CreateAudioSource(count_1Sound, false, false, camera.transform.position);
		// These sources lose the "audio" tag so that stopAllSound and playAllSound skip them.
		count_1SoundSource.transform.gameObject.tag = "Untagged";
		count_2SoundSource = CreateAudioSource(count_2Sound, false, false, camera.transform.position);
		count_2SoundSource.transform.gameObject.tag = "Untagged";
		count_3SoundSource = CreateAudioSource(count_3Sound, false, false, camera.transform.position);
		count_3SoundSource.transform.gameObject.tag = "Untagged";
		count_goSoundSource = CreateAudioSource(count_goSound, false, false, camera.transform.position);
		count_goSoundSource.transform.gameObject.tag = "Untagged";
		
		ambientSoundSource = CreateAudioSource(FieldSound, true, true, camera.transform.position);
		ambientSoundSource.transform.gameObject.tag = "Untagged";
		playAmbientSound(eRoadType.campo);

		// A GameObject named MusicSource with an AudioSource must exist. Music and the global
		// listener volume are set to 1 or 0 from the configuration.
		if (Configuration.Instance.getMusic())
		{
			GameObject.Find("MusicSource").GetComponent<AudioSource>().volume = 1.0f;
		}
		else
		{
			GameObject.Find("MusicSource").GetComponent<AudioSource>().volume = 0.0f;
		}
		
		if (Configuration.Instance.getSound())
		{
			AudioListener.volume = 1.0f;
		}
		else
		{
			AudioListener.volume = 0.0f;
		}

	}

	// Use this for initialization
	void Start ()
	{
	}

	IEnumerator InitializeCarPropertiesAsync ()
	{

	
		// Polls once per frame until the game provides the player bike controller. Nothing below
		// runs before then.
		while (_car == null)
		{
			_car = Game.Instance.getPlayerBikeController();
			yield return null;
		}
		
		
		Vector3		enginePositionV = Vector3.zero;
		if (enginePosition != null)
		{
			enginePositionV = enginePosition.transform.position;
		}
		
		
		// The engine clips and pitch factor come from the bike's ConfigCar and replace the
		// serialized engineThrottlePitchFactor.
		ConfigCar configCar = _car.gameObject.GetComponent<ConfigCar>();
		
		engineThrottle = configCar.EngineThrottle;
		engineNoThrottle = configCar.EngineNoThrottle;
		engineThrottlePitchFactor = configCar.EngineThrottlePitchFactor;
		
		// Looping sources start at volume 0, so this one plays silently until FixedUpdate assigns
		// its volume.
		engineThrottleSource = CreateAudioSource (engineThrottle, true, true, enginePositionV);

		engineNoThrottleSource = CreateAudioSource (engineNoThrottle, true, true, enginePositionV);

		AudioSourceNitro = CreateAudioSource(nitroSound, true, true, enginePositionV);
		
		transmissionSource = CreateAudioSource (transmission, true, true, Vector3.zero);
		brakeNoiseSource = CreateAudioSource (brakeNoise, true, true, Vector3.zero);
		startEngineSource = CreateAudioSource (startEngine, true, false, enginePositionV);
		startEngineSource.volume = startEngineVolume;
		startEngineSource.pitch = startEnginePitch;

		crashHiSpeedSource = CreateAudioSource (crashHiSpeed, false, false, Vector3.zero);
		crashLowSpeedSource = CreateAudioSource (crashLowSpeed, false, false, Vector3.zero);
		scrapeNoiseSource = CreateAudioSource (scrapeNoise, false, false, Vector3.zero);
		
		shiftTriggerSource = CreateAudioSource (shiftTrigger, false, false, Vector3.zero);
		shiftTriggerSource.volume = shiftTriggerVolume;
		windSource = CreateAudioSource (wind, true, true, Vector3.zero);
	}
	

	
	
	// Update is called once per frame
	void Update () {
	
		// While no bike controller exists, every tagged source is stopped each frame. Once the
		// controller is found, the engine and its max RPM are cached for FixedUpdate.
		if (_car == null)
		{
			_car = Game.Instance.getPlayerBikeController();

			if (_car == null)
			{
				stopAllSound();
			}
			else
			{
				_engine = _car.Engine;

				_originalMaxRpm = _engine.maxRPM;
			}
		}
		

	}
	
	
	void FixedUpdate ()
	{
		if (_engine != null)
		{
			// Example: at 3000 RPM with an original max of 6000, rpm is 0.5, and the pitch becomes
			// 0.5 times engineThrottlePitchFactor.
			float rpm = _engine.RPM/_originalMaxRpm;
			
			
			if (engineThrottleSource != null)
			{
				engineThrottleSource.volume = engineThrottleVolume;
				
				engineThrottleSource.pitch = rpm * engineThrottlePitchFactor;
			}
		}
		

	}



	public void stopAllSound()
	{
		isSoundPlay = false;
		
		// Finds sources by the "audio" tag, so it reaches the ones made by CreateAudioSource
		// except those whose tag init reset.
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("audio"))
		{
			go.GetComponent<AudioSource>().Stop();
		}
	}
	
	public void playAllSound ()
	{
		isSoundPlay = true;

		foreach (GameObject go in GameObject.FindGameObjectsWithTag("audio"))
		{
			go.GetComponent<AudioSource>().Play();
		}
	}

	public bool isPlaySound()
	{
		return isSoundPlay;
	}
	
	/// <summary>
	/// Creates a child object named and tagged "audio" under this transform and uses position as
	/// its local offset. Looping sources start at volume 0, so callers must raise the volume to
	/// hear them. Non-looping ones keep the default volume.
	/// </summary>
	private AudioSource CreateAudioSource (AudioClip clip, bool loop, bool playImmediately, Vector3 position)
	{
		// Create new child object with audiosource
		GameObject audioObject = new GameObject ("audio");
		audioObject.transform.tag = "audio";
		audioObject.transform.parent = this.transform;

		audioObject.transform.localPosition = position;
		audioObject.transform.localRotation = Quaternion.identity;
		audioObject.AddComponent (typeof(AudioSource));
		audioObject.GetComponent<AudioSource> ().clip = clip;
		audioObject.GetComponent<AudioSource> ().playOnAwake = false;

		if (loop) {
			audioObject.GetComponent<AudioSource> ().volume = 0;
			audioObject.GetComponent<AudioSource> ().loop = true;
		} else {
			audioObject.GetComponent<AudioSource>().loop = false;
		}

		if (playImmediately) {
			audioObject.GetComponent<AudioSource>().Play();
		}

		return audioObject.GetComponent<AudioSource> ();
	}
	
	public void playContDown(int countVal)
	{
		// A step plays only if it is higher than the last one, so repeated calls with the same
		// value play once. The exception lets step 1 play again after GO (4). Example: calls
		// 1,1,2,3,4,1 play 1,2,3,4,1. A value above 4 is stored without playing anything.
		if(contCount < countVal || ((contCount == 4)&&(countVal == 1)))
		{
			contCount = countVal;
			switch(countVal)
			{
				case 1:
					count_1SoundSource.Play();
					break;
				case 2:
					count_2SoundSource.Play();
					break;
				case 3:
					count_3SoundSource.Play();
					break;
				case 4:
					count_goSoundSource.Play();
					break;
				default:
					break;
			}
		}
	}
	
	public void playAmbientSound(eRoadType val)
	{
		// The volume is set again on every call so it follows the current sound setting.
		if (Configuration.Instance.getSound())
		{
			ambientSoundSource.volume = _ambientVolumne;
		}
		else
		{
			ambientSoundSource.volume = 0.0f;
		}
		
		
		// Only campo, bosque and ciudad change and restart the clip; other road types update only
		// the volume.
		switch(val)
		{
			case eRoadType.campo:
			
				ambientSoundSource.clip = FieldSound;
				ambientSoundSource.Play();
				
				break;
			case eRoadType.bosque:
				
				ambientSoundSource.clip = MountainSound;
				ambientSoundSource.Play();
				
				break;
			case eRoadType.ciudad:

				ambientSoundSource.clip = CitySound;
				ambientSoundSource.Play();
				
				break;
		}
	}
	
	public void playHornSound()
	{
		// An AudioSource on this object is required. PlayOneShot mixes overlapping calls instead
		// of cutting off the previous sound.
		GetComponent<AudioSource>().PlayOneShot(_hornSound);
	}
	
	public void playCrashSound()
	{
		// Random.Range with int arguments excludes the upper bound, so any clip can be picked. The
		// array needs at least one clip.
		int index = Random.Range(0, _crashSounds.Length);

		GetComponent<AudioSource>().PlayOneShot(_crashSounds[index]);
	}
	
	public void playSkidSound()
	{
		GetComponent<AudioSource>().PlayOneShot(_skidSound);
	}
	
	public void playBackfireSound()
	{
		GetComponent<AudioSource>().PlayOneShot(_backfireSound);
	}
	
	public void playCheckpointSound()
	{
		GetComponent<AudioSource>().PlayOneShot(checkpointSound);
	}
	
	public void playBackNitroSound()
	{
		// This stays false until the coroutine creates the source, so calls made before the bike
		// loads do nothing.
		if (AudioSourceNitro)
		{
			// The looping source was created silent, so its volume is raised here. Play is skipped
			// while the sound is already playing, which keeps repeated calls from restarting the
			// loop.
			AudioSourceNitro.volume = 1.0f;
			
			if (!AudioSourceNitro.isPlaying)
			{
				AudioSourceNitro.Play();
			}
		}
	}
	
	public void StopBackNitroSound()
	{
		if (AudioSourceNitro)
		{
			AudioSourceNitro.Stop();
		}
	}

	public void setInGameMusic(bool pInGame)
	{
		if (pInGame)
		{
			// Switches between in-game and menu music through the MusicController on the
			// MusicSource object.
			GameObject.Find("MusicSource").GetComponent<MusicController>().setInGameMusic();
		}
		else
		{
			GameObject.Find("MusicSource").GetComponent<MusicController>().setMenuMusic();
		}
	}

}
