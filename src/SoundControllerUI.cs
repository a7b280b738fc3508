/*
 * Plays short UI sound effects and applies the global sound setting. Instance finds the
 * SoundControllerUI in the scene on first use and caches it. Awake copies the Configuration sound
 * option into AudioListener.volume. Each play method fires its clip once on the AudioSource
 * attached to the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundControllerUI : MonoBehaviour
{
    private static SoundControllerUI _instance;

    //Sound Fx
    [Header("Sound Fx")]
    [SerializeField]
    public AudioClip _buttonSound;
    [SerializeField]
    public AudioClip _buySound;
    [SerializeField]
    public AudioClip _scrollSound;
    [SerializeField]
    public AudioClip _upgradeSound;

    public static SoundControllerUI Instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType returns null when no active instance exists, so Instance stays
                // null until one is in the scene.
                _instance = FindObjectOfType<SoundControllerUI>();

            }
            return _instance;
        }
    }

    private void Awake()
    {
        init();
    }

    public void init()
    {
        // AudioListener.volume is global, so this mutes or restores all audio, not only UI clips.
        // Being public, init can be called again after the option changes.
        if (Configuration.Instance.getSound()) AudioListener.volume = 1;
        else AudioListener.volume = 0;
    }


    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void playButtonSound()
    {
        GetComponent<AudioSource>().PlayOneShot(_buttonSound);
    }

    public void playBuySound()
    {
        GetComponent<AudioSource>().PlayOneShot(_buySound);
    }

    public void playScrollSound()
    {
        GetComponent<AudioSource>().PlayOneShot(_scrollSound);
    }

    public void playUpgradeSound()
    {
        GetComponent<AudioSource>().PlayOneShot(_upgradeSound);
    }
}
