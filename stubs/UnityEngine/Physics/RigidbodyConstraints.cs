// Stand-in for UnityEngine.RigidbodyConstraints: the axes a Rigidbody may not move or turn along.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezePosition = 14,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeRotation = 112
    }
}
