// Stand-in for UnityEngine.Texture: a blank image of a size; nothing is drawn.
namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_Width;
        protected int m_Height;

        public Texture()
        {
        }

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }
    }
}
