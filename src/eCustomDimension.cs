/// <summary>
/// Analytics custom dimensions. The number is the dimension index sent to analytics (indices start
/// at 1); the name is part of the PlayerPrefs key of the last value sent.
/// </summary>
public enum eCustomDimension
{
	experiment_id = 1,
	bike = 2,
	driver = 3,
	camera = 4,
	rewarded_viewed = 5,
	friends_facebook = 6
}
