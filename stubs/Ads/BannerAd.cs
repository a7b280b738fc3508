// Stand-in for the ads SDK's banner: only its position enum is used.
public class BannerAd
{
	public enum Position
	{
		TOP
	}
}
