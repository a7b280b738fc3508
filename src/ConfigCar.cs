/*
 * Holds one car's engine audio settings set in the Inspector: the clips for throttle and no
 * throttle, plus a pitch factor that defaults to 1.
 */
using UnityEngine;

[System.Serializable]
public class ConfigCar : MonoBehaviour {


    [SerializeField]
    private AudioClip _engineThrottle;
    public AudioClip EngineThrottle
    {
        get { return _engineThrottle; }
        set { _engineThrottle = value; }
    }

    [SerializeField]
    private AudioClip _engineNoThrottle;
    public AudioClip EngineNoThrottle
    {
        get { return _engineNoThrottle; }
        set { _engineNoThrottle = value; }
    }

    [SerializeField]
    private float _engineThrottlePitchFactor = 1.0f;
    public float EngineThrottlePitchFactor
    {
        get { return _engineThrottlePitchFactor; }
        set { _engineThrottlePitchFactor = value; }
    }

 
}
