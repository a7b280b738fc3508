using UnityEngine;

/// <summary>
/// A quest shown on the HUD: its icon and how far the player has got, as a count towards a goal.
/// </summary>
public class Quest
{
	private Sprite _iconSprite;
	private float _current;
	private float _goal;

	public Quest(Sprite iconSprite, float current, float goal)
	{
		_iconSprite = iconSprite;
		_current = current;
		_goal = goal;
	}

	public Sprite IconSprite { get { return _iconSprite; } }

	/// <summary> The share done, 0..1.</summary>
	public float getProgress()
	{
		if (_goal <= 0.0f)
			return 0.0f;
		return Mathf.Clamp01(_current / _goal);
	}
}
