// Stand-in for UnityEngine.SpriteRenderer: holds its tint colour and sprite; draws nothing.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        public Sprite sprite { get; set; }
    }
}
