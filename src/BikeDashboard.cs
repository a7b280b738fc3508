/*
 * Drives the bike's dashboard gauges from the CarController on the same object. Start caches the
 * speedometer and top speed, and Update refreshes each gauge whose flag is set: the analog speed
 * and RPM needles, the digital speed text, a radial tachometer fill and a scrolling GPS map
 * texture. The digital speed and the GPS map share the smoothed speed _lastVelocity, which is
 * updated once per frame. The GPS material is fetched 0.1 s after Start, and the map stays still
 * until it is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeDashboard : MonoBehaviour {

    /// <summary>
    /// Fill amount reached at OriginalMaxRPM; with 0.45, 5000 of 10000 RPM fills 0.225 of the
    /// image.
    /// </summary>
    [SerializeField] float _fillFactor = .45f;

    [SerializeField] bool _analogKPH=false;

    [SerializeField] GameObject _arrow;

    [SerializeField] Vector3 _rotMin;
    [SerializeField] Vector3 _rotMax;

    //RPM
    [SerializeField] bool _analogRPM = false;
    [SerializeField] GameObject _arrowRPM;
    [SerializeField] Vector3 _rpmRotMin;
    [SerializeField] Vector3 _rpmRotMax;

    [SerializeField] bool _digitalKPH=false;
    [SerializeField] TextMesh _digitalVelocityMesh;

    [SerializeField] bool _digitalRPM = false;
    [SerializeField] Image _tacometro;
    float _lastFill;

    [SerializeField] bool _GpsMap = false;
    Vector2 _GpsOffset = Vector2.zero;
    [SerializeField] GameObject GPS;
    Material _gpsMapMaterial;

    float _maxVel;
    Speedometer _speedometer;
    CarController _carcontroller;
    float _lastVelocity;

    // Use this for initialization
    void Start () {
        _carcontroller = GetComponent<CarController>();
        _speedometer = _carcontroller.Speedometer;

        _maxVel = _carcontroller.Engine.GetMaxKPH();

        if (_digitalKPH == true)
        {
            _digitalVelocityMesh.font.material.renderQueue = 5000;
        }

        // Invoke finds the method by its name string, so renaming SetGPSMaterial would stop this
        // call.
        if (_GpsMap == true) Invoke("SetGPSMaterial", 0.1f);
    }

    void SetGPSMaterial()
    {
        _gpsMapMaterial = GPS.GetComponent<MeshRenderer>().material;
        Debug.Log("GPS Material name: " + _gpsMapMaterial.name);
        if (_gpsMapMaterial != null)
        {
            // Scrolling continues from the material's existing offset instead of restarting at
            // zero.
            _GpsOffset = _gpsMapMaterial.mainTextureOffset;
        }
    }

    // Update is called once per frame
    void Update () {
        if (_analogKPH == true)
        {
            // Vector3.Lerp clamps t to 0..1, so speeds above _maxVel pin the needle at _rotMax; 60
            // of 120 km/h puts it halfway.
            _arrow.transform.localEulerAngles = Vector3.Lerp(_rotMin, _rotMax, _speedometer.KPH / _maxVel);
         }

        if (_analogRPM == true)
        {
            // RPM at or below 2500 leaves the needle at _rpmRotMin, and OriginalMaxRPM takes it to
            // _rpmRotMax. With OriginalMaxRPM 10000, 6250 RPM gives t = 0.5.
            _arrowRPM.transform.localEulerAngles = Vector3.Lerp(_rpmRotMin, _rpmRotMax, (_carcontroller.Engine.RPM - 2500f) / (_carcontroller.Engine.OriginalMaxRPM - 2500f));
        }

        if (_digitalKPH == true)
        {
            // Using deltaTime as t closes a small share of the gap each frame, about 1.7% at 60
            // fps, so the shown number eases toward the real speed.
            _lastVelocity = Mathf.Lerp(_lastVelocity, _speedometer.KPH, Time.deltaTime);
            _digitalVelocityMesh.text = _lastVelocity.ToString("n0");
        }

        if (_digitalRPM == true)
        {
            float l = _carcontroller.Engine.RPM / _carcontroller.Engine.OriginalMaxRPM * _fillFactor;
            // The fill changes only when the new value differs by more than 0.005, which keeps it
            // from flickering on small RPM changes.
            if (Mathf.Abs(l - _lastFill) > .005f)
            {
                _lastFill = l;
            }
            _tacometro.fillAmount = _lastFill;
         }

        if (_GpsMap == true && _gpsMapMaterial != null)
        {
            // When the digital readout is on it has already smoothed the speed this frame, so it
            // is not smoothed twice.
            if (_digitalKPH != true)
            {
                _lastVelocity = Mathf.Lerp(_lastVelocity, _speedometer.KPH, Time.deltaTime);
            }
            // The offset grows by 0.00001 per smoothed km/h each frame; at 100 km/h that is 0.001
            // per frame.
            _GpsOffset.y += 0.00001f * _lastVelocity;
            if (_GpsOffset.y > 1f) _GpsOffset.y -= 1f;
            _gpsMapMaterial.SetTextureOffset("_MainTex", _GpsOffset);
        }
    }
}
