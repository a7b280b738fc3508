// Stand-in for the Google Play Games plugin's BasicApi.Achievements and OurUtils namespaces, which src only names in `using` lines.
namespace GooglePlayGames.BasicApi.Achievements
{
	internal static class NamespacePlaceholder { }
}

namespace GooglePlayGames.OurUtils
{
	internal static class NamespacePlaceholder { }
}
