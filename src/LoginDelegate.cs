/// <summary>
/// Called with the result of a Play Games sign-in, save or load.
/// </summary>
public delegate void LoginDelegate(bool result);
