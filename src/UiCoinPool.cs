/*
 * Round-robin pool of coin labels; the first instance to start becomes Instance.
 */
using UnityEngine;

public class UiCoinPool : MonoBehaviour
{
    public static UiCoinPool Instance;


    public UiCoinBoost[] coinBoosts;

    int cursor = 0;

    // Use this for initialization
    void Start()
    {
        if(Instance == null)
        {
            Instance = this;
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Tries at most three slots, starting at the cursor, and uses the first one whose coin is
    /// inactive. The cursor moves past every slot tried and wraps; with 4 slots and a cursor of 3,
    /// it tries 3, 0 and 1. If all three are busy, nothing is shown.
    /// </summary>
    public void ShowCoins(int amount, Vector3 pos)
    {
        #region more safecode
        bool coinFound = false;

        int tryAttempts = 0;

        while (!coinFound && tryAttempts < 3)
        {
            if (coinBoosts[cursor].coin.activeSelf == false)
            {
                coinBoosts[cursor].Show(amount, pos);
                coinFound = true;
            }

            cursor++;
            tryAttempts++;
            if (cursor == coinBoosts.Length)
                cursor = 0;
            
        }

        #endregion
    }
}
