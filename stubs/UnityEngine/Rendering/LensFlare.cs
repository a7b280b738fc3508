// Stand-in for UnityEngine.LensFlare: keeps its brightness; draws nothing.
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        private float m_Brightness = 1f;

        public float brightness
        {
            get { return m_Brightness; }
            set { m_Brightness = value; }
        }
    }
}
