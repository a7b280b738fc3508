/// <summary>
/// Whether a Messenger broadcast with no listener is an error.
/// </summary>
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER
}
