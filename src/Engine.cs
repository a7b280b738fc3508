/*
 * Models the engine as an upgrade-scaled force and rev limit over a set of gear ratios. RPM comes
 * from forward speed through the wheel circumference and the current gear ratio, ShiftGears picks
 * a gear from that RPM, and the force falls off as RPM climbs. WheelRatio must be set before
 * SetMaxKPH or CalcEngineRPM are used.
 */
using UnityEngine;

[System.Serializable]
public class Engine : Upgradeable
{
    [SerializeField]
    private float _force;

    [SerializeField]
    private float _maxRPM;

    public float[] gearRatios;

    public int currentGear;

    public float RPM;

    public float minRPM;

    private float _wheelRatio;

    private float _nitroForce;

    public float NitroFactor
    {
        set
        {
            _nitroForce = value;
        }
    }

    public float OriginalMaxRPM
    {
        get
        {
            return _maxRPM;
        }
    }

    public float maxRPM
    {
        get
        {
            return _maxRPM * upgradeFactor * (1 + _nitroForce);
        }
    }

    public float force
    {
        get
        {
            return _force * upgradeFactor;
        }
    }

    public float WheelRatio
    {
        set
        {
            _wheelRatio = value;
        }
    }

    public float getLevel()
    {
        return _maxRPM * upgradeFactor * GetWheelGearRatioKMH();
    }

    public float getMaxLevel()
    {
        return _maxRPM * maxUpgradeFactor * GetWheelGearRatioKMH();
    }

    public float getNextLevel()
    {
        return _maxRPM * nextUpgradeFactor * GetWheelGearRatioKMH();
    }

    /// <summary>
    /// At 20 m/s with a 2 m circumference the wheel turns 10 times per second, or 600 rpm, which
    /// gives 1800 engine rpm with a ratio of 3.
    /// </summary>
    public float CalcEngineRPM(int gearIndex, float velMS)
    {
        float rpsWheel = velMS / _wheelRatio;
        float rpmWheel = rpsWheel * 60f;
        float rpmEngine = rpmWheel * gearRatios[gearIndex];
        return rpmEngine;
    }

    /// <summary>
    /// At or above the limit it takes the lowest-index gear whose RPM falls below the limit; at or
    /// below minRPM it takes the highest-index gear that stays above minRPM. If no gear fits,
    /// currentGear is left unchanged.
    /// </summary>
    public void ShiftGears(float velMS)
    {
        if (RPM >= maxRPM)
        {
            for (int i = 0; i < gearRatios.Length; i++)
            {
                if (CalcEngineRPM(i, velMS) < maxRPM)
                {
                    currentGear = i;
                    GameMessenger.Broadcast(GameMessageType.shiftGear);
                    return;
                }
            }
        }

        if (RPM <= minRPM)
        {
            for (int i = gearRatios.Length - 1; i >= 0; i--)
            {
                if (CalcEngineRPM(i, velMS) > minRPM)
                {
                    currentGear = i;
                    GameMessenger.Broadcast(GameMessageType.shiftGear);
                    return;
                }
            }
        }
    }

    public float GetMaxKPH()
    {
        float kmh = maxRPM / gearRatios[gearRatios.Length - 1] * _wheelRatio * 60f * 0.001f;

        return kmh;
    }

    public void SetMaxKPH(float pMaxKPH)
    {
        // Computes the top gear's speed at maxRPM in km/h (rpm ÷ ratio × circumference × 60 ÷
        // 1000), then scales every ratio so that the top gear at maxRPM reaches pMaxKPH.
        float kmh = maxRPM / gearRatios[gearRatios.Length - 1] * _wheelRatio * 60f * 0.001f;
        float coef = kmh / pMaxKPH;

        for (int i = 0; i < gearRatios.Length; i++)
        {
            gearRatios[i] = gearRatios[i] * coef;
        }
    }

    public float getInstantForce()
    {
        // The force multiplier falls from 1 at minRPM to 0.35 at maxRPM. Mathf.Lerp clamps t, so
        // outside that range it stays at the nearer end.
        float rpmFactor = Mathf.Lerp(1f, 0.35f, ((RPM - minRPM) / (maxRPM - minRPM)));
        return rpmFactor * force;
    }

    private float GetWheelGearRatioKMH()
    {
        // km/h per engine rpm in the top gear, so the level getters return top speed at the given
        // upgrade.
        float kmh = _wheelRatio / gearRatios[gearRatios.Length - 1] * 60f * 0.001f;

        return kmh;
    }
}
