/*
 * Fills one row of an achievement list with an icon, a localized name and description, and either
 * the points value or a completed mark. setInformation is the only entry point. It looks up the
 * achievement by id through GooglePlayServicesHandler. When no achievement is found, only the icon
 * built from the passed texture is changed. A found achievement gets its texts from language ids
 * chosen by its id and its icon from PrefabsList. An unlocked one is also faded and marked
 * completed with a tick.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Language;
using Language.Components;

using GooglePlayGames.BasicApi;

public class AchievementContainer : MonoBehaviour {

	[SerializeField] Image _sprite;
	[SerializeField] Image _bg;
	[SerializeField] Text _name;
	[SerializeField] Text _description;
	[SerializeField] Text _points;
	/// <summary>
	/// Shown only when setInformation finds the achievement unlocked, and hidden when it is locked.
	/// </summary>
	[SerializeField] GameObject _tick;

	private string _stName;
	private string _stDescription;
	private string _stPoints;

	private static Dictionary<string, int> tm;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void setInformation(Texture2D pTexture,int pPoints, string pId)
	{
		if(pTexture != null)
		{
			// The rect covers the whole texture, so a 128x128 texture gives Rect(0,0,128,128); the
			// pivot (0,0) puts the sprite's origin at its bottom-left corner.
			Sprite tSprite = Sprite.Create(pTexture,new Rect(0f,0f,pTexture.width,pTexture.height),new Vector2(0f,0f));
			_sprite.sprite = tSprite;

		}

		// A null result skips everything below, so the name, description, points text and tick
		// keep whatever they showed before.
		Achievement achivement = GooglePlayServicesHandler.Instance.Achievements.getAchievement(pId);

		if(achivement!=null){
			
		// Ids not listed here leave the name and description texts as they were. The checkpoint
		// entries share one string pair and differ only by the tier argument.
		switch(achivement.Id){			
				
		case Common.IDAchievement_Checkpoint1:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements1",new object[] {"1"});
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements2",new object[] {"1"});
			break;
		case Common.IDAchievement_Checkpoint2:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements1",new object[] {"2"});
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements2",new object[] {"2"});
			break;
		case Common.IDAchievement_Checkpoint3:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements1",new object[] {"3"});
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements2",new object[] {"3"});
			break;
		case Common.IDAchievement_Checkpoint4:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements1",new object[] {"4"});
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements2",new object[] {"4"});
			break;
		case Common.IDAchievement_Checkpoint5:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements1",new object[] {"5"});
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements2",new object[] {"5"});
			break;

		// Distance entries write the name as fixed text instead of going through a language id;
		// only the description uses the language component, with the kilometre figure as its
		// argument.
		case Common.IDAchievement_Distance10Kms:			
			_name.text = "10 K";
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements3",new object[] {"10"});
			break;
		case Common.IDAchievement_Distance25Kms:
			_name.text = "25 K";
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements3",new object[] {"25"});
			break;
		case Common.IDAchievement_Distance50Kms:
			_name.text = "50 K";
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements3",new object[] {"50"});
			break;
		case Common.IDAchievement_Distance100Kms:
			_name.text = "100 K";
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements3",new object[] {"100"});
			break;
		case Common.IDAchievement_Distance500Kms:
			_name.text = "500 K";
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements3",new object[] {"500"});
			break;
		// These entries take no argument, so each uses its own pair of language ids.
		case Common.IDAchievement_FirstOvertake:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements4");
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements5");
			break;
		case Common.IDAchievement_ExtremeDie:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements6");
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements7");
			break;
		case Common.IDAchievement_BuyBike:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements8");
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements9");
			break;
		case Common.IDAchievement_ChangePaint:
			_name.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements10");
			_description.GetComponent<StringLanguageSettings>().SetIdString("txtAchievements11");
			break;
		}


			_stName = _name.ToString();
			_stDescription = _description.ToString ();
			_stPoints = pPoints.ToString();

			// This replaces any sprite built from pTexture above, so that texture stays on screen
			// only when the lookup returned null.
			_sprite.sprite = PrefabsList.Instance.GetAchievementImage (pId);

			if (achivement.IsUnlocked) {
				// Subtracting 0.5 from alpha turns a fully opaque 1 into 0.5. The subtraction is
				// relative, so a second call for an unlocked achievement on the same container
				// lowers it again, from 0.5 to 0.
				_sprite.color = _sprite.color - new Color (0f, 0f, 0f, 0.5f);
				_name.color = _name.color - new Color (0f, 0f, 0f, 0.5f);
				_points.color = _points.color- new Color (0f, 0f, 0f, 0.5f);
				_description.color = _description.color - new Color (0f, 0f, 0f, 0.5f);
				_bg.color = _bg.color - new Color (0f, 0f, 0f, 0.5f);

				// The points colour faded above is then replaced by opaque green, along with the
				// completed text.
				_points.text = LanguageSettings.GetString ("txtCompleted");
				_points.color = Color.green;
				_tick.SetActive (true);
			} else {
				// Locked entries show the points value and keep their colours unchanged.
				_points.text = pPoints.ToString ();
				_tick.SetActive(false);
			}
		}
	}

}
