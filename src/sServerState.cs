/// <summary>
/// The challenge server's answer to a service check. All false means the service is usable.
/// </summary>
public struct sServerState
{
	public bool error;
	public bool no_conection;
	public bool no_available;
	public bool no_compatible;
}
