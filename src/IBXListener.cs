/// <summary>
/// Told by IxviRo when an ad closes, by the moment it was shown at.
/// </summary>
public interface IBXListener
{
	void onAdLoadClosed();
	void onAdWinClosed();
	void onAdLoseClosed();
	void onAdExitClosed();
	void onAdRewardedClosed(bool value);
}
