/*
 * Tracks nitro charge. It starts at getMaxCarga, drains one unit per second while the assigned
 * Inputer's nitro flag is set, and gives a NitroForce of 0.5 with the flame effect shown while
 * charge remains. When charge is empty or nitro is not pressed, the force is 0 and the flame is
 * hidden. Overtake messages from GameMessenger refill charge, and the maximum grows with the level
 * set by upgrade. The Inputer must be assigned before the first Update reads it.
 */
using UnityEngine;

public class BikeNitro : MonoBehaviour {

    [SerializeField] float _maxCarga;
    [SerializeField] GameObject _flameEffect;
    float _carga;
    float _nitroForce;
    Inputer _inputer;

    public float Carga
    {
        get
        {
            return _carga;
        }
    }

    public Inputer Inputer
    {
        set
        {
            _inputer = value;
        }
    }

    public float NitroForce
    {
        get
        {
            return _nitroForce;
        }
    }

    void Start()
    {
        // The charge starts full at whatever upgrade level is set when Start runs; a later upgrade
        // does not refill it.
        _carga = getMaxCarga();
        GameMessenger.AddListener(GameMessageType.overtake, OnOvertake);
    }

    void OnDestroy()
    {
        GameMessenger.RemoveListener(GameMessageType.overtake, OnOvertake);
    }

    void Update()
    {
        if (_inputer.nitro)
        {
            _carga -= Time.deltaTime;
            // Clamping to zero sends an empty tank to the branch that turns the force and flame
            // off.
            if (_carga < 0) _carga = 0;

            if (_carga > 0)
            {
                _nitroForce = 0.5f;
                if (_flameEffect.activeSelf == false)
                    _flameEffect.SetActive(true);
            }
            else
            {
                _nitroForce = 0f;
                if (_flameEffect.activeSelf == true)
                    _flameEffect.SetActive(false);
            }
        }
        else
        {
            _nitroForce = 0;
            if (_flameEffect.activeSelf == true)
                _flameEffect.SetActive(false);
        }
    }

    void OnOvertake(int i)
    {
        // Each overtake count adds 10% of the maximum; with a maximum of 4 and i = 2, the charge
        // rises by 0.8, capped at the maximum on the next line.
        _carga += 0.1f * getMaxCarga() * i;
        if (_carga > getMaxCarga()) _carga = getMaxCarga();
    }

    protected int upgradeLevel = 0;

    protected float coeficiente;

    public float getMaxCarga ()
    {
        // For example, _maxCarga 5 at upgradeLevel 2 gives 5 × 3 = 15.
        return _maxCarga * upgradeFactor;
    }

    public float getLevel()
    {
        return _maxCarga * upgradeFactor;
    }

    public float getMaxLevel()
    {
        return _maxCarga * maxUpgradeFactor;
    }

    public float getNextLevel()
    {
        return _maxCarga * nextUpgradeFactor;
    }

    protected float upgradeFactor // int incremental
    {
        get
        {
            return upgradeLevel + 1;
        }
    }

    protected float maxUpgradeFactor
    {
        get
        {
            return 4f;
        }
    }

    protected float nextUpgradeFactor
    {
        get
        {
            int idx;
            // Level 3 returns the same factor, 4, as maxUpgradeFactor; level 1 gives 3.
            if (upgradeLevel == 3)
                idx = upgradeLevel;
            else
                idx = upgradeLevel + 1;

            return idx + 1;
        }
    }

    public void upgrade(int pLevel, float pCoeficiente)
    {
        upgradeLevel = pLevel;
        coeficiente = pCoeficiente;
    }
}
