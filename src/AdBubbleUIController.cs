/*
 * Turns the first screen touch into press, drag and release events for cross-promotion bubbles,
 * using the CrossPromotionController on the same object. ReadTouch feeds OnPointerDown,
 * OnPointerHold and OnPointerUp, which share _lastClickedGO and moved. A release counts as a click
 * only when no drag step passed the threshold since the press and the finger is still over the
 * pressed collider. Presses and releases that reach no AdBubbleEventHandler go to the controller
 * as background touches. Nothing runs until Init has been called.
 */
using UnityEngine;
using AlbeTix.IxviRo.CrossPromotion;

/// <summary>
/// Implements only mobile touches events
/// </summary>
public class AdBubbleUIController : MonoBehaviour {

    Camera guiCamera;
	/// <summary>
	/// Set false on each press that hits a collider and true on any drag step past moveThreshold;
	/// OnPointerUp reads it to tell a click from a drag.
	/// </summary>
	bool moved;
    
	private GameObject _lastClickedGO;
	
	/// <summary>
	/// Compared with the touch's deltaPosition, which is in screen pixels, so 0.1 lets almost any
	/// finger movement count as a drag, while stationary frames with zero delta never do.
	/// </summary>
	[SerializeField]
	private float moveThreshold = 0.1f;

    bool _initialized = false;
	
	bool _is3D = true;
	GameObject _blockingCollider;

	// For Editor
	Vector2 _lastMousePosition;  

	/// <summary>
	/// Must run before any touch is handled: Update skips input until _initialized, and the pointer
	/// handlers need guiCamera and _blockingCollider, which are only set here.
	/// </summary>
	public void Init() {
		_is3D = GetComponent<CrossPromotionController>().Is3D;
		guiCamera = GetComponent<CrossPromotionController>().guiCamera;
        
		_initialized = true;


		// The blocking object sits at local (0,0,1) on this object's layer, with a 1x1 box for
		// whichever physics, 3D or 2D, is in use; it stays inactive until a bubble is pressed and
		// follows the finger while a drag lasts.
		_blockingCollider = new GameObject();
		_blockingCollider.transform.parent = transform;
		_blockingCollider.transform.localPosition = Vector3.zero + Vector3.forward * 1;
		_blockingCollider.layer = gameObject.layer;
		if (_is3D) {
			BoxCollider boxCollider = _blockingCollider.AddComponent<BoxCollider>();
			boxCollider.size = new Vector3(1,1,0.1f);
		}
		else {
			BoxCollider2D boxCollider = _blockingCollider.AddComponent<BoxCollider2D>();
			boxCollider.size = new Vector2(1,1);
		}

		_blockingCollider.SetActive(false);
	}


	// Update is called once per frame
	void Update () {
        if (_initialized) {
            ReadTouch();
        }
	}   

