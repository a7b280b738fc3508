using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Countdown lights for the race start; setCount is driven from outside with 3, 2, 1 and 0, and any
/// other value does nothing.
/// </summary>
public class UiCountDown : MonoBehaviour {
	[SerializeField]
	private GameObject _red;
	[SerializeField]
	private GameObject _green;
	[SerializeField]
	private GameObject _yellow;
	[SerializeField]
	private GameObject _bg;
	private SoundController soundController;
	// Use this for initialization
	void Start () {
		init();
	}
	
	/**
	Metodo para inicializar
	*/
	private void init() {
		_red.SetActive(false);
		_green.SetActive(false);
		_yellow.SetActive(false);
		soundController = Game.Instance.SoundController;
	}
	
	// Update is called once per frame
	void Update () {
	}	 
	
	/**
	Metodo para mostrar un numero
	*/
	public void setCount(int pCount){		
		// The lights build up: red at 3, red and yellow at 2, then both off and only green at 1,
		// so each case assumes the one before it ran.
		switch(pCount) {
			case 3:
				_red.SetActive(true);
				soundController.playContDown(1);
			break;
			case 2:
				_yellow.SetActive(true);
				soundController.playContDown(2);
			break;
			case 1:
				_red.SetActive(false);
				_yellow.SetActive(false);
				_green.SetActive(true);
				soundController.playContDown(3);
			break;
			// Quitamos el verde y el background al terminar la cuenta
			case 0:
				_green.SetActive(false);
				_bg.SetActive(false);
				soundController.playContDown(4);
			break;
		}
	}
	
}
