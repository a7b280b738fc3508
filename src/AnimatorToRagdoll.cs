using UnityEngine;

/// <summary>
/// Switches the rider between the animated pose and a ragdoll, over the Rigidbodies and
/// Colliders of the bones below this object. While riding the bones are kinematic and their
/// colliders off.
/// </summary>
public class AnimatorToRagdoll : MonoBehaviour
{
	[SerializeField]
	private Rigidbody _espina;

	void Awake()
	{
		SetChildRigidBodiesKinimatic(true);
		SetChildCollider(false);
	}

	/// <summary> False lets the bones move by their own velocity.</summary>
	public void SetChildRigidBodiesKinimatic(bool kinematic)
	{
		foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>(true))
		{
			if (body.gameObject != gameObject)
				body.isKinematic = kinematic;
		}
	}

	/// <summary>
	/// An impulse on the spine bone (the first bone body when none is set): its velocity changes
	/// by fuerza / mass.
	/// </summary>
	public void FuerzaALaEspina(Vector3 fuerza)
	{
		Rigidbody espina = _espina;
		if (espina == null)
		{
			foreach (Rigidbody body in GetComponentsInChildren<Rigidbody>(true))
			{
				if (body.gameObject != gameObject)
				{
					espina = body;
					break;
				}
			}
		}

		if (espina != null && espina.mass > 0.0f)
			espina.velocity += fuerza / espina.mass;
	}

	public void SetChildCollider(bool enabled)
	{
		foreach (Collider collider in GetComponentsInChildren<Collider>(true))
		{
			if (collider.gameObject != gameObject)
				collider.enabled = enabled;
		}
	}
}
