using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Checks collisions among the registered UnscaledPhysicsObjects every frame, whatever the
/// time scale, and sends each object that finds a contact OnUnscaledCollisionEnter, then Stay
/// while it lasts, then Exit once it ends.
/// </summary>
public class UnscaledPhysicsController : MonoBehaviour
{
	public static UnscaledPhysicsController instance;

	private List<UnscaledPhysicsObject> _physicsObjects = new List<UnscaledPhysicsObject>();

	// Contacts of the last frame, by the object that found them and the object touched.
	private Dictionary<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision> _contacts =
		new Dictionary<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void AddPhysicsObject(UnscaledPhysicsObject physicsObject)
	{
		if (physicsObject != null && !_physicsObjects.Contains(physicsObject))
			_physicsObjects.Add(physicsObject);
	}

	/// <summary> The object's contacts end without an Exit message.</summary>
	public void RemovePhysicsObject(UnscaledPhysicsObject physicsObject)
	{
		_physicsObjects.Remove(physicsObject);

		List<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>> gone = new List<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>>();
		foreach (KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject> key in _contacts.Keys)
		{
			if (key.Key == physicsObject || key.Value == physicsObject)
				gone.Add(key);
		}
		foreach (KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject> key in gone)
			_contacts.Remove(key);
	}

	// After every object has moved this frame.
	void LateUpdate()
	{
		_physicsObjects.RemoveAll(o => o == null);

		// CheckCollision reads the Collider (3D) or Collider2D of every object it is given, so each
		// kind gets the live objects that have one.
		List<UnscaledPhysicsObject> objects3D = new List<UnscaledPhysicsObject>();
		List<UnscaledPhysicsObject> objects2D = new List<UnscaledPhysicsObject>();
		foreach (UnscaledPhysicsObject physicsObject in _physicsObjects)
		{
			if (!physicsObject.isActiveAndEnabled)
				continue;
			if (physicsObject.GetComponent<Collider>() != null)
				objects3D.Add(physicsObject);
			if (physicsObject.GetComponent<Collider2D>() != null)
				objects2D.Add(physicsObject);
		}

		Dictionary<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision> contacts =
			new Dictionary<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision>();
		foreach (UnscaledPhysicsObject physicsObject in objects3D)
		{
			if (physicsObject.Is3D)
				addContacts(contacts, physicsObject.CheckCollision(objects3D));
		}
		foreach (UnscaledPhysicsObject physicsObject in objects2D)
		{
			if (!physicsObject.Is3D)
				addContacts(contacts, physicsObject.CheckCollision(objects2D));
		}

		Dictionary<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision> previous = _contacts;
		_contacts = contacts;

		// Copies: a receiver may remove objects while the messages go out.
		foreach (KeyValuePair<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision> contact in new List<KeyValuePair<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision>>(contacts))
		{
			if (contact.Key.Key == null)
				continue;
			if (previous.ContainsKey(contact.Key))
				contact.Key.Key.SendUnscaledCollisionStay(contact.Value);
			else
				contact.Key.Key.SendUnscaledCollisionEnter(contact.Value);
		}

		foreach (KeyValuePair<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision> contact in previous)
		{
			if (!contacts.ContainsKey(contact.Key) && contact.Key.Key != null)
				contact.Key.Key.SendUnscaledCollisionExit(contact.Value);
		}
	}

	static void addContacts(Dictionary<KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>, UnscaledCollision> contacts, List<UnscaledCollision> found)
	{
		foreach (UnscaledCollision collision in found)
		{
			KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject> key =
				new KeyValuePair<UnscaledPhysicsObject, UnscaledPhysicsObject>(collision.self, collision.other);
			if (!contacts.ContainsKey(key))
				contacts.Add(key, collision);
		}
	}
}
