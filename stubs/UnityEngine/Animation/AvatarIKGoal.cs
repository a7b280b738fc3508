// Stand-in for UnityEngine.AvatarIKGoal: the IK goals of a humanoid, with Unity's values.
namespace UnityEngine
{
    public enum AvatarIKGoal
    {
        LeftHand = 2,
        RightHand = 3
    }
}
