// Stand-in for UnityEngine.EventSystems.EventSystem: the scene's UI input hub; the stand-in only names the current one.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        /// <summary>The event system in use: set by the scene, null when there is none.</summary>
        public static EventSystem current
        {
            get { return s_Current; }
            set { s_Current = value; }
        }
    }
}
