/*
 * Drives a car back and forth along the x axis across the road, turning it round past x -40 and x
 * 60. Each frame, a ray along its heading looks for AI cars or the bike; while one is found, the
 * car is pushed backwards. Its first collision with the bike or an AI car sets choco. That stops
 * the patrol, and the car gets a Rigidbody so physics takes over.
 */
using UnityEngine;

public class IACarTransversal : MonoBehaviour
{
	private bool _colision;
	private bool _blinkTurnLigths;
	private float _hornTimer;
	private float _ligthsTimer;
	/// <summary>
	/// Set once by the first qualifying collision and never cleared; the backing-off in Update
	/// still runs afterwards.
	/// </summary>
	private bool choco = false;
	/// <summary>
	/// True after turning at the west end, so the ray is cast toward +x; false casts it toward -x.
	/// </summary>
	private bool _forward;

	// Use this for initialization
	void Start ()
	{
		_forward = false; 
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(detectForwardCars ()) // choco con algo delante
			transform.Translate(Vector3.back * 10f  * Time.deltaTime);

		if(!choco)
		{
			if(transform.position.x < -40)
			{
				_forward = true; 
				transform.Rotate(0f , 180f, 0f);
				transform.localPosition -= new Vector3 (- 5f, 0, +4.5f);
			}

			if(transform.position.x > 60)
			{
				_forward = false; 
				transform.Rotate(0f , 180f, 0f);
				transform.localPosition += new Vector3 (- 5f, 0, 4.5f);
			}
			else transform.Translate(Vector3.forward * 15f  * Time.deltaTime);
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(!choco)
		{
			if (col.gameObject.tag == "MotoCollider")
			{
				choco=true;
				if (!gameObject.GetComponent<Rigidbody>())
				{
					gameObject.AddComponent<Rigidbody> ();
					gameObject.GetComponent<Rigidbody>().mass = 50.0f;
				}

				// Launches the car up and forward at twice the bike's z speed. For example, a bike
				// at 20 gives (0, 40, 40). This reads the bike's Rigidbody.
				gameObject.GetComponent<Rigidbody>().velocity = (Vector3.up + Vector3.forward) * col.gameObject.GetComponent<Rigidbody>().velocity.z * 2;
			}
			else if (col.gameObject.tag == "IACarCollider")
			{
				choco=true;
				if (!gameObject.GetComponent<Rigidbody>())
				{
					gameObject.AddComponent<Rigidbody> ();
					gameObject.GetComponent<Rigidbody>().mass = 50.0f;
				}
			}
		}
	}

	bool detectForwardCars()
	{
		BoxCollider collider = gameObject.GetComponent<Collider>() as BoxCollider;
		Vector3 direction;
		Vector3 origen=gameObject.transform.position;
		bool enc = false;
		float distance;
		if(_forward)
		{
			direction = Vector3.right;
			distance=18f;
		}
		else
		{
			direction = Vector3.left;
			distance=18f;
		}
		origen.y=0.5f;
		// The ray starts at height 0.5 and spans the collider's z size plus 18; hits on the car's
		// own object are ignored.
		RaycastHit[] Hits = Physics.RaycastAll(origen, direction, collider.size.z + distance);
		foreach (RaycastHit hit in Hits)
		{	if (hit.collider.gameObject != gameObject)
			{
				if (hit.collider.gameObject.tag == "IACarCollider")
				{
					enc = true;
				}
				if (hit.collider.gameObject.tag == "MotoCollider")
				{
					enc = true;
				}
			}
		}
		return enc;
	}
}
