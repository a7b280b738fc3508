/*
 * Draws a car stat as three bar images (current, next and maximum level) and a 0 to 10 rating
 * text. The full width is read from the level image in Start, so calling setLevel before Start
 * gives zero widths.
 */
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
		// With width 300, pMaxCarLevel 8 and pMaxLevelStat 10, the max bar is 240; car level 4
		// gives 120, next level 5 gives 150, and the text reads 4.0.
		float maxLevelWidth = pMaxCarLevel * width / pMaxLevelStat;
		float x = pCarLevel * maxLevelWidth / pMaxCarLevel;
		_imgLevel.rectTransform.sizeDelta = new Vector2(x, _imgLevel.rectTransform.sizeDelta.y);
		x = pNextLevel * maxLevelWidth / pMaxCarLevel;
		_imgNextLevel.rectTransform.sizeDelta = new Vector2(x, _imgNextLevel.rectTransform.sizeDelta.y);
		_imgMaxLevel.rectTransform.sizeDelta = new Vector2(maxLevelWidth, _imgMaxLevel.rectTransform.sizeDelta.y);
		float levelOutOfTen = pCarLevel / pMaxLevelStat * 10f;
		// The "n1" format gives one decimal place with culture-dependent separators.
		_text.SetAttribute(levelOutOfTen.ToString("n1"));
	}
}
