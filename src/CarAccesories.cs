/*
 * Holds a bike's shop data, meaning its price, upgrade lists per category and paint options, and
 * applies saved upgrades and paint. Start reads the bike type from CarController and loadUpgrades
 * passes the stored accessory level for speed, brake, handling and nitro to the matching
 * component, each with _UpgradeFactor. SetCarColor fades child materials toward a colour in a
 * coroutine over about two seconds of unscaled time. SetNewMaterials gives renderers cloned
 * materials and hands them to CurveMaterial. SetAlpha writes an _Alpha shader value to the cached
 * materials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarAccesories : MonoBehaviour {

    CarController _carController;

    eBike _carType;

    [SerializeField] Price _price;
    [SerializeField] List<Upgrade> _speedUpgrades;
    [SerializeField] List<Upgrade> _brakeUpgrades;
    [SerializeField] List<Upgrade> _handlingUpgrades;
    [SerializeField] List<Upgrade> _nitroUpgrades;

    [SerializeField] Price _PaintPrice;
    [SerializeField] List<Color> _paintsColors;
    [SerializeField] Color _defaultColor = Color.white;

    /// <summary>
    /// Coefficient passed to all four upgrade calls in loadUpgrades.
    /// </summary>
    [SerializeField] float _UpgradeFactor = 0.1f;
    
    [SerializeField] bool _debug=false;

    float time;
    MeshRenderer[] _meshes;
    SkinnedMeshRenderer _skinnedMesh;
    Material[] _skinnedMaterials;

    public List<Upgrade> SpeedUpgrades
    {
        get
        {
            return _speedUpgrades;
        }
    }
    public List<Upgrade> BrakeUpgrades
    {
        get
        {
            return _brakeUpgrades;
        }
    }
    public List<Upgrade> HandlingUpgrades
    {
        get
        {
            return _handlingUpgrades;
        }
    }
    public List<Upgrade> NitroUpgrades
    {
        get
        {
            return _nitroUpgrades;
        }
    }

    public Price Price
    {
        get
        {
            return _price;
        }
    }

    public Price PaintPrice
    {
        get
        {
            return _PaintPrice;
        }
        set
        {
            _PaintPrice = value;
        }
    }

    public List<Color> PaintsColors
    {
        get
        {
            return _paintsColors;
        }
        set
        {
            _paintsColors = value;
        }
    }

    public Color DefaultColor
    {
        get
        {
            return _defaultColor;
        }
    }

    // Use this for initialization
    void Start () {

        // Debug is forced off at runtime whatever the inspector holds.
        _debug = false;

        _carController = GetComponent<CarController>();
        _carType = _carController.getCarType();

        // Needs _carController and _carType, so it runs after they are set above.
        loadUpgrades();
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void loadUpgrades()
    {
        _carController.Engine.upgrade(Configuration.Instance.Bike.GetAccesory(_carType, eAccesory.Speed), _UpgradeFactor);
        _carController.BreakSystem.upgrade(Configuration.Instance.Bike.GetAccesory(_carType, eAccesory.Brake), _UpgradeFactor);
        _carController.Handling.upgrade(Configuration.Instance.Bike.GetAccesory(_carType, eAccesory.Handling), _UpgradeFactor);
        _carController.getNitro().upgrade(Configuration.Instance.Bike.GetAccesory(_carType, eAccesory.Nitro), _UpgradeFactor);
    }

    public void SetDefaultColor()
    {
        SetCarColor(_defaultColor);
    }

    public void SetCarColor(Color color)
    {
        // Returns at once; the colour is applied over the following frames.
        StartCoroutine(iSetCarColor(color));
    }

    IEnumerator iSetCarColor(Color color)
    {
        time = 1;
        yield return null;
        _meshes = GetComponentsInChildren<MeshRenderer>();
        time = 0;
        Color aux;
        while (time<1)
        {
            // Unscaled time at 0.5 per second ends the fade after about two seconds and keeps it
            // running when Time.timeScale is zero.
            time += Time.unscaledDeltaTime*0.5f;
            for (int i = _meshes.Length - 1; i >= 0; i--)
            {
                // Renderers that also carry a TextMesh are skipped, so text keeps its colour.
                if (_meshes[i].gameObject.GetComponent<TextMesh>() == null)
                {
                    aux = _meshes[i].material.color;
                    // Each frame lerps from the current colour by the growing time, so the colour
                    // reaches the target when time hits 1; new Color(r, g, b) sets alpha to 1.
                    _meshes[i].material.color = new Color(Mathf.Lerp(aux.r, color.r, time), Mathf.Lerp(aux.g, color.g, time), Mathf.Lerp(aux.b, color.b, time));
                }
            }
            _skinnedMesh = GetComponentInChildren<SkinnedMeshRenderer>();
            if (_skinnedMesh != null)
            {//personaje y bici
                // These materials are also cached for SetAlpha.
                _skinnedMaterials = _skinnedMesh.materials;
                // The loop stops before index 0, so that material is never recoloured.
                for (int i = _skinnedMaterials.Length - 1; i > 0; i--)
                {// el primer 0 es casco
                    aux = _skinnedMaterials[i].color;
                    _skinnedMaterials[i].color = new Color(Mathf.Lerp(aux.r, color.r, time), Mathf.Lerp(aux.g, color.g, time), Mathf.Lerp(aux.b, color.b, time));
                }
            }
            yield return null;
        }
        time = 0;
    }

    public void SetNewMaterials()
    {
        List<Material> originals= new List<Material>();
        List<Material> news= new List<Material>();
        List<Material> mesheMaterial = new List<Material>();

        _meshes = GetComponentsInChildren<MeshRenderer>();

        // Renderers whose material name matches one already cloned get that same clone, so each
        // distinct name is copied once.
        for (int i = _meshes.Length - 1; i >= 0; i--)
        {
            bool exist = true;
            if (originals.Count > 0)
            {
                for (int j = originals.Count - 1; j >= 0; j--)
                {
                    if (originals[j].name == (_meshes[i].material).name)
                    {
                        exist = false;
                        _meshes[i].material = news[j];
                    }
                }
            }
            if (exist)
            {
                // Copies the current material so later colour or alpha changes do not reach the
                // material it was copied from.
                Material nuevo = new Material(_meshes[i].material);
                originals.Add(_meshes[i].material);
                news.Add(nuevo);
                _meshes[i].material = nuevo;
            }
            mesheMaterial.Add(_meshes[i].material);
        }

        CurveMaterial cMTerial = GetComponent<CurveMaterial>();
        if (cMTerial != null)
        {
            // The array holds one entry per renderer, so a shared clone appears more than once.
            cMTerial.SetMaterials(mesheMaterial.ToArray());
        }
    }

    public void SetAlpha(float alpha)
    {
        // On the first call the caches are empty, so this call only fills them and alpha takes
        // effect from the next call.
        if (_meshes != null)
        {
            for (int i = _meshes.Length - 1; i >= 0; i--)
            {
                _meshes[i].material.SetFloat("_Alpha", alpha);
            }
        }
        else
        {
            _meshes = GetComponentsInChildren<MeshRenderer>();
        }

        if (_skinnedMaterials != null)
        {
            for (int i = _skinnedMaterials.Length - 1; i >= 0; i--)
            {
                _skinnedMaterials[i].SetFloat("_Alpha", alpha);
            }
        }
        else
        {
            SkinnedMeshRenderer skinned = GetComponentInChildren<SkinnedMeshRenderer>();
            if (skinned != null)
            {
                // Only the first SkinnedMeshRenderer found among the children is used.
                _skinnedMaterials = skinned.materials;
            }
        }
    }

}
