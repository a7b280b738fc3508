/*
 * Reports the player's overtakes. When an AI car's collider leaves this trigger, an overtake
 * message is broadcast if the player is above 100 KPH. In TwoWay mode, a wrong-side message is
 * also broadcast when the player's x is below zero.
 */
using UnityEngine;

public class OvertakeCollider : MonoBehaviour {

	private CarController _carcontroller;
	public bool IsIA{ get;set;}
	private eGameMode _gamemode;
    private GameObject _lastCar;

	// Use this for initialization
	void Start () {
		Game gamescript = Game.Instance;
		if (gamescript != null) {
			_gamemode = gamescript.getGameMode ();
			// Without a Game instance, these fields keep their defaults.
			_carcontroller = gamescript.getPlayerBikeController ();	
		}
	}
	
	void OnTriggerExit(Collider other) {    // si sale
		if (!IsIA && other.gameObject.tag == "IACarCollider" && _lastCar != other.gameObject && !other.gameObject.GetComponentInParent<IACarController>().getCollision()) {
            // The last counted car is remembered, so the same car leaving again right after counts
            // no second time.
            _lastCar = other.gameObject;
            if (_carcontroller.Speedometer.KPH > 100f)
            {
                GameMessenger.Broadcast(GameMessageType.overtake, 1);
            }

			if( _carcontroller.transform.position.x < 0 && _gamemode == eGameMode.TwoWay){
				GameMessenger.Broadcast(GameMessageType.baddirectionovertake,1);
			}
		}
	}
}
