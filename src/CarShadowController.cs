/*
 * Keeps a flat shadow under its parent car. Each frame it follows the parent's x and z at a fixed
 * low height and copies only the yaw. It hides the mesh while the parent is at or above y 0.5.
 */
using UnityEngine;

public class CarShadowController : MonoBehaviour {

	[SerializeField]
	private MeshRenderer _mesh;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// The height of 0.01 keeps the shadow just above a ground plane at zero.
		transform.position = new Vector3 (transform.parent.position.x, 0.01f , transform.parent.position.z);
		transform.rotation = Quaternion.Euler (0f, transform.parent.rotation.eulerAngles.y, 0f);

		float factor=1f;

		if( transform.parent.transform.position.y < 0.5f) {
			factor = 1;
		} else{
			factor = 0;
		}

		// The mesh's active state is changed only when it differs from what the height calls for.
		if (_mesh.gameObject.activeSelf && factor == 0) {
			_mesh.gameObject.SetActive (false);
		} else if (!_mesh.gameObject.activeSelf && factor == 1) {
			_mesh.gameObject.SetActive (true);
		}


	}

	public void SetActive(bool active){
		// The next Update applies the height rule again and can override this.
		_mesh.gameObject.SetActive (active);
	}
}
