/*
 * Loading overlay with a spinning wheel, optional tips and an ad warning. Start hides the warning
 * and starts a coroutine that waits for LanguageSettings to initialize. The coroutine then shows
 * the loading text, and shows the ad warning only if ads are enabled and SetTips has not turned
 * the tips on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UILoading : MonoBehaviour {

	[SerializeField] private GameObject adWarning;
    [SerializeField] private GameObject _tips;
    [SerializeField] private Text loadingText;
    [SerializeField] private Image loadingWheel;

	private string _loadingText;
	private int _loadingPoints;
    private float _counter; 
    private float _animTime = 1f;

    public void SetTips() {
        _tips.SetActive(true);
    }

    #region MonoBehaviour

    void Start() {
        adWarning.SetActive(false);
        StartCoroutine(ActivateTexts());
	}

    void Update()
    {
        // Turns 1 degree per frame, so spin speed depends on frame rate.
        loadingWheel.rectTransform.Rotate(0, 0, -1);
    }

    #endregion

    public void DisableAdWarning()
    {
        adWarning.SetActive(false);
    }

    IEnumerator ActivateTexts() {
        while (!Language.LanguageSettings.initialized) {
            yield return null;
        }
        if (loadingText != null) {
            loadingText.gameObject.SetActive(true);
        }
        adWarning.SetActive(Configuration.Instance.GetAdsEnabled() && !_tips.activeSelf);
    }
}
