using UnityEngine;

public class GooglePlusButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnDestroy(){
	}

}
