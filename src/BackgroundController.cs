/*
 * Fades this object's SpriteRenderer alpha to a target over a number of unscaled seconds, so fades
 * still run when the time scale is zero. FadeIn and FadeOut each stop every coroutine on this
 * component first, so a new fade replaces the running one. Both set isActive at once rather than
 * when the fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AlbeTix.IxviRo.CrossPromotion;

public class BackgroundController : MonoBehaviour
{
	public bool isActive;
	Coroutine fadeInCoroutine;
	Coroutine fadeOutCoroutine;

    public void FadeOut(float fadeTime)
    {
		// Stop current behaviour
		StopAllCoroutines();
		fadeOutCoroutine = StartCoroutine(FadeOutRoutine(fadeTime));
		isActive = false;
    }

    IEnumerator FadeOutRoutine(float fadeTime)
    {
		//unscaled wait
		float elapsed = 0;
		float perc = 0;

		SpriteRenderer sprite = GetComponent<SpriteRenderer>();

		float startAlpha = sprite.color.a;

		// Alpha follows the fraction of time passed, starting from the alpha the fade began with:
		// from 0.8 over 0.5 s, 0.25 s in gives 0.4. Each frame writes the previous frame's
		// fraction, so the step after the loop sets the exact end value.
		while(perc < 1.0f)
		{
			Color newColor = sprite.color;
			newColor.a = Mathf.Lerp(startAlpha, 0, perc);
			sprite.color = newColor;

			elapsed += Time.unscaledDeltaTime;
			perc = Mathf.Clamp01(elapsed / fadeTime);
			yield return null;
		}

		Color color = sprite.color;
		color.a = Mathf.Lerp(color.a, 0, perc);
		sprite.color = color;
    }

	public void FadeIn(float fadeTime, float alpha)
	{
		// Stop current behaviour
		StopAllCoroutines();
		fadeInCoroutine = StartCoroutine(FadeInRoutine(fadeTime, alpha));
		isActive = true;
	}

	IEnumerator FadeInRoutine(float fadeTime, float alpha)
	{
		//unscaled wait
		float elapsed = 0;
		float perc = 0;

		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		float startAlpha = sprite.color.a;
		// Fade-in switches the 3D Collider on when it starts; fade-out leaves it as it is.
		GetComponent<Collider>().enabled = true;
		
		while(perc < 1.0f)
		{
			Color newColor = sprite.color;
			newColor.a = Mathf.Lerp(startAlpha, alpha, perc);
			sprite.color = newColor;
			
			elapsed += Time.unscaledDeltaTime;
			perc = Mathf.Clamp01(elapsed / fadeTime);
			yield return null;
		}
		
		Color color = sprite.color;
		color.a = Mathf.Lerp(color.a, alpha, perc);
		sprite.color = color;
	}
}
