/*
 * Sets up a car's lights and flares. The setup is deferred one frame through a coroutine before
 * reading the CarController and its Inputer. In a race, flares are hidden and front lights follow
 * WeatherController's night state; outside a race, flares show and front lights stay off.
 */
using UnityEngine;
using System.Collections;

public class CarLights : MonoBehaviour {

	public Light[] rearLights;
	public Light[] frontLights;

	public GameObject[] _flares;



	private CarController _carController;

	private Inputer inputer;


	// Use this for initialization
	void Start () {
        StartCoroutine(iStart());
        
	}

    private IEnumerator iStart() {
        yield return null;


        _carController = GetComponent<CarController>();
        inputer = _carController.getInputer();

        if (_carController.InGame){
            for (int i = 0; i < _flares.Length; i++)
            {
                _flares[i].SetActive(false);
            }
            for (int i = 0; i < frontLights.Length; ++i)
            {
                // Every front light takes the same on or off state from the weather's night flag.
                frontLights[i].enabled = WeatherController.Instance.GetNight();
            }
        }else{
            for (int i = 0; i < _flares.Length; i++)
            {
                _flares[i].SetActive(true);
            }
            for (int i = 0; i < frontLights.Length; ++i)
            {
                frontLights[i].enabled = false;
            }
        }
    }

    // Update is called once per frame
    void Update () {

        
    }

	private void ColorRearLights(Color color, bool pEnabled){
	}



}
