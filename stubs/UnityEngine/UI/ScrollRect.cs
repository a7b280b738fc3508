// Stand-in for UnityEngine.UI.ScrollRect: a scroll view that keeps whether it scrolls horizontally; moves nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
        private bool m_Horizontal = true;

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }
    }
}
