/*
 * Sets the end-of-race label by priority: wrecked, time up, challenge sent, win, otherwise lost. A
 * crash also shows the glass and fades out the glow.
 */
using Language.Components;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiFinishGame : MonoBehaviour
{
    #region SerializeFields

    [SerializeField]
    private StringLanguageSettings _text;
    [SerializeField]
    private GameObject _glass;
    [SerializeField]
    private Image _glow;

    #endregion SerializeFields

    #region MonoBehaviour

    void Start()
    {
        string text = string.Empty;
        Game game = Game.Instance;
        // The order of checks decides the label: a crash wins even when the timer has also reached
        // zero.
        if (game.getPlayerBikeController().Collided)
        {
            text = "lbl_wrecked";
            _glass.SetActive(true);
            _glow.gameObject.SetActive(true);
            StartCoroutine(iGlowAlpha());
        }
        else if (game.Timer == 0f)
        {
            text = "lbl_timeisup";
        }
        else if(Main.Instance.GhostBikeManager.SendChallenge)
        {

            text = "txtRaceFinished";
        }
        else if (game.getWinRace())
        {
            text = "lbl_race_win";
        }
        else
        {
            text = "lbl_race_lost";
        }
        _text.SetIdString(text);
    }

    void Update()
    {
    }
    #endregion // MonoBehaviour
    #region Corutines
    /// <summary>
    /// Glow alpha drops by one per scaled second, so from alpha 1 it takes about a second. While
    /// the time scale is zero it stops fading but keeps looping.
    /// </summary>
    private IEnumerator iGlowAlpha()
    {
        Color c = _glow.color;
        while (c.a > 0f)
        {
            c.a -= Time.deltaTime;
            _glow.color = c;
            yield return null;
        }
    }

    #endregion //Corutines
}
