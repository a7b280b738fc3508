/*
 * Places a name and flag marker over the opponent bike on screen, driven by the player-to-opponent
 * distance along z. Start fills in the opponent's name, plus either a friend avatar in challenge
 * play or a country flag, when the opponent has a GhostBikeController. Each frame, Update projects
 * a point above the opponent into screen space, smooths it, and switches between a shrinking
 * detailed view and a basic view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyInfo : MonoBehaviour 
{
	[SerializeField] private string _flagsFolder;
	[SerializeField] private GameObject _detailedView;
	[SerializeField] private GameObject _basicView;
	[SerializeField] private float _viewDistance;
	[SerializeField] private float _scaleDistance;


	[SerializeField] private Image _flag;
	[SerializeField] private Image _distantPos;
	[SerializeField] private Image _flagProgressBar;
	[SerializeField] private Text _name;

  private GameObject _playerBike;
  private GameObject _oponentBike;

  private Camera cam;

  Vector3 _oponentPosition;

  Vector3 _lastScreendpos = Vector3.zero;

  // Use this for initialization
  void Start () {
    cam = GameObject.FindObjectOfType<Camera>();
    _basicView.SetActive(false);
    _detailedView.SetActive(true);
    _playerBike = Game.Instance.getPlayerBikeController().gameObject;

    var playChallenge = Main.Instance.GhostBikeManager.PlayChallenge;
    _oponentBike = Game.Instance.getOpponentBikeController().gameObject;

    GhostBikeController ghostBikeController = _oponentBike.GetComponent<GhostBikeController>();

    if (ghostBikeController != null)
    {
      SetName(ghostBikeController.GetGhostBike().PlayerName);

      if(playChallenge)
      {
        SetAvatar(Main.Instance.GhostBikeManager.FriendAvatar);
      }
      else
      {
        SetCountry(ghostBikeController.GetGhostBike().Country);
      }
    }
	}
	
	// Update is called once per frame
	void Update () {
    if(_playerBike != null && _oponentBike != null)
    {
      // An opponent behind the player hides both views; the final else-branch re-enables the
      // detailed view once the opponent is ahead again.
      if (_oponentBike.transform.position.z < _playerBike.transform.position.z)
      {
        _detailedView.SetActive(false);
        _basicView.SetActive(false);
      }
      else
      {
        float distanceFromPlayer = Mathf.Abs(_oponentBike.transform.position.z - _playerBike.transform.position.z);
        Vector3 viewPos = _oponentBike.transform.position;
        // The marker rises with distance, e.g. 10 units ahead gives 1.8 + 0.8 = 2.6 above the
        // bike.
        viewPos.y = viewPos.y + 1.8f + 0.08f * distanceFromPlayer;
        Vector3 screenpos = cam.WorldToScreenPoint(viewPos);

        // Vector3.zero marks that no position has been stored yet, so the first frame starts
        // without a lerp from the origin.
        if(_lastScreendpos == Vector3.zero)
        {
          _lastScreendpos = screenpos;
        }

        // Moving 10% toward the target each frame smooths jitter; z is left unsmoothed.
        screenpos.x = Mathf.Lerp(_lastScreendpos.x, screenpos.x, 0.1f);
        screenpos.y = Mathf.Lerp(_lastScreendpos.y, screenpos.y, 0.1f);

        _lastScreendpos = screenpos;

        transform.position = screenpos;

        if (_detailedView.activeSelf)
        {
          if (distanceFromPlayer > _scaleDistance)
          {
            if (distanceFromPlayer < _viewDistance)
            {
              // Scale falls linearly from 1 at _scaleDistance to 0 at _viewDistance, e.g. with 10
              // and 50, a distance of 30 gives 20/40 = 0.5; closer than _scaleDistance the last
              // scale is kept.
              float scale = (_viewDistance - distanceFromPlayer) / (_viewDistance - _scaleDistance);
              _detailedView.transform.localScale = new Vector3(scale, scale, 1);
            }
            else
            {
              _detailedView.SetActive(false);
              _basicView.SetActive(true);
              //deactivate
            }
          }
        }
        else if (_basicView.activeSelf)
        {
          if (distanceFromPlayer < _viewDistance)
          {
            _detailedView.SetActive(true);
            _basicView.SetActive(false);
            //activate
          }
        }
        else
        {
          _detailedView.SetActive(true);
        }
      }
    }
	}

  public void SetName(string name)
  {
    _name.text = name;
  }

  void SetCountry(string country)
  {
    // Looks for a sprite named after the country in the flags folder under Resources, falling back
    // to the default sprite when none loads.
    Sprite countryFlag = Resources.Load<Sprite>(_flagsFolder + "/" + country);

    if(countryFlag == null)
    {
      countryFlag = Resources.Load<Sprite>(_flagsFolder + "/default");
    }

    _flag.sprite = countryFlag;
    _distantPos.sprite = countryFlag;
    _flagProgressBar.sprite = countryFlag;
  }

  void SetAvatar(Sprite avatar)
  {
    if (avatar != null)
    {
      _flag.sprite = avatar;
      _distantPos.sprite = avatar;
      _flagProgressBar.sprite = avatar;
    }
    else
    {
      Sprite countryFlag = Resources.Load<Sprite>(_flagsFolder + "/default");

      _flag.sprite = countryFlag;
      _distantPos.sprite = countryFlag;
      _flagProgressBar.sprite = countryFlag;
    }
  }
}
