/*
 * Applies a fixed day or night look once per scene, using inspector values chosen by
 * WeatherController's night flag. It sets sun intensity, ambient light, fog color and the skybox.
 * Nothing changes afterwards, because Update is empty.
 */
using UnityEngine;
using System.Collections;

public class DayNight : MonoBehaviour
{
    [SerializeField]
    Light _sun;
    [SerializeField]
    float _sunIntensityDay;
    [SerializeField]
    float _sunIntensityNight;
    [SerializeField]
    Color _dayAmbientLight;
    [SerializeField]
    Color _nightAmbientLight;
    [SerializeField]
    Color _dayFog;
    [SerializeField]
    Color _nightFog;
    [SerializeField]
    Material _daySkybox;
    [SerializeField]
    Material _nightSkybox;
    [SerializeField]
    Camera _camera;

    void Start()
    {
        StartCoroutine(iStart());
    }

    IEnumerator iStart()
    {
        // Waiting one frame lets other objects' Start run first, so WeatherController.Instance can
        // be in place before it is read.
        yield return null;

        if (WeatherController.Instance.GetNight())
        {
            _sun.intensity = _sunIntensityNight;
            RenderSettings.ambientLight = _nightAmbientLight;
            RenderSettings.fogColor = _nightFog;
            RenderSettings.skybox = _nightSkybox;
            // The camera must have a Skybox component; its material overrides
            // RenderSettings.skybox for that camera, so both are set.
            _camera.GetComponent<Skybox>().material = _nightSkybox;
        }
        else
        {
            _sun.intensity = _sunIntensityDay;
            RenderSettings.ambientLight = _dayAmbientLight;
            RenderSettings.fogColor = _dayFog;
            RenderSettings.skybox = _daySkybox;
            _camera.GetComponent<Skybox>().material = _daySkybox;
        }
    }

    void Update()
    {
    }
}
