// Stand-in for the Firebase SDK for Unity: the dependency check result.
namespace Firebase
{
	public enum DependencyStatus
	{
		Available,
		UnavailableOther
	}
}
