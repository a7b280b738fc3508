/*
 * Shows a quest HUD with two panels, a countdown to a quest's expiration and a completion
 * percentage, and lets Escape pause play. Start hides both panels, caches the Game singleton and
 * calls init. Both init and GetQuestCallback act only when _initialized is true, and then start
 * RefreshInfo. RefreshInfo is a loop that rewrites both labels once per second from
 * _questExpiration and the most advanced quest's progress. DownloadImage loads an icon from a URL
 * into whichever panel it is given and shows that panel, and deactiveQuestContainers hides both
 * panels again five seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using GooglePlayGames.BasicApi.Quests;
using Language;

public class UiHudQuest : MonoBehaviour
{
    [SerializeField]
    [Header("Ends In:")]
    GameObject _endsInContainer;
    [SerializeField]
    private Text _endsInText;
    [SerializeField]
    private Image _endsInIcon;

    [SerializeField]
    [Header("Progress:")]
    GameObject _completedContainer;
    [SerializeField]
    private Text _completedText;
    [SerializeField]
    private Image _completedIcon;

    private Game _game;
    private bool _initialized;
    private IQuest _mostAdvancedQuest;
    private int _questRemaining;
    private IQuest _lessTimeQuest;
    private TimeSpan _questTime;
    private DateTime _questExpiration;
    private Quest _lessTimeBxQuest;
    private Quest _mostAdvancedBxQuest;

    private void Start()
    {
        // Both panels start hidden; only DownloadImage turns one on, and only until
        // deactiveQuestContainers fires five seconds later.
        _endsInContainer.SetActive(false);
        _completedContainer.SetActive(false);

        _questTime = TimeSpan.Zero;

        _game = Game.Instance;

        init();
    }

    void Update()
    {
        // Escape pauses only while in play and only when this HUD is the frontmost GUI, so a
        // dialog shown on top keeps the key for itself.
        if (_game.getGameState() == eGameState.play &&
        Input.GetKeyDown(KeyCode.Escape) &&
        GuiManager.Instance.getIsFrontGui(gameObject))
        {
            pressPause();
        }
    }

    public void pressPause()
    {
        // The state check makes repeated presses harmless, because only the play state moves to
        // pause.
        if (_game.getGameState() == eGameState.play)
        {
            _game.setGameState(eGameState.pause);
        }
    }

    /// <summary>
    /// Runs only once _initialized is set; both Aldero quests must be assigned by then or the
    /// icon lines fail.
    /// </summary>
    void init()
    {
        if (_initialized)
        {
            StartCoroutine(RefreshInfo());

            _completedIcon.sprite = _mostAdvancedBxQuest.IconSprite;
            _endsInIcon.sprite = _lessTimeBxQuest.IconSprite;
        }
    }

    /// <summary>
    /// The quest list is not read; when initialized, each call starts another RefreshInfo loop.
    /// </summary>
    public void GetQuestCallback(List<IQuest> _questList)
    {
        if (_initialized)
        {
            StartCoroutine(RefreshInfo());
        }
    }

    IEnumerator RefreshInfo()
    {
        while (true)
        {
            string timeString = string.Empty;

            // Remaining time is recomputed on every tick from the local clock rather than counted
            // down.
            _questTime = _questExpiration - DateTime.Now;

            // The two largest units are shown: 1 day 5 hours gives "1 D 5H", and 2 hours 30
            // minutes gives "2 H 30M". Once the expiration has passed, days and hours are not
            // positive, so the minutes-and-seconds branch is taken.
            if (_questTime.Days > 0)
            {
                timeString = _questTime.Days.ToString() + " D " + _questTime.Hours.ToString() + "H";
            }
            else if (_questTime.Hours > 0)
            {
                timeString = _questTime.Hours.ToString() + " H " + _questTime.Minutes.ToString() + "M";
            }
            else
            {
                timeString = _questTime.Minutes.ToString() + " M " + _questTime.Seconds.ToString() + "S";
            }

            _endsInText.text = LanguageSettings.GetString("txtEndsIn") + timeString;

            // A progress value of 0.5 prints as 50, followed by the percent sign and the localized
            // word.
            string completedString = (_mostAdvancedBxQuest.getProgress() * 100).ToString();
            _completedText.text = completedString + "% " + LanguageSettings.GetString("txtCompleted");

            yield return new WaitForSeconds(1);
        }
    }

    IEnumerator DownloadImage(string imageUrl, Sprite sprite, GameObject gameObject)
    {
        WWW www = new WWW(imageUrl);

        yield return www;

        if (www.error == null)
        {
            try
            {
                // The pivot sits at the texture centre, with 56 pixels per world unit.
                sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.one * 0.5f, 56f);

                // The parameter named gameObject picks the panel: the completed container gets the
                // completed icon, and any other object gets the ends-in icon.
                if (gameObject == _completedContainer)
                {
                    _completedIcon.sprite = sprite;
                }
                else//_endsInContainer
                {
                    _endsInIcon.sprite = sprite;
                }

                gameObject.SetActive(true);
                StartCoroutine(deactiveQuestContainers());
            }
            catch (Exception ex)
            {
                Debug.Log("IxviRo image download error: " + ex.ToString());
            }
        }
        // Runs whether or not the request reported an error.
        www.Dispose();
    }

    IEnumerator deactiveQuestContainers()
    {
        yield return new WaitForSeconds(5);

        _endsInContainer.SetActive(false);
        _completedContainer.SetActive(false);
    }
}
