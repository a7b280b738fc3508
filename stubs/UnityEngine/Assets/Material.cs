// Stand-in for UnityEngine.Material: keeps its properties (colours, vectors, floats, textures, offsets) by property id; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        // Maps are replaced on every write (CopyOnWrite), so a field-by-field copy shares nothing.
        private Dictionary<int, float> m_Floats;
        private Dictionary<int, Vector4> m_Vectors;
        private Dictionary<int, Texture> m_Textures;
        private Dictionary<int, Vector2> m_TextureOffsets;
        private Shader m_Shader;
        private int m_RenderQueue = -1;

        /// <summary>A blank material: what Resources and the filling of serialized fields hand out.</summary>
        public Material()
        {
        }

        /// <summary>A copy of source with its name and every property, as Unity's copy constructor.</summary>
        public Material(Material source)
        {
            if (source == null)
            {
                return;
            }
            name = source.name;
            m_Shader = source.m_Shader;
            m_RenderQueue = source.m_RenderQueue;
            m_Floats = source.m_Floats == null ? null : new Dictionary<int, float>(source.m_Floats);
            m_Vectors = source.m_Vectors == null ? null : new Dictionary<int, Vector4>(source.m_Vectors);
            m_Textures = source.m_Textures == null ? null : new Dictionary<int, Texture>(source.m_Textures);
            m_TextureOffsets = source.m_TextureOffsets == null ? null : new Dictionary<int, Vector2>(source.m_TextureOffsets);
        }

        private static int MainTex
        {
            get { return Shader.PropertyToID("_MainTex"); }
        }

        private static int ColorId
        {
            get { return Shader.PropertyToID("_Color"); }
        }

        /// <summary>The "_Color" property; white until set, like the standard shaders' default.</summary>
        public Color color
        {
            get { return GetColor(ColorId); }
            set { SetColor(ColorId, value); }
        }

        /// <summary>The "_MainTex" texture.</summary>
        public Texture mainTexture
        {
            get { return GetTexture(MainTex); }
            set { SetTexture(MainTex, value); }
        }

        /// <summary>The "_MainTex" offset.</summary>
        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MainTex); }
            set { SetTextureOffset(MainTex, value); }
        }

        /// <summary>The render queue; -1 (the shader's own queue) until set.</summary>
        public int renderQueue
        {
            get { return m_RenderQueue; }
            set { m_RenderQueue = value; }
        }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { m_Floats = CopyOnWrite.Set(m_Floats, nameID, value); }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { m_Vectors = CopyOnWrite.Set(m_Vectors, nameID, value); }

        // Colours and vectors share one store, as in Unity.
        public void SetColor(int nameID, Color value) { m_Vectors = CopyOnWrite.Set(m_Vectors, nameID, (Vector4)value); }
        public Color GetColor(int nameID) { return CopyOnWrite.Get(m_Vectors, nameID, (Vector4)Color.white); }

        public void SetTexture(int nameID, Texture value) { m_Textures = CopyOnWrite.Set(m_Textures, nameID, value); }
        public Texture GetTexture(int nameID) { return CopyOnWrite.Get<int, Texture>(m_Textures, nameID, null); }

        public void SetTextureOffset(string name, Vector2 value) { SetTextureOffset(Shader.PropertyToID(name), value); }
        public void SetTextureOffset(int nameID, Vector2 value) { m_TextureOffsets = CopyOnWrite.Set(m_TextureOffsets, nameID, value); }
        public Vector2 GetTextureOffset(int nameID) { return CopyOnWrite.Get(m_TextureOffsets, nameID, Vector2.zero); }
    }
}
