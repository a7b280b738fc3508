/*
 * Base for parts whose stats grow linearly with upgrade level: the factor is 1 + coefficient ×
 * level, so coefficient 0.1 at level 3 gives 1.3.
 */
using UnityEngine;

public class Upgradeable
{
    protected int upgradeLevel;

    protected float coeficiente;

    public void upgrade(int pLevel, float pCoeficiente)
    {
        upgradeLevel = pLevel;
        coeficiente = pCoeficiente;
    }

    protected float upgradeFactor
    {
        get
        {
            return 1f + coeficiente * upgradeLevel;
        }
    }

    protected float maxUpgradeFactor
    {
        get
        {
            return 1f + coeficiente * Common.cMaxUpgrade;
        }
    }

    protected float nextUpgradeFactor
    {
        get
        {
            int upgradeval;
            // At Common.cMaxUpgrade the next level stays at the current one, so the next factor
            // equals the current factor.
            if (upgradeLevel == Common.cMaxUpgrade)
            {
                upgradeval = upgradeLevel;
            }
            else
            {
                upgradeval = upgradeLevel + 1;
            }
            return 1f + coeficiente * upgradeval;
        }
    }
}
