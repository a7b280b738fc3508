/*
 * Stores per-bike player choices and a few counters in Unity's PlayerPrefs. Keys are built from
 * the integer value of the bike enum, and of the accessory enum where one is involved, so each
 * bike keeps its own accessory indexes and color. The last-viewed bike is the only value held in
 * memory: it is never written to PlayerPrefs and starts at the enum's default in each new
 * instance.
 */
using UnityEngine;

public class BikeConfiguration {
    eBike _lastViewedBike;

    public BikeConfiguration() {
    }

    public eBike LastViewedBike {
        get {
            return _lastViewedBike;
        }

        set {
            _lastViewedBike = value;
        }
    }

    public eBike GetBike() {
            // An unsaved choice reads as 0 cast to eBike; SetCar writes this same key.
            return (eBike)PlayerPrefs.GetInt ("C", 0);
    }

    public void SetCar(eBike pType)	{
        PlayerPrefs.SetInt("C", (int)pType);
    }

    public int GetAccesory(eBike pType, eAccesory pAcc) {
                // The key is "C", the bike number, an underscore and the accessory number, so bike
                // 2 with accessory 3 uses "C2_3"; a missing key reads as index 0.
                return PlayerPrefs.GetInt ("C" + (int)pType + "_" + (int)pAcc, 0);
    }

    public void SetAccesory(eBike pType, eAccesory pAcc, int index) {
                PlayerPrefs.SetInt ("C" + (int)pType + "_" + (int)pAcc, index);
    }

    public Color GetCarColorRGB(eBike pType)
        {
            Color color = Color.white;
                // Each channel defaults to 0.7, so a bike that has never been colored reads as
                // light gray; alpha stays 1 from Color.white and is never stored.
                color.r = PlayerPrefs.GetFloat ("COLR" + (int)pType + "_", 0.7f);
                color.g = PlayerPrefs.GetFloat ("COLG" + (int)pType + "_", 0.7f);
                color.b = PlayerPrefs.GetFloat ("COLB" + (int)pType + "_", 0.7f);
                return color;
        }

    public void SetCarColorRGB(eBike pType, Color color)
    {
                PlayerPrefs.SetFloat ("COLR" + (int)pType + "_", color.r);
                PlayerPrefs.SetFloat ("COLG" + (int)pType + "_", color.g);
                PlayerPrefs.SetFloat ("COLB" + (int)pType + "_", color.b);
    }

    public bool GetDefaultColorSetted(eBike pType)
    {
                // The flag is stored as int 1 because PlayerPrefs has no bool; any other value
                // counts as false, and no method here resets it.
                return PlayerPrefs.GetInt ("DefaultColorSetted_" + (int)pType, 0) == 1;
    }

    public void SetDefaultColorSetted(eBike pType)
    {
                PlayerPrefs.SetInt ("DefaultColorSetted_" + (int)pType, 1);
    }

	public void SetFreeBikes(int i)
	{
		PlayerPrefs.SetInt("FreeBike", i);
	}

	public int GetFreeBikes()
	{
		return PlayerPrefs.GetInt("FreeBike", 0);
	}

	public void SetFreeDrivers(int i)
	{
		PlayerPrefs.SetInt("keyFreeDriver", i);
	}

	public int GetFreeDrivers()
	{
		return PlayerPrefs.GetInt("keyFreeDriver", 0);
	}

	public void SetLives(int i)
	{
		PlayerPrefs.SetInt("Lives", i);
	}

	public int GetLives()
	{
		return PlayerPrefs.GetInt("Lives", 0);
	}
}
