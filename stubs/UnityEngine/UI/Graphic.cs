// Stand-in for UnityEngine.UI.Graphic: the base of the drawn UI elements; keeps its colour; draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The RectTransform of this element's object (RequireComponent makes its transform one).</summary>
        public RectTransform rectTransform
        {
            get { return GetComponent<RectTransform>(); }
        }
    }
}
