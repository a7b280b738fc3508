/*
 * While Rotate(true) is set, orbits this object around its parent's position about the z axis at
 * _rotationSpeed degrees per unscaled second; the default of 30 makes one orbit in 12 seconds.
 */
using UnityEngine;
using AlbeTix.IxviRo.CrossPromotion;

public class BubbleChildController : MonoBehaviour {

	bool _rotate ;
	[SerializeField]
	private float _rotationSpeed = 30.0f;


	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (_rotate)	
			transform.RotateAround(transform.parent.position, Vector3.forward, _rotationSpeed * Time.unscaledDeltaTime);
	}

	public void Rotate(bool value){
		_rotate = value;
	}

	void OnDrawGizmos() {
		Gizmos.DrawWireCube(GetComponent<Collider>().bounds.center, GetComponent<Collider>().bounds.size);
	}



}
