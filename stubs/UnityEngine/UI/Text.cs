// Stand-in for UnityEngine.UI.Text: a UI label that keeps its text and colour; draws nothing.
namespace UnityEngine.UI
{
    public class Text : Graphic
    {
        private string m_Text = string.Empty;

        public virtual string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }
    }
}
