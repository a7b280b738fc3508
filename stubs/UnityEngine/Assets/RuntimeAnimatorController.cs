// Stand-in for UnityEngine.RuntimeAnimatorController: a blank animator state machine asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        public RuntimeAnimatorController()
        {
        }
    }
}
