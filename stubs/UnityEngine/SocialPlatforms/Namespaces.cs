// Stand-in for the engine's UnityEngine.SocialPlatforms.Impl and .GameCenter namespaces, which src only names in `using` lines.
namespace UnityEngine.SocialPlatforms.Impl
{
	internal static class NamespacePlaceholder { }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	internal static class NamespacePlaceholder { }
}
