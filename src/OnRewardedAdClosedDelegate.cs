/// <summary>
/// Called when a rewarded ad has closed, with whether the reward was earned.
/// </summary>
public delegate void OnRewardedAdClosedDelegate(bool rewarded);
