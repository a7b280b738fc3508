using UnityEngine;
using System.Collections;

namespace AlbeTix.IxviRo.CrossPromotion
{
	/// <summary>
	/// One ad bubble of the cross-promotion overlay. It waits docked at its spot until its first
	/// tap; then, undocked, it floats at _velocity inside the screen, its children orbiting, until
	/// a tap pops it. Everything runs on unscaled time, like the rest of the overlay.
	/// </summary>
	public class BubbleController : MonoBehaviour
	{
		/// <summary>The velocity the bubble floats at while undocked; a drag steers it.</summary>
		public Vector3 _velocity;
		/// <summary>Whether the children (BubbleChildController) orbit the bubble.</summary>
		public bool _rotate;
		public bool popped;
		public string url;

		/// <summary>A docked bubble glides to a stop where it is left, at this drag.</summary>
		[SerializeField]
		private float _dockedDrag = 2f;
		/// <summary>After a throw, a floating bubble slows back to this speed.</summary>
		[SerializeField]
		private float _floatSpeed = 0.5f;
		[SerializeField]
		private float _floatDeceleration = 2f;
		[SerializeField]
		private float _zoomScale = 1.5f;
		[SerializeField]
		private float _zoomTime = 0.3f;

		bool _docked = true;
		bool _childrenRotating;
		bool _zoomed;
		UnscaledPhysicsObject _physicsObject;
		CrossPromotionController _controller;

		public UnscaledPhysicsObject physicsObject
		{
			get
			{
				if (!_physicsObject)
					_physicsObject = GetComponent<UnscaledPhysicsObject>();

				return _physicsObject;
			}
		}

		public bool docked
		{
			get
			{
				return _docked;
			}
			set
			{
				_docked = value;
				physicsObject.drag = _docked ? _dockedDrag : 0;
			}
		}

		void Start()
		{
			_controller = transform.parent ? transform.parent.GetComponent<CrossPromotionController>() : null;
			physicsObject.drag = _docked ? _dockedDrag : 0;
		}

		void Update()
		{
			if (popped)
			{
				// The pop animation plays where the bubble was hit.
				physicsObject.velocity = Vector3.zero;
			}
			else if (!_docked)
			{
				float speed = _velocity.magnitude;
				if (speed > _floatSpeed)
				{
					_velocity = _velocity.normalized * Mathf.MoveTowards(speed, _floatSpeed, _floatDeceleration * Time.unscaledDeltaTime);
				}
				KeepOnScreen();
				physicsObject.velocity = _velocity;
			}

			if (_rotate != _childrenRotating)
			{
				_childrenRotating = _rotate;
				foreach (BubbleChildController child in GetComponentsInChildren<BubbleChildController>())
				{
					child.Rotate(_rotate);
				}
			}
		}

		/// <summary>
		/// Turns the floating velocity back at the screen edges of the overlay's camera.
		/// </summary>
		void KeepOnScreen()
		{
			if (!_controller || !_controller.guiCamera)
				return;

			Camera camera = _controller.guiCamera;
			Vector3 screenPoint = camera.WorldToScreenPoint(transform.position);
			Vector3 right = camera.transform.right;
			Vector3 up = camera.transform.up;

			float alongRight = Vector3.Dot(_velocity, right);
			if ((screenPoint.x < 0 && alongRight < 0) || (screenPoint.x > Screen.width && alongRight > 0))
				_velocity -= right * (2 * alongRight);

			float alongUp = Vector3.Dot(_velocity, up);
			if ((screenPoint.y < 0 && alongUp < 0) || (screenPoint.y > Screen.height && alongUp > 0))
				_velocity -= up * (2 * alongUp);
		}

		/// <summary>
		/// Grows the bubble to its opened size, once.
		/// </summary>
		public void ZoomBubble()
		{
			if (_zoomed)
				return;

			_zoomed = true;
			StartCoroutine(ZoomRoutine(transform.localScale * _zoomScale));
		}

		IEnumerator ZoomRoutine(Vector3 targetScale)
		{
			Vector3 startScale = transform.localScale;
			float elapsed = 0;
			float perc = 0;
			while (perc < 1.0f)
			{
				elapsed += Time.unscaledDeltaTime;
				perc = _zoomTime > 0 ? Mathf.Clamp01(elapsed / _zoomTime) : 1;
				transform.localScale = Vector3.Lerp(startScale, targetScale, perc);
				yield return null;
			}
		}
	}
}
