/// <summary>
/// Banner kinds the ad wrapper loads.
/// </summary>
public enum BxBannerType
{
	Test = 0
}
