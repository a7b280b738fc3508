/*
 * Gives a pressed look to a set of sprite and mesh renderers by fading their colours toward
 * downColor on press and back on release, each over 0.1 seconds of unscaled time. Init, run from
 * Awake, records the start colours that both fades and ResetColor return to, and InitColors
 * replaces them. Only one fade runs at a time, because each press or release stops the previous
 * one. Disabling the object stops a running fade and snaps back to the start colours.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;

public class ButtonController : MonoBehaviour 
{

	[SerializeField] private SpriteRenderer[] spriteRenderers;
	[SerializeField] private MeshRenderer[] meshRenderers;
    [SerializeField] private Color downColor = Color.gray;

	private Color[] startSpriteColors;
	private Color[] startMeshColors;
	private bool _pressedDown = false;
	private Coroutine currentCoroutine;

	void Awake()
	{
		this.Init();
	}

    /// <summary>
    /// Empty inspector arrays fall back to every matching renderer in the children, inactive ones
    /// included. The current colours then become the start colours.
    /// </summary>
    public void Init()
    {
        if (spriteRenderers.Length < 1)
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
        if (meshRenderers.Length < 1)
            meshRenderers = GetComponentsInChildren<MeshRenderer>(true);
        startSpriteColors = new Color[spriteRenderers.Length];
        startMeshColors = new Color[meshRenderers.Length];
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            startSpriteColors[i] = spriteRenderers[i].color;
        }
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            startMeshColors[i] = meshRenderers[i].material.color;
        }
        _pressedDown = false;
    }

    /// <summary>
    /// Sets both the shown colour and the remembered start colour, so later fades return to this
    /// colour; Init must have run first to size the start arrays.
    /// </summary>
    public void InitColors(Color color)
    {
        if (spriteRenderers == null)
            return;
       
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].color = color;
            startSpriteColors[i] = color;
        }
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].material.color = color;
            startMeshColors[i] = color;
        }
    }

	/// <summary>
	/// Stops a fade cut short by disabling and snaps back, so the button is not left tinted when it
	/// is shown again.
	/// </summary>
	void OnDisable()
	{
		if (currentCoroutine != null)
		{
			this.StopCoroutine(currentCoroutine);
			ResetColor();
		}
	}

	private void OnButtonDown()
	{
        
		if (currentCoroutine != null)
		{
			this.StopCoroutine(currentCoroutine);
		}
		currentCoroutine = this.StartCoroutine(this.ChangeColorCoroutine(0.1f));
	}

	private void OnButtonUp()
	{
		if (currentCoroutine != null)
		{
			this.StopCoroutine(currentCoroutine);
		}
		currentCoroutine = this.StartCoroutine(this.ResetColorCoroutine(0.1f));
	}

	private IEnumerator ChangeColorCoroutine(float time)
	{
		float percent = 0;
		float elapsed = 0;
		// Each percent is applied before it is advanced, so the last tint may fall short of
		// downColor. At 60 frames per second over 0.1 seconds, the steps are about 0, 0.17, 0.33
		// and so on.
		while (percent <= 1.0f)
		{
			for (int i = 0; i < spriteRenderers.Length; i++)
			{
				spriteRenderers[i].color = Color.Lerp(startSpriteColors[i], downColor, percent);
			}
			for (int i = 0; i < meshRenderers.Length; i++)
			{
                meshRenderers[i].material.color = Color.Lerp(startMeshColors[i], downColor, percent);
			}
			yield return null;
			elapsed += Time.unscaledDeltaTime;
			percent = elapsed / time;
		}
	}

    void ResetColor()
    {
        for (int i = 0; i < spriteRenderers.Length; i++)
        {
            spriteRenderers[i].color =startSpriteColors[i];
        }
        for (int i = 0; i < meshRenderers.Length; i++)
        {
            meshRenderers[i].material.color =startMeshColors[i];
        }
    }

    private IEnumerator ResetColorCoroutine(float time)
	{
		float percent = 0;
		float elapsed = 0;
		while (percent <= 1.0f)
		{
			for (int i = 0; i < spriteRenderers.Length; i++)
			{
				spriteRenderers[i].color = Color.Lerp(downColor, startSpriteColors[i], percent);
			}
			for (int i = 0; i < meshRenderers.Length; i++)
			{
				meshRenderers[i].material.color = Color.Lerp(downColor, startMeshColors[i], percent);
			}
			yield return null;
			elapsed += Time.unscaledDeltaTime;
			percent = elapsed / time;
		}
		// After the loop every renderer gets exactly its start colour, since the last lerp step
		// may stop short of 1.
		for (int i = 0; i < spriteRenderers.Length; i++)
		{
			spriteRenderers[i].color = startSpriteColors[i];
		}
		for (int i = 0; i < meshRenderers.Length; i++)
		{
			meshRenderers[i].material.color = startMeshColors[i];
		}
		_pressedDown = false;
	}
}
