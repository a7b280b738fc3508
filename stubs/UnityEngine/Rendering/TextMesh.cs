// Stand-in for UnityEngine.TextMesh: 3D text that keeps its text and font; draws nothing.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        private string m_Text = string.Empty;
        private Font m_Font;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        /// <summary>The font; a text mesh no one gave a font has a blank one, as a prefab with blank art.</summary>
        public Font font
        {
            get
            {
                if (m_Font == null)
                {
                    m_Font = new Font("Arial");
                }
                return m_Font;
            }
            set { m_Font = value; }
        }
    }
}
