using Language.Components;
using UnityEngine;
using UnityEngine.UI;

public class LevelBar : MonoBehaviour
{
	[SerializeField]

	private float _minLevel;

	[SerializeField]

	private float _maxLevel;

	[SerializeField]

	private Image _imgLevel;

	[SerializeField]

	private Image _imgNextLevel;

	[SerializeField]

	private Image _imgMaxLevel;

	[SerializeField]

	private StringLanguageSettings _text;

	private float width;

	public float MaxLevel
	{
		get
		{
			return _maxLevel;
		}
		set
		{
			_maxLevel = value;
		}
	}

	public float MinLevel
	{
		get
		{
			return _minLevel;
		}
		set
		{
			_minLevel = value;
		}
	}

	private void Start()
	{
		width = _imgLevel.rectTransform.sizeDelta.x;
	}

	private void Update()
	{
	}

	public void setLevel(float pCarLevel, float pMaxCarLevel, float pNextLevel, float pMaxLevelStat)
	{
		float num = pMaxCarLevel * width / pMaxLevelStat;
		float x = pCarLevel * num / pMaxCarLevel;
		_imgLevel.rectTransform.sizeDelta = new Vector2(x, _imgLevel.rectTransform.sizeDelta.y);
		x = pNextLevel * num / pMaxCarLevel;
		_imgNextLevel.rectTransform.sizeDelta = new Vector2(x, _imgNextLevel.rectTransform.sizeDelta.y);
		_imgMaxLevel.rectTransform.sizeDelta = new Vector2(num, _imgMaxLevel.rectTransform.sizeDelta.y);
		float arg = pCarLevel / pMaxLevelStat * 10f;
		_text.SetAttribute(arg.ToString("n1"));
	}
}
