/*
 * Provides the upgrade-scaled top lateral speed that CarController.Turn steers toward, plus a
 * steering acceleration that is not scaled and can be set from outside. The level getters report
 * that top lateral speed at the current, maximum and next upgrade.
 */
using UnityEngine;

[System.Serializable]
public class Handling : Upgradeable
{
    [SerializeField]
    private float _handlingMaxSpeed = 5f;

    [SerializeField]
    private float _handlingAcceleration = 1f;

    public float HandlingMaxSpeed
    {
        get
        {
            return _handlingMaxSpeed * upgradeFactor;
        }
    }

    public float HandlingAcceleration
    {
        get
        {
            return _handlingAcceleration;
        }
        set
        {
            _handlingAcceleration = value;
        }
    }

    public float getLevel()
    {
        return _handlingMaxSpeed * upgradeFactor;
    }

    public float getMaxLevel()
    {
        return _handlingMaxSpeed * maxUpgradeFactor;
    }

    public float getNextLevel()
    {
        return _handlingMaxSpeed * nextUpgradeFactor;
    }
}
