/*
 * Shows how many challenge notifications are waiting on the mode selection screen, and shows a
 * mask the first time. Start goes on only when challenge mode is active and the player is logged
 * in. It then chains three web service calls, each inside the previous callback: authenticate with
 * the local id, look up the player by that id, then fetch the count. A failed login or a null
 * player ends the chain, and nothing is shown.
 */
using VELMENIX.ChallangeMatchmaking.Model;
using Facebook.Unity;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;

using VELMENIX.Social.Model;

public class UiModeSelection_NotificationsCount : MonoBehaviour
{

    [SerializeField] private GameObject _challengesCountContainer;
    [SerializeField] private GameObject _challengesMask;
    [SerializeField] private Text _challengesCount;

    /// <summary>
    /// Cleared in OnDestroy and checked in the count callback, because the reply can arrive after
    /// this object has been destroyed.
    /// </summary>
    private bool _active = true;
    private ChallengesWebService _challengesWebService;

    void Start()
    {
        if (Main.Instance.GhostBikeManager.GetChallengeModeActive())
        {
            if (FacebookManagerRTTM.Instance.isPlayerLogged)
            {
                showChallengesNotice();
            }
        }
    }

    private void OnDestroy()
    {
        _active = false;
    }

    private void showChallengesNotice()
    {
        Debug.Log("showChallengesNotice");

        _challengesWebService = Main.Instance.ChallengesWebService;


        {
                var fbid = FacebookManagerRTTM.Instance.userLocalId;
            _challengesWebService.Authenticate(fbid, (bool logged) =>
            {
                if (logged)
                {

                        _challengesWebService.GetPlayerByFacebookId(fbid,
                            (VELMENIX.Social.Model.Player player) =>
                            {
                                if (player != null)
                                {
                                   _challengesWebService.GetNotifiactionsCount( (NotificationCount notification) =>
                                    {
                                        // A null reply or a count of zero leaves the badge hidden;
                                        // a count of 3 shows the container with the text "3".
                                        if (notification != null && notification.Count > 0 && _active)
                                        {

                                            _challengesCountContainer.SetActive(true);
                                            _challengesCount.text = "" + notification.Count;

                                            //if the challenge mask is going to be showed (only 1 first time)
                                            if (PlayerPrefs.GetInt("challengeMaskShown", 0) == 0)
                                            {
                                                // The flag is written before the mask is shown, so
                                                // the mask appears only while challengeMaskShown is
                                                // still 0 in PlayerPrefs.
                                                PlayerPrefs.SetInt("challengeMaskShown", 1);
                                                _challengesMask.SetActive(true);
                                            }
                                        }
                                    });

                            }


                        });
                   


                }

            });


        }
    }

}
