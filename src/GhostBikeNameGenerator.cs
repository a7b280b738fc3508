/*
 * Makes up an identity for bundled ghost opponents: a country code and a name in a matching
 * language. GetRandomCountryCode first rolls for a guest, then draws from bands weighted by the
 * inspector percentages. getFullName(string) maps the code to a language, and
 * getFullName(SystemLanguage) joins a random first and last name from that language's arrays.
 * Codes without a language, the guest code among them, get a numbered guest name. One instance is
 * kept in the static Instance, which the ghost manager calls.
 */
using UnityEngine;

public class GhostBikeNameGenerator : MonoBehaviour {

    [Header("Guest")]
    [SerializeField]
    private int GuestProbability = 15;

    [Header("Ingles")]
    [SerializeField]
    private string[] _usNames;
    [SerializeField]
    private string[] _usLastNames;
    [SerializeField]
    private int _usPercentage;

    [Header("Español")]
    [SerializeField]
    private string[] _esNames;
    [SerializeField]
    private string[] _esLastNames;
    [SerializeField]
    private int _esPercentage;

    [Header("Aleman")]
    [SerializeField]
    private string[] _deNames;
    [SerializeField]
    private string[] _deLastNames;
    [SerializeField]
    private int _dePercentage;

    [Header("Ruso")]
    [SerializeField]
    private string[] _ruNames;
    [SerializeField]
    private string[] _ruLastNames;
    [SerializeField]
    private int _ruPercentage;

    [Header("Portugues")]
    [SerializeField]
    private string[] _ptNames;
    [SerializeField]
    private string[] _ptLastNames;
    [SerializeField]
    private int _ptPercentage;

    [Header("Italiano")]
    [SerializeField]
    private string[] _itNames;
    [SerializeField]
    private string[] _itLastNames;
    [SerializeField]
    private int _itPercentage;

    [Header("Frances")]
    [SerializeField]
    private string[] _frNames;
    [SerializeField]
    private string[] _frLastNames;
    [SerializeField]
    private int _frPercentage;

    [Header("Indonesio")]
    [SerializeField]
    private string[] _inNames;
    [SerializeField]
    private string[] _inLastNames;
    [SerializeField]
    private int _inPercentage;

    private static GhostBikeNameGenerator s_instance = null;
    public static GhostBikeNameGenerator Instance
    {
        get
        {
            return GhostBikeNameGenerator.s_instance;
        }
        set
        {
            GhostBikeNameGenerator.s_instance = value;
        }
    }


