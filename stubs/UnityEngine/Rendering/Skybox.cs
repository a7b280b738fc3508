// Stand-in for UnityEngine.Skybox: a camera's own sky material; draws nothing.
namespace UnityEngine
{
    public class Skybox : Behaviour
    {
        private Material m_Material;

        public Material material
        {
            get { return m_Material; }
            set { m_Material = value; }
        }
    }
}
