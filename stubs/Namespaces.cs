// Stand-in for SDK namespaces src only names in `using` lines: each gets an internal placeholder type so `using` resolves.
namespace OnelineIt
{
	internal static class NamespacePlaceholder { }
}

namespace NOTIFICATIONSRTTM
{
	internal static class NamespacePlaceholder { }
}

namespace BestHTTP
{
	internal static class NamespacePlaceholder { }
}

namespace GhostBikeProject
{
	internal static class NamespacePlaceholder { }
}

namespace TouchControlsKit
{
	internal static class NamespacePlaceholder { }
}

namespace AlbeTix.SDS
{
	internal static class NamespacePlaceholder { }
}