	private void OnPointerDown(Vector2 position)
	{
		

		if (_is3D) {
			Ray ray = guiCamera.ScreenPointToRay(position);
			RaycastHit hit;
		
			Vector3 worldPosition = guiCamera.ScreenToWorldPoint(position);
			worldPosition.z = transform.position.z;

			// Tests the ray against each UnscaledPhysicsObject's own collider. The first hit with
			// an AdBubbleEventHandler takes the press and returns; a hit object without one only
			// records _lastClickedGO, and the search goes on.
			foreach(UnscaledPhysicsObject go in FindObjectsOfType<UnscaledPhysicsObject>())
			{
				Collider collider = go.GetComponent<Collider>();

				if (collider && 
					collider.Raycast(ray, out hit, Mathf.Infinity) && 
					hit.collider) 
				{
					_lastClickedGO = hit.collider.gameObject;
					moved = false;
					AdBubbleEventHandler eventHandler = hit.collider.GetComponent<AdBubbleEventHandler>();
					if (eventHandler) {
						_blockingCollider.transform.position = new Vector3(hit.point.x, hit.point.y, _blockingCollider.transform.position.z);
						_blockingCollider.SetActive(true);
						eventHandler.OnPointerDown();
						return;
					}
				}
			}

		}
		// 2D
		else 
		{
			Vector3 worldPosition = guiCamera.ScreenToWorldPoint(position);
			Vector2 mousePos2D = new Vector2(worldPosition.x, worldPosition.y);
			
			// See if we hit any colliders
			Collider2D hitCollider = Physics2D.OverlapPoint(mousePos2D);
			
			// If COLLIDER detected...
			if (hitCollider) {
				// Call the object's default click event method
				_lastClickedGO = hitCollider.gameObject;
				moved = false;
                
                AdBubbleEventHandler eventHandler = hitCollider.GetComponent<AdBubbleEventHandler>();
                
                if (eventHandler) {
                    // As in 3D: the blocking collider goes under the finger.
                    _blockingCollider.transform.position = new Vector3(worldPosition.x, worldPosition.y, _blockingCollider.transform.position.z);
                    _blockingCollider.SetActive(true);
                    eventHandler.OnPointerDown();
                    return;
                }
			}
		}
		// Reached when no AdBubbleEventHandler took the press, even if some collider was hit.
		CrossPromotionController crossPromotion = GetComponent<CrossPromotionController>();
		crossPromotion.OnBackgroundTouch();

	}

	private void OnPointerHold(Vector2 position, Vector2 deltaPosition){
		if (!_lastClickedGO) return;

		if (deltaPosition.magnitude >= moveThreshold){

			//This is used to determine on a later step whether the event is a click or a drag
			moved = true;
			AdBubbleEventHandler eventHandler = _lastClickedGO.GetComponent<AdBubbleEventHandler>();
	
			if (eventHandler) {

				// Setting z to 1 gives a point one unit in front of the camera;
				// AdBubbleEventHandler.OnPointerHold then replaces its z with the bubble's own.
				Vector3 pos = guiCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
				// Move blockingCollider
				_blockingCollider.transform.position = new Vector3(pos.x, pos.y, _blockingCollider.transform.position.z);
				eventHandler.OnPointerHold(pos);
			}

		}

	}

	private void OnPointerUp(Vector2 position){
		
		_blockingCollider.SetActive(false);

		if (_lastClickedGO) {

			AdBubbleEventHandler eventHandler = _lastClickedGO.GetComponent<AdBubbleEventHandler>();

			if (eventHandler) {

				// A drag skips OnClick but still ends with OnPointerUp and clears _lastClickedGO.
				if (!moved) {

					if (_is3D)
					{
						Ray ray = guiCamera.ScreenPointToRay(position);
						RaycastHit hit;

						if (_lastClickedGO.GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity))
						{
							eventHandler.OnClick();
						}
					}
					else 
					{
						Vector3 worldPosition = guiCamera.ScreenToWorldPoint(position);
						Vector2 mousePos2D = new Vector2(worldPosition.x, worldPosition.y);
						
						Collider2D[] currentColliders = Physics2D.OverlapPointAll(mousePos2D);
						
						foreach (Collider2D collider in currentColliders) {
							if (collider == _lastClickedGO.GetComponent<Collider2D>()) {
								eventHandler.OnClick();
								break;
							}
						}
					}
				}	

				eventHandler.OnPointerUp();
				_lastClickedGO = null;
				return;
			}
		}

		//if no object we clicked, inform crosspromotion that the user did not hit a bubble
		CrossPromotionController crossPromotion = GetComponent<CrossPromotionController>();
		crossPromotion.OnBackgroundRelease();



	}


    void ReadTouch() {

        // Only the first touch is read, and its phase matches at most one branch per frame.
        if (Input.touches.Length > 0) {

            Touch touch = Input.touches[0];
           

			//Finger put down
			if (touch.phase == TouchPhase.Began) {
				OnPointerDown(touch.position );
			}

			//Stop Dragging
			if (touch.phase == TouchPhase.Ended){
				OnPointerUp(touch.position );
			}
			//Dragging
			if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary){
				OnPointerHold(touch.position, touch.deltaPosition);
			}

        }
    }
}
