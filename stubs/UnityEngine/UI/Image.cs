// Stand-in for UnityEngine.UI.Image: a UI picture that keeps its sprite, colour and fill; draws nothing.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        private Sprite m_Sprite;
        private float m_FillAmount = 1f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        /// <summary>0..1, clamped as in Unity.</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }
    }
}
