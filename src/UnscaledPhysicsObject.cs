/*
 * Moves its object with its own velocity, acceleration and drag, integrated on unscaled time so it
 * keeps moving when the time scale is zero. It registers itself with UnscaledPhysicsController
 * while it is collidable. CheckCollision tests this object's sphere, or its circle in 2D, against
 * a given list, skips its own collider, and returns hit points and normals as UnscaledCollision
 * values. SetCollisionDisabled takes the object out of the controller or puts it back and marks it
 * kinematic, which makes every check return an empty list. The Send methods pass a collision to
 * this object's scripts by message.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnscaledPhysicsObject : MonoBehaviour {
	[SerializeField]
	private Vector3 _velocity;
	[SerializeField]
	private Vector3 _acceleration;
	[SerializeField]
	private float _drag;
	[SerializeField]
	private Vector3 _localVelocity;
	[SerializeField]
	private bool is3D = true;

	[SerializeField]
	public float physicsStep = 0.02f;

	bool isKinematic;

	public bool Is3D {
		get {
			return is3D;
		}
		set {
			is3D = value;
		}
	}
	public Vector3 velocity {
		get {
			return _velocity;
		}
		set {
			this._velocity = value;
		}
	}


	public Vector3 acceleration {
		get {
			return _acceleration;
		}
		set {
			this._acceleration = value;
		}
	}


	public float drag {
		get {
			return _drag;
		}
		set {
			this._drag = value;
		}
	}


	public Vector3 localVelocity {
		get {
			return _localVelocity;
		}
		set {
			this._localVelocity = value;
		}
	}
		
	/// <summary>
	/// Zeroes the motion state, overriding any values set in the Inspector.
	/// </summary>
	void Awake() {
		isKinematic = false;

		this._velocity = Vector3.zero;
		this._drag = 0;
		this._acceleration = Vector3.zero;
	}

	void Start() {
		this._velocity = Vector3.zero;

	    // Registers only when a controller exists; without one the object still moves but is never
	    // added.
	    if (UnscaledPhysicsController.instance) {
			UnscaledPhysicsController.instance.AddPhysicsObject (this);
		}
	}

	void Update() {
		UpdateUnscaledPhysics();
	}

    /// <summary>
    /// Explicit Euler step. Example with acceleration (0,-10,0), drag 0 and dt 0.1 from rest:
    /// velocity becomes (0,-1,0) and the position drops 0.1. Drag scales velocity by 1 - drag*dt,
    /// so drag 2 with dt 0.1 keeps 80% of it, and drag*dt above 1 reverses it.
    /// </summary>
    void UpdateUnscaledPhysics() {
		this._velocity += this._acceleration * Time.unscaledDeltaTime;
		this._velocity += -this._velocity * this._drag * Time.unscaledDeltaTime;
		transform.position += this._velocity * Time.unscaledDeltaTime;
	}

	void OnDrawGizmos() {
        if (GetComponent<Collider>() && GetComponent<Collider>() is SphereCollider) {
            SphereCollider sp = GetComponent<Collider>() as SphereCollider;
            // Uses only the x scale, matching the collision radius.
            float scaledRadius = sp.radius * transform.lossyScale.x;
            Gizmos.DrawWireSphere(sp.transform.TransformPoint(sp.center), scaledRadius);
        }
	}


	public void SetCollisionDisabled (bool value) {
		// false enables collisions. Unity's bool check on this is false once the object is
		// destroyed, so a destroyed object is removed instead of re-added.
		if (!value && this) {
			UnscaledPhysicsController.instance.AddPhysicsObject (this);
		}
		else {
			UnscaledPhysicsController.instance.RemovePhysicsObject (this);
		}
		isKinematic = value;
	}

	void OnDestroy() {
		if (UnscaledPhysicsController.instance) {
			UnscaledPhysicsController.instance.RemovePhysicsObject (this);
		}
	}


    public List<UnscaledCollision> CheckCollision3D (List<UnscaledPhysicsObject> allPhysicsObjects) {
		List<UnscaledCollision> collisions = new List<UnscaledCollision>();

        if (GetComponent<Collider>() is SphereCollider && !isKinematic) {
            SphereCollider sourceSphere = GetComponent<Collider>() as SphereCollider;
            Vector3 sourceCenter = sourceSphere.transform.TransformPoint (sourceSphere.center);
            // The radius scales by x only, so non-uniform scale is ignored.
            float sourceRadius = sourceSphere.radius * transform.lossyScale.x;
			foreach (UnscaledPhysicsObject physicsObject in allPhysicsObjects) {
				Collider physicCollider = physicsObject.GetComponent<Collider> ();
                if (physicCollider != GetComponent<Collider>()) {
					// The overlap of axis-aligned bounds is a cheap first test before the exact
					// ray.
					if (sourceSphere.bounds.Intersects (physicCollider.bounds)) {
                        UnscaledPhysicsObject physicsObjectDestination = physicCollider.GetComponent<UnscaledPhysicsObject>();
                        if (physicsObjectDestination) {
							if (physicCollider is SphereCollider) {
								RaycastHit hit = new RaycastHit();
								// The direction comes from transform positions, not collider
								// centers.
								Vector3 direction = physicCollider.transform.position - transform.position;
								direction = direction.normalized;
								// The ray starts on the far side of the source sphere from the
								// target and, with length 2r, spans the whole diameter. For radius
								// 0.5 it runs from center - 0.5*dir to center + 0.5*dir, so it
								// finds the target's surface wherever that surface lies inside the
								// source.
								Ray r = new Ray(sourceCenter - direction * sourceRadius, direction);
								// Objects at the same position give a zero direction, and spheres
								// then record no collision.
								if (r.direction != Vector3.zero && physicCollider.Raycast(r, out hit, sourceRadius * 2)) {
									collisions.Add (new UnscaledCollision (hit.point, hit.normal, physicsObjectDestination, this));
								}
							}
							else if (physicCollider is BoxCollider) {
								// The nearest point of the box's bounds to the source center. If
								// the center is inside the bounds this equals the center, the
								// direction is zero, and the else branch uses the unnormalized
								// offset from the box position as the normal.
								Vector3 closest = physicCollider.ClosestPointOnBounds(sourceCenter);
								Vector3 directionNormal = (closest - sourceCenter).normalized;
								Ray r = new Ray(sourceCenter - directionNormal * sourceRadius, directionNormal);

								if (r.direction != Vector3.zero) {
									RaycastHit hit = new RaycastHit();
									if (physicCollider.Raycast(r, out hit, sourceRadius * 2)) {
										collisions.Add (new UnscaledCollision (hit.point, hit.normal, physicsObjectDestination, this));
									}
								}
								else {
									collisions.Add (new UnscaledCollision (closest, closest - physicCollider.transform.position, physicsObjectDestination, this));
								}
							}
                        }
					}
				}
			}
		}

		return collisions;
	}

    public List<UnscaledCollision> CheckCollision2D (List<UnscaledPhysicsObject> allPhysicsObjects) {
        List<UnscaledCollision> collisions = new List<UnscaledCollision>();

        if (GetComponent<Collider2D>() is CircleCollider2D && !isKinematic) {
            CircleCollider2D sourceSphere = GetComponent<Collider2D>() as CircleCollider2D;
            // The 2D form of the 3D test; the CircleCollider2D offset replaces the sphere center.
            Vector3 sourceCenter = sourceSphere.transform.TransformPoint (sourceSphere.offset);
            float sourceRadius = sourceSphere.radius * transform.lossyScale.x;
            foreach (UnscaledPhysicsObject physicsObject in allPhysicsObjects) {
                Collider2D physicCollider = physicsObject.GetComponent<Collider2D>();
                if (physicCollider != GetComponent<Collider2D>()) {
                    // Also accepts a source whose position lies inside the other collider's
                    // bounds.
                    if (sourceSphere.bounds.Intersects (physicCollider.bounds) || physicCollider.bounds.Contains (sourceSphere.transform.position)) {
                        UnscaledPhysicsObject physicsObjectDestination = physicCollider.GetComponent<UnscaledPhysicsObject>();
                        if (physicsObjectDestination) {
                            if (physicCollider is CircleCollider2D) {
                                Vector3 direction = physicCollider.transform.position - transform.position;
                                direction = direction.normalized;
                                Ray r = new Ray(sourceCenter - direction * sourceRadius, direction);
                                if (r.direction != Vector3.zero) {
                                    RaycastHit2D[] hits;
                                    // Casts only on the target's layer and keeps the first hit
                                    // that is that exact collider; the Vector3 origin loses its z.
                                    hits = Physics2D.RaycastAll(r.origin,r.direction, sourceRadius * 2, 1 << physicCollider.gameObject.layer);
                                    foreach (RaycastHit2D hit in hits) {
                                        if (hit.collider == physicCollider) {
                                            collisions.Add (new UnscaledCollision (hit.point, hit.normal, physicsObjectDestination, this));
                                            break;
                                        }
                                    }
                                }
                                else {
                                    // With coincident positions, the contact is this object's
                                    // position and the normal is the target's forward.
                                    collisions.Add (new UnscaledCollision (transform.position, physicCollider.transform.forward, physicsObjectDestination, this));
                                }
                            }
                            else if (physicCollider is BoxCollider2D) {
                                // Boxes are probed along four axes in turn, stopping at the first
                                // ray that hits the box. Each direction change comes after the
                                // current cast, so i = 0 to 3 casts right, down, left and up.
                                Vector3 direction = Vector3.right;
                                Ray r = new Ray(sourceCenter - direction * sourceRadius, direction);

                                bool succeed = false;
                                if (r.direction != Vector3.zero) {
                                    RaycastHit2D[] hits;
                                    for(int i = 0; i < 4 && !succeed; i++) {
                                        hits = Physics2D.RaycastAll(r.origin,r.direction, sourceRadius * 2, 1 << physicCollider.gameObject.layer);
                                        foreach (RaycastHit2D hit in hits) {
                                            if (hit.collider == physicCollider) {
                                                collisions.Add (new UnscaledCollision (hit.point, hit.normal, physicsObjectDestination, this));
                                                succeed = true;
                                                break;
                                            }
                                        }

                                        if(i == 0) {
                                            r.direction = Vector3.down;
                                        }
                                        else if(i == 1) {
                                            r.direction = Vector3.left;
                                        }
                                        else if(i == 2) {
                                            r.direction = Vector3.up;
                                        }
                                        // Each probe starts on the circle's edge opposite its direction.
                                        r.origin = sourceCenter - r.direction * sourceRadius;
                                    }

                                    // If no probe hit, fall back to this object's position and the
                                    // target's forward.
                                    if(!succeed ) {
                                        collisions.Add (new UnscaledCollision (transform.position, physicCollider.transform.forward, physicsObjectDestination, this));
                                    }
                                }
                                else {
                                    collisions.Add (new UnscaledCollision (transform.position, physicCollider.transform.forward, physicsObjectDestination, this));
                                }
                            }
                            else {
                                // colision generica (ej: poly)
                                collisions.Add (new UnscaledCollision (transform.position, physicCollider.transform.forward, physicsObjectDestination, this));
                            }
                        }
                    }
                }
            }
        }

        return collisions;
    }

    public List<UnscaledCollision> CheckCollision (List<UnscaledPhysicsObject> allPhysicsObjects) {
		// Chooses by the Is3D flag, not by which collider component exists.
		if (is3D) {
			return CheckCollision3D (allPhysicsObjects);
		}
		return CheckCollision2D (allPhysicsObjects);
	}


	public void SendUnscaledCollisionEnter (UnscaledCollision collision) {
		// DontRequireReceiver means an object without a handler raises no error.
		gameObject.SendMessage ("OnUnscaledCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
	}

	public void SendUnscaledCollisionStay (UnscaledCollision collision) {
		gameObject.SendMessage ("OnUnscaledCollisionStay", collision, SendMessageOptions.DontRequireReceiver);
	}

	public void SendUnscaledCollisionExit (UnscaledCollision collision) {
		gameObject.SendMessage ("OnUnscaledCollisionExit", collision, SendMessageOptions.DontRequireReceiver);
	}

}