    /// <summary>
    /// The first instance becomes Instance; any later one destroys its whole GameObject, not only
    /// this component.
    /// </summary>
    void Awake()
    {
        if (GhostBikeNameGenerator.s_instance == null)
        {
            GhostBikeNameGenerator.s_instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    void OnDestroy()
    {
        // Only the registered instance clears the static, so destroying a duplicate leaves the
        // first in place.
        if(GhostBikeNameGenerator.s_instance == this)
        {
            GhostBikeNameGenerator.s_instance = null;
        }
    }
   
	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    #region Name Methods

    /// <summary>
    /// Random.Range with ints excludes the top, so each index lands inside its array, but the
    /// arrays of the chosen language must not be empty. Languages without a case return an empty
    /// string.
    /// </summary>
    public string getFullName(SystemLanguage pLanguage)
    {
        string _NameToReturn = string.Empty;

        switch (pLanguage)
        {
            case SystemLanguage.English:
                {
                    _NameToReturn = _usNames[Random.Range(0, _usNames.Length)] + " " + _usLastNames[Random.Range(0, _usLastNames.Length)];
                    break;
                }

            case SystemLanguage.Spanish:
                {
                    _NameToReturn = _esNames[Random.Range(0, _esNames.Length)] + " " + _esLastNames[Random.Range(0, _esLastNames.Length)];
                    break;
                }
            case SystemLanguage.Portuguese:
                {
                    _NameToReturn = _ptNames[Random.Range(0, _ptNames.Length)] + " " + _ptLastNames[Random.Range(0, _ptLastNames.Length)];
                    break;
                }
            case SystemLanguage.Russian:
                {
                    _NameToReturn = _ruNames[Random.Range(0, _ruNames.Length)] + " " + _ruLastNames[Random.Range(0, _ruLastNames.Length)];
                    break;
                }
            case SystemLanguage.Italian:
                {
                    _NameToReturn = _itNames[Random.Range(0, _itNames.Length)] + " " + _itLastNames[Random.Range(0, _itLastNames.Length)];
                    break;
                }
            case SystemLanguage.French:
                {
                    _NameToReturn = _frNames[Random.Range(0, _frNames.Length)] + " " + _frLastNames[Random.Range(0, _frLastNames.Length)];
                    break;
                }
            case SystemLanguage.German:
                {
                    _NameToReturn = _deNames[Random.Range(0, _deNames.Length)] + " " + _deLastNames[Random.Range(0, _deLastNames.Length)];
                    break;
                }
            case SystemLanguage.Indonesian:
                {
                    _NameToReturn = _inNames[Random.Range(0, _inNames.Length)] + " " + _inLastNames[Random.Range(0, _inLastNames.Length)];
                    break;
                }
            default:
                {
                    break;
                }
        }

        return _NameToReturn;
    }

    public string GetRandomCountryCode()
    {
        // The guest check comes first, so the bands share only the remaining draws; "default" has
        // no case in getFullName(string) and so yields a guest name.
        if (Random.Range(0, 100) < GuestProbability)
        {
            return "default";
        }


        // The bands go in order us, es, pt, ru, it, fr, de; anything above their sum gives "in".
        // The draw is 1..100 and band edges use <=, so with us=40 the values 1..40 fall in the us band.
        var _Prob = Random.Range(1, 101);

        // With us 40, es 20 and pt 10, a draw of 65 is above 60 and within 70, so it lands in the
        // pt band and returns "br" or "pt".
        if (_Prob <= _usPercentage)
        {
            // Within a band each code is equally likely.
            string[] _countries = new string[] { "us", "do", "gb" };
            return _countries[Random.Range(0, _countries.Length)];
        }
        else if (_Prob > _usPercentage && _Prob <= _usPercentage + _esPercentage)
        {
            string[] _countries = new string[] {"ar", "bo", "cl", "co", "es", "hu", "ve", "mx"};
            return _countries[Random.Range(0, _countries.Length)];
        }
        else if (_Prob > _usPercentage + _esPercentage && _Prob <= _usPercentage + _esPercentage + _ptPercentage)
        {
            string[] _countries = new string[] { "br", "pt"};
            return _countries[Random.Range(0, _countries.Length)];
        }
        else if (_Prob > _usPercentage + _esPercentage + _ptPercentage && _Prob <= _usPercentage + _esPercentage + _ptPercentage + _ruPercentage)
        {
            return "ru";
        }
        else if (_Prob > _usPercentage + _esPercentage + _ptPercentage + _ruPercentage && _Prob <= _usPercentage + _esPercentage + _ptPercentage + _ruPercentage + _itPercentage)
        {
            return "it";
        }
        else if (_Prob > _usPercentage + _esPercentage + _ptPercentage + _ruPercentage + _itPercentage && _Prob <= _usPercentage + _esPercentage + _ptPercentage + _ruPercentage + _itPercentage + _frPercentage)
        {
            return "fr";
        }
        else if (_Prob > _usPercentage + _esPercentage + _ptPercentage + _ruPercentage + _itPercentage + _frPercentage && _Prob <= _usPercentage + _esPercentage + _ptPercentage + _ruPercentage + _itPercentage + _frPercentage + _dePercentage)
        {
            return "de";
        }
        else
        {
            return "in";
        }

    }

    public string getFullName(string pCountry)
    {
        string _NameToReturn = string.Empty;

        // The cases match the codes GetRandomCountryCode returns, grouped by the name list they
        // use.
        switch (pCountry)
        {
            case "us":
            case "do":
            case "gb":
                {
                    _NameToReturn = getFullName(SystemLanguage.English);
                    break;
                }

            case "ar":
            case "bo":
            case "cl":
            case "co":
            case "es":
            case "hu":
            case "ve":
            case "mx":
                {
                    _NameToReturn = getFullName(SystemLanguage.Spanish);
                    break;
                }

            case "br":
            case "pt":
                {
                    _NameToReturn = getFullName(SystemLanguage.Portuguese);
                    break;
                }

            case "ru":
                {
                    _NameToReturn = getFullName(SystemLanguage.Russian);
                    break;
                }

            case "it":
                {
                    _NameToReturn = getFullName(SystemLanguage.Italian);
                    break;
                }
            case "fr":
                {
                    _NameToReturn = getFullName(SystemLanguage.French);
                    break;
                }

            case "de":
                {
                    _NameToReturn = getFullName(SystemLanguage.German);
                    break;
                }

            case "in":
                {
                    _NameToReturn = getFullName(SystemLanguage.Indonesian);
                    break;
                }
            default:
                {
                    // The int Range 1000..10000 excludes 10000, so the number always has four
                    // digits, from 1000 to 9999.
                    _NameToReturn = "guest_" + Random.Range(1000, 10000);
                    break;
                }
        }

        return _NameToReturn;
    }

    #endregion

}
