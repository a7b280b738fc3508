/*
 * Scales a serialized base brake force by the upgrade factor; getLevel equals breakForce, while
 * the max and next levels apply the higher factors to the same base.
 */
using UnityEngine;

[System.Serializable]
public class BreakSystem : Upgradeable
{
    [SerializeField]
    private float _breakForce;

    public float breakForce
    {
        get
        {
            return _breakForce * upgradeFactor;
        }
    }

    public float getLevel()
    {
        return _breakForce * upgradeFactor;
    }

    public float getMaxLevel()
    {
        return _breakForce * maxUpgradeFactor;
    }

    public float getNextLevel()
    {
        return _breakForce * nextUpgradeFactor;
    }
}
