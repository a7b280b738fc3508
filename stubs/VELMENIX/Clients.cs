// Stand-in for the challenge server SDK's client namespaces, which the game names only in `using` lines (its calls go through ChallengesWebService and ChallengeServer).
namespace VELMENIX.Social.Client
{
    /// <summary>Placeholder so the namespace exists in the stand-in assembly.</summary>
    internal static class NamespacePlaceholder
    {
    }
}

namespace VELMENIX.ChallangeMatchmaking.Client
{
    /// <summary>Placeholder so the namespace exists in the stand-in assembly.</summary>
    internal static class NamespacePlaceholder
    {
    }
}
