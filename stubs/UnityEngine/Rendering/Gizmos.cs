// Stand-in for UnityEngine.Gizmos: editor drawing; every call does nothing.
namespace UnityEngine
{
    public sealed class Gizmos
    {
        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }
}
