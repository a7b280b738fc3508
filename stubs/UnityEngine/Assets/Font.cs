// Stand-in for UnityEngine.Font: a blank font whose material holds its render settings.
namespace UnityEngine
{
    public class Font : Object
    {
        private Material m_Material;

        public Font()
        {
        }

        public Font(string name)
        {
            this.name = name;
        }

        /// <summary>The font's material; a blank font gets a blank one on first use, as a font asset always has one.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null)
                {
                    m_Material = new Material();
                    m_Material.name = "Font Material";
                }
                return m_Material;
            }
            set { m_Material = value; }
        }
    }
}
