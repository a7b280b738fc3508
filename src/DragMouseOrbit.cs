/*
 * Orbits the camera around a target given through setTarget, driven by touch drags and a
 * two-finger pinch. Start and OnEnable put the camera at a fixed pose and read the starting angles
 * from it, and OnEnable also resets the tuning fields, replacing any inspector values. Each
 * LateUpdate adds drag velocity to the angles, clamps the pitch, places the camera distance units
 * behind the target and then decays the velocity, so the orbit eases to a stop. Nothing moves
 * until a target is set.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse drag Orbit with zoom")]
public class DragMouseOrbit : MonoBehaviour
{
	private Transform target;
	private float rotationYAxis;
	private float rotationXAxis;
	private float velocityX;
	private float velocityY;
	/// <summary>
	/// Public tuning values; OnEnable overwrites all of them with its own numbers.
	/// </summary>
	public float distance = 4f;
	public float xSpeed = 2.5f;
	public float ySpeed = 2.5f;
	public float yMinLimit = 5f;
	public float yMaxLimit = 80f;
	public float distanceMin = 3f;
	public float distanceMax = 4f;
	public float smoothTime = 2f;

	private void Start()
	{
		Vector3 eulerAngles = base.transform.eulerAngles;
		rotationYAxis = eulerAngles.y;
		rotationXAxis = eulerAngles.x;
		if (base.GetComponent<Rigidbody>() != null)
		{
			base.GetComponent<Rigidbody>().freezeRotation = true;
		}
		base.gameObject.transform.position = new Vector3(-0.2000211f, 1.680671f, -7.085715f);
		base.gameObject.transform.rotation = Quaternion.Euler(new Vector3(13.73f, 0f, 0f));
	}

	private void OnEnable()
	{
		distance = 4f;
		xSpeed = 2.5f;
		ySpeed = 2.5f;
		yMinLimit = 2f;
		yMaxLimit = 80f;
		distanceMin = 2.5f;
		distanceMax = 5.6f;
		smoothTime = 2f;
		Vector3 eulerAngles = base.transform.eulerAngles;
		rotationYAxis = eulerAngles.y;
		rotationXAxis = eulerAngles.x;
		base.gameObject.transform.position = new Vector3(-0.2000211f, 1.680671f, -7.085715f);
		base.gameObject.transform.rotation = Quaternion.Euler(new Vector3(13.73f, 0f, 0f));
	}

	private void LateUpdate()
	{
		if (target)
		{
			leerTouch();
			rotationYAxis += velocityX;
			rotationXAxis -= velocityY;
			rotationXAxis = ClampAngle(rotationXAxis, yMinLimit, yMaxLimit);
			Quaternion rotation = Quaternion.Euler(rotationXAxis, rotationYAxis, 0f);
			// Pinch zoom compares this frame's finger gap with last frame's gap (position minus
			// deltaPosition). Spreading the fingers lowers distance at 5 units per second, clamped
			// to distanceMin and distanceMax; the rate does not depend on how fast the fingers
			// move.
			if (Input.touchCount == 2 && Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				Vector3 touchGap = Input.GetTouch(0).position - Input.GetTouch(1).position;
				Vector3 previousTouchGap = Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
				if (touchGap.magnitude > previousTouchGap.magnitude)
				{
					distance = Mathf.Clamp(distance - Time.deltaTime * 5f, distanceMin, distanceMax);
				}
				else
				{
					distance = Mathf.Clamp(distance + Time.deltaTime * 5f, distanceMin, distanceMax);
				}
			}
			// Rotating an offset along negative Z puts the camera distance units behind the
			// target, facing it.
			Vector3 offset = new Vector3(0f, 0f, 0f - distance);
			Vector3 position = rotation * offset + target.position;
			base.transform.rotation = rotation;
			base.transform.position = position;
			// At 60 fps with smoothTime 2, the lerp factor is about 0.033, so each frame the
			// velocity loses roughly 3.3 percent.
			velocityX = Mathf.Lerp(velocityX, 0f, Time.deltaTime * smoothTime);
			velocityY = Mathf.Lerp(velocityY, 0f, Time.deltaTime * smoothTime);
		}
	}

	/// <summary>
	/// Wraps by 360 at most once, then clamps; for example, 370 becomes 10, and with limits 2 to 80
	/// it stays 10.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360f)
		{
			angle += 360f;
		}
		if (angle > 360f)
		{
			angle -= 360f;
		}
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Each moving touch adds the mouse-axis input once, so two moving fingers add it twice.
	/// Horizontal speed is scaled by distance, so the camera orbits faster when it is farther away.
	/// </summary>
	private void leerTouch()
	{
		Touch[] touches = Input.touches;
		foreach (Touch touch in touches)
		{
			if (touch.phase == TouchPhase.Moved)
			{
				velocityX += xSpeed * Input.GetAxis("Mouse X") * distance * 0.02f;
				velocityY += ySpeed * Input.GetAxis("Mouse Y") * 0.02f;
			}
		}
	}

	public void setTarget(Transform _val)
	{
		target = _val;
	}
}
