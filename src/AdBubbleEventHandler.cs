using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlbeTix.IxviRo.CrossPromotion;

/// <summary>
/// A bubble's first tap sends it toward the dock and fetches the next ad; a tap on an undocked
/// bubble pops it and opens its link.
/// </summary>
public class AdBubbleEventHandler : MonoBehaviour {
    public string url;

	BubbleController _bubble;
	bool clicked;
	Vector3 lastPoint;

	BubbleController bubble 
	{
		get 
		{
			if (!_bubble)
				_bubble = GetComponent<BubbleController>();

			return _bubble;
		}
	}


	void Awake()
	{
		clicked = false;
	}

    public void OnPointerUp() {}
    public void OnClick() {

		//destroy if the ad has not been dragged to the "docked" section
        if (!bubble.docked) {
			// Both waits use unscaled time, so the one-second pop animation plays out even while
			// the game is paused.
			StartCoroutine(WaitRealSeconds(1, "OpenURL"));
			StartCoroutine(WaitRealSeconds(1, "DestroySelf"));
			bubble.GetComponent<Animator>().SetInteger ("state", 2);
			bubble.popped = true;

			//update crosspromotion to reflect that this bubble as popped
            CrossPromotionController controller = transform.parent.GetComponent<CrossPromotionController>();
			controller.activeBubbles.Remove(bubble);
			// The count and the list are both changed, so the two must stay in step.
			controller.activeBubbleCount--;

			//if the last bubble was popped, we should close the ui
			if(controller.activeBubbleCount <= 0)
				controller.OnBackgroundRelease();
        }
    }

    public void OnPointerDown() {
		//if bubble should be a bubble
		if (!clicked)
		{
			//apply fixed velocity, for a transition into the docking spot
			Vector3 velocity = (-transform.localPosition + new Vector3(Random.Range(-2f, 2f), Random.Range(-2f, 2f), 0)) * 0.6f * bubble.transform.lossyScale.x;
			velocity.z = 0;

			bubble.physicsObject.velocity = velocity;
			bubble._velocity = velocity;

			//update crosspromotion to reflect that we have a new bubble
			CrossPromotionController controller = transform.parent.GetComponent<CrossPromotionController>();
			controller.bubbleCount++;
			controller.activeBubbleCount++;
			controller.activeBubbles.Add(bubble);

			// The second tap on the same bubble goes to OnClick, because clicked stays true from
			// here on.
			controller.GetNextAd(1f);

			controller.CheckPopup();

			bubble.ZoomBubble();

			bubble.GetComponent<Animator>().SetInteger ("state", 1);

			//This is used to determine when to enable dragging
			StartCoroutine(WaitRealSeconds(0.3f,"GetNext"));
			clicked = true;
		}

    }

    void OpenURL() {
        Application.OpenURL(bubble.url);
    }

    void DestroySelf() {
        Destroy(gameObject);
    }

    IEnumerator WaitRealSeconds(float seconds, string invokeOnFinish = "") 
	{
		//unscaled wait
		float elapsedTime = 0;
		while(elapsedTime < seconds)
		{
			elapsedTime += Time.unscaledDeltaTime;
			yield return null;
		}
		if (invokeOnFinish != string.Empty)
		{
			// Invoke calls the method by name, so renaming OpenURL, DestroySelf or GetNext would
			// break these delayed calls without a compile error.
			Invoke(invokeOnFinish,0);
		}
	}

	public void GetNext(){
		bubble._velocity = bubble.physicsObject.velocity;
		bubble.docked = false;
		bubble._rotate = true;
	}

    public void OnPointerHold(Vector3 worldPoint) {
		Vector3 realPos = worldPoint;
		realPos.z = bubble.transform.position.z;

		//drag towards pointer position
		Vector3 pointVelocity = (realPos - bubble.transform.position) * 2;
		pointVelocity.z = 0;

		if (bubble.docked)
			bubble.physicsObject.velocity = pointVelocity;
		else 
			bubble._velocity = pointVelocity;
    }
}
