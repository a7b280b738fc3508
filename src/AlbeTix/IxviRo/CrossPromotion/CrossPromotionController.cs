using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace AlbeTix.IxviRo.CrossPromotion
{
	/// <summary>
	/// The root of the cross-promotion bubble overlay. One bubble per ad of CrossPromotionManager
	/// waits docked at the dock spot; a tap opens it (the bubble becomes active and the next ad's
	/// bubble docks a moment later) and the dimmed background fades in. A tap on the background,
	/// or popping the last open bubble, closes the popup. Bubbles are children of this object, as
	/// AdBubbleEventHandler expects, and everything runs on unscaled time.
	/// </summary>
	public class CrossPromotionController : MonoBehaviour
	{
		public List<BubbleController> activeBubbles = new List<BubbleController>();
		public int activeBubbleCount;
		public int bubbleCount;
		public Camera guiCamera;

		[SerializeField]
		private bool _is3D = true;
		/// <summary>Where a new bubble waits, in this object's space; the popup opens around the origin.</summary>
		[SerializeField]
		private Vector3 _dockPosition = new Vector3(2f, -2f, 0);
		[SerializeField]
		private float _bubbleRadius = 0.5f;
		[SerializeField]
		private float _fadeTime = 0.3f;
		[SerializeField]
		private float _backgroundAlpha = 0.6f;

		BackgroundController _background;
		bool _backgroundTouched;

		public bool Is3D
		{
			get
			{
				return _is3D;
			}
		}

		void Start()
		{
			if (!guiCamera)
				guiCamera = FindObjectOfType<Camera>();

			_background = GetComponentInChildren<BackgroundController>();
			if (!_background)
				_background = CreateBackground();

			// Init reads Is3D and guiCamera, so they are set first.
			AdBubbleUIController uiController = GetComponent<AdBubbleUIController>();
			if (!uiController)
				uiController = gameObject.AddComponent<AdBubbleUIController>();
			uiController.Init();

			GetNextAd(0);
		}

		/// <summary>
		/// After delay seconds (unscaled), asks the manager for the next ad; its bubble docks when
		/// the ad is ready.
		/// </summary>
		public void GetNextAd(float delay)
		{
			StartCoroutine(GetNextAdRoutine(delay));
		}

		IEnumerator GetNextAdRoutine(float delay)
		{
			float elapsedTime = 0;
			while (elapsedTime < delay)
			{
				elapsedTime += Time.unscaledDeltaTime;
				yield return null;
			}

			CrossPromotionManager manager = CrossPromotionManager.GetInstance();
			if (manager)
				manager.GetNextAd(OnNextAd);
		}

		void OnNextAd(CrossPromotionAd ad)
		{
			// The manager may answer after this overlay is gone.
			if (!this)
				return;

			CreateBubble(ad.url, ad.sprite);
		}

		/// <summary>
		/// Opens the popup (the dimmed background) once a bubble is active.
		/// </summary>
		public void CheckPopup()
		{
			if (activeBubbleCount > 0 && !_background.isActive)
			{
				_background.FadeIn(_fadeTime, _backgroundAlpha);
				SetBubbleMode(true);
			}
		}

		/// <summary>
		/// A press that hit no bubble.
		/// </summary>
		public void OnBackgroundTouch()
		{
			_backgroundTouched = true;
		}

		/// <summary>
		/// Closes the popup after a press on the background, or when no open bubble is left: the
		/// background fades out and the open bubbles go. The docked bubble stays.
		/// </summary>
		public void OnBackgroundRelease()
		{
			bool touched = _backgroundTouched;
			_backgroundTouched = false;

			if (!_background.isActive || (!touched && activeBubbleCount > 0))
				return;

			_background.FadeOut(_fadeTime);
			foreach (BubbleController bubble in activeBubbles)
			{
				if (bubble)
					Destroy(bubble.gameObject);
			}
			activeBubbles.Clear();
			activeBubbleCount = 0;
			SetBubbleMode(false);
		}

		void SetBubbleMode(bool value)
		{
			CrossPromotionManager manager = CrossPromotionManager.GetInstance();
			if (manager)
				manager.isInBubbleMode = value;
		}

		/// <summary>
		/// A plain bubble: collider, animator, unscaled physics, the touch handler and one child
		/// that turns with it, showing the ad's image. It waits docked at the dock spot.
		/// </summary>
		BubbleController CreateBubble(string url, Sprite sprite)
		{
			GameObject bubbleObject = new GameObject("Bubble");
			bubbleObject.layer = gameObject.layer;
			bubbleObject.transform.SetParent(transform, false);
			bubbleObject.transform.localPosition = _dockPosition;

			if (_is3D)
			{
				SphereCollider sphereCollider = bubbleObject.AddComponent<SphereCollider>();
				sphereCollider.radius = _bubbleRadius;
			}
			else
			{
				CircleCollider2D circleCollider = bubbleObject.AddComponent<CircleCollider2D>();
				circleCollider.radius = _bubbleRadius;
			}
			bubbleObject.AddComponent<Animator>();

			UnscaledPhysicsObject physicsObject = bubbleObject.AddComponent<UnscaledPhysicsObject>();
			physicsObject.Is3D = _is3D;

			BubbleController bubble = bubbleObject.AddComponent<BubbleController>();
			bubble.url = url;
			bubble.docked = true;

			AdBubbleEventHandler eventHandler = bubbleObject.AddComponent<AdBubbleEventHandler>();
			eventHandler.url = url;

			GameObject image = new GameObject("BubbleImage");
			image.layer = gameObject.layer;
			image.transform.SetParent(bubbleObject.transform, false);
			image.AddComponent<SpriteRenderer>().sprite = sprite;
			image.AddComponent<BubbleChildController>();

			return bubble;
		}

		/// <summary>
		/// A plain dimming background behind the bubbles, transparent until the popup opens.
		/// </summary>
		BackgroundController CreateBackground()
		{
			GameObject backgroundObject = new GameObject("Background");
			backgroundObject.layer = gameObject.layer;
			backgroundObject.transform.SetParent(transform, false);
			backgroundObject.transform.localPosition = Vector3.forward * 2;

			SpriteRenderer sprite = backgroundObject.AddComponent<SpriteRenderer>();
			Color color = Color.black;
			color.a = 0;
			sprite.color = color;
			backgroundObject.AddComponent<BoxCollider>();

			return backgroundObject.AddComponent<BackgroundController>();
		}
	}
}
