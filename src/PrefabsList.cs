/*
 * Looks up prefabs and sprites for the game. Roads, AI cars and effects come from inspector
 * arrays, while bikes, drivers, GUIs and the SpriteLists prefab are loaded from Resources on first
 * request and cached. Each getter checks its cache before loading, so repeated calls return the
 * same loaded asset. UnloadAssets empties every cache and asks Unity to free unreferenced assets,
 * after which the getters load everything again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabsList : MonoBehaviour {


    /// <summary> List of Prefabs.</summary>
    public static PrefabsList Instance {
         get {
             if ( _instance == null )
             {
                 _instance = GameObject.FindObjectOfType<PrefabsList>();
             }
             return _instance;
         }
    } private static PrefabsList _instance;


    List<GameObject> _guis = new List<GameObject>();

    private SpriteLists _spriteLists;

	List<GameObject> _bikes = new List<GameObject>();
	List<GameObject> _drivers = new List<GameObject>();

    [SerializeField] GameObject[] _Roads;
    [SerializeField] GameObject[]IACars;
    [SerializeField] GameObject _DrunkDriver;
    [SerializeField] GameObject CarNitroFlames;
    [SerializeField] GameObject VelEffect;
    public GameObject DrunkDriver{
        get{return _DrunkDriver;}
    }

    public GameObject[] getIACarsList()
    {
    	return IACars;
    }

	public GameObject getIACar(eIAcar type)
    {
		GameObject result = null;
    	// Scans the whole array, so if several cars share a type the last one wins; returns null
    	// when none matches.
    	for(int i=0; i<IACars.Length;i++)
        {
    		if(IACars[i].GetComponent<IACarController>().Type == type)
            {
    			result =  IACars[i];
    		}
    	}

    	return result;
    }
    public GameObject getRandomRoad(eRoadType pType)
    {       

        int rnd;
        GameObject result = null;
        List <RoadTypeEnvironment> pListAux = new List<RoadTypeEnvironment>();
        foreach (GameObject obj in _Roads)
        {
            RoadTypeEnvironment aux = obj.GetComponent<RoadTypeEnvironment>();
            if (aux.getEnvironment() == pType)
            {
                pListAux.Add(aux);
            }
        }
        // Random.Range excludes the count, so each matching road has an equal chance; with no road
        // of pType the list is empty and indexing it throws ArgumentOutOfRangeException.
        rnd = UnityEngine.Random.Range(0, pListAux.Count);
        result = pListAux[rnd].gameObject;      

        return result;
    }

    public List<GameObject> getBikes()
    {
    				// load all bikes si no ya estan loadados
    				if(_bikes.Count < 15){
    					// A cache holding fewer than 15 entries calls getBike for eBike values 0
    					// to 14; getBike loads only the ones that are missing, so cached bikes are
    					// not loaded twice.
    					for(int i=0; i<15;i++)
    			        {
    			    		getBike((eBike)i);
    			    	}
    				}

    	return _bikes;
    }

	public GameObject getBike(eBike pType)
    {
		GameObject result = null;

    	for(int i=0; i<_bikes.Count;i++)
        {
    		if(_bikes[i].GetComponent<CarController>().getCarType() ==  pType)
            {
    			result = _bikes[i];
    		}
    	}

    	if(result == null)
        {

    		// The resource path uses the enum member's name, so each eBike value needs a prefab
    		// named Moto followed by that name under Resources/Bikes.
    		result = (GameObject)Resources.Load("Bikes/Moto"+pType);
		    _bikes.Add(result);
        }

    	return result;
    }
	public List<GameObject> getDrivers()
    {
    				// load all drivers si no ya estan loadados
    				if(_drivers.Count < 5){
    					// Works the same way as getBikes, for eDriver values 0 to 4, loading each
    					// from Resources/Drivers under its enum name.
    					for(int i=0; i<5;i++)
    			        {
    			    		getDriver((eDriver)i);
    			    	}
    				}

    	return _drivers;
    }

	public GameObject getDriver(eDriver pType)
    {
		GameObject result = null;

    	for(int i=0; i<_drivers.Count;i++)
        {
    		if(_drivers[i].GetComponent<CarDriver>().DriverType ==  pType)
            {
    			result = _drivers[i];
    		}
    	}

    	if(result == null){

    		result = (GameObject)Resources.Load("Drivers/"+pType);
		    _drivers.Add(result);
        }

    	return result;
    }

    public GameObject getVelocityEffect(){
    	return VelEffect;
    }

    public GameObject getGui(string pName)
    {
        GameObject pGui = null;

        for (int i = 0; i < _guis.Count; i++)
        {
            // GUIs are matched by GameObject name, which for a loaded prefab is its asset name, so
            // pName both finds the cached entry and names the file under Resources/Ui.
            if (_guis[i].name == pName)
            {
                pGui = _guis[i];
            }
        }

        if (pGui == null)
        {
            pGui = (GameObject)Resources.Load("Ui/" + pName);

            _guis.Add(pGui);
        }

        return pGui;
    }

    public Sprite GetAchievementImage(string pName){
        if(_spriteLists==null){
            // The SpriteLists prefab is loaded once and shared by the achievement and bike icon
            // getters until UnloadAssets clears it.
            _spriteLists = ((GameObject)Resources.Load("SpriteLists")).GetComponent<SpriteLists>();
        }
        foreach(Sprite sprite in _spriteLists.AchievementsImages){
            if(sprite.name == pName){
                return sprite;
            }
        }
        return null;
    }

    public List<sMotoImage> GetBikeIcons(){
        if(_spriteLists==null){
            _spriteLists = ((GameObject)Resources.Load("SpriteLists")).GetComponent<SpriteLists>();
        }
        return _spriteLists.BikeIcons;
    }

    public Sprite GetBikeIcon(eBike type){
        Sprite result = null;
        foreach(sMotoImage image in GetBikeIcons()){
            if(image.type == type){
                result = image.image;
            }
        }
        return result;
    }

    public void UnloadAssets(){
        // desloadar todo 
        for (int i = _guis.Count - 1; i >= 0; i--)
        {
            _guis.RemoveAt(i);
        }

        for (int i = _bikes.Count -1; i >= 0; i--)
        {
            _bikes.RemoveAt(i);
        }
        for (int i = _drivers.Count -1; i >= 0; i--)
        {
            _drivers.RemoveAt(i);
        }

        _spriteLists = null;

        // The caches and _spriteLists are cleared first, so this object no longer holds references
        // to those assets when Unity unloads unused assets.
        Resources.UnloadUnusedAssets();
    }

}
