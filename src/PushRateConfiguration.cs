/*
 * Controls the rating prompt: it may show from the fifth game counted by this instance, unless
 * setRatedInSession marked it for this session or setIsRatePushed has stored the flag in
 * PlayerPrefs.
 */
using UnityEngine;

public class PushRateConfiguration
{

    private int _gamesCount;
    private bool _isRateInSession;

    public bool getIsRatePushed()
    {
        return PlayerPrefs.GetInt("IsRatePushed") == 1;
    }

    public void setIsRatePushed()
    {
        PlayerPrefs.SetInt("IsRatePushed", 1);
    }

    public void addGamePlayed()
    {
        _gamesCount++;
    }

    public bool getCanShowRate()
    {
        return _gamesCount > 4 && !_isRateInSession && !getIsRatePushed();
    }

    public void setRatedInSession(bool pValue)
    {
        _isRateInSession = pValue;
    }
}
