// Stand-in for UnityEngine.AnimatorOverrideController: a blank controller asset that would swap another controller's clips.
namespace UnityEngine
{
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        public AnimatorOverrideController()
        {
        }
    }
}
