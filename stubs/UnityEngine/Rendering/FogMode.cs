// Stand-in for UnityEngine.FogMode: the fog falloff, with Unity's values.
namespace UnityEngine
{
    public enum FogMode
    {
        Linear = 1,
        Exponential = 2,
        ExponentialSquared = 3
    }
}
