/// <summary>
/// Called when an ad has closed.
/// </summary>
public delegate void OnAdClosedDelegate();
