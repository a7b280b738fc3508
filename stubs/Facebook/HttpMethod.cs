// Stand-in for the Facebook SDK for Unity: the HTTP verb of a graph request.
namespace Facebook.Unity
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}
}
