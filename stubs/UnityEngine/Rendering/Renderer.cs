// Stand-in for UnityEngine.Renderer: holds its materials; reading `material(s)` gives this renderer its own copies, as in Unity. Nothing is drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // The material instances each renderer owns (made by reading `material(s)` or given through
        // the `material(s)` setters). Kept outside the renderer's fields on purpose: a clone made by
        // Instantiate starts owning nothing, so its first read copies the shared material as Unity does.
        private static readonly ConditionalWeakTable<Renderer, HashSet<object>> s_Owned = new ConditionalWeakTable<Renderer, HashSet<object>>();

        // Replaced, never changed in place, so a field-by-field copy shares no changes.
        private Material[] m_Materials;

        /// <summary>The material slots; a renderer no one gave materials has one blank material, as a prefab with blank art.</summary>
        private Material[] Slots()
        {
            if (m_Materials == null)
            {
                Material blank = new Material();
                blank.name = "Default-Material";
                m_Materials = new Material[] { blank };
            }
            return m_Materials;
        }

        private HashSet<object> Owned()
        {
            return s_Owned.GetValue(this, r => new HashSet<object>(ReferenceEqualityComparer.Instance));
        }

        /// <summary>The material in the slot, copied first unless this renderer already owns it.</summary>
        private Material Instance(Material[] slots, int index)
        {
            Material shared = slots[index];
            if ((object)shared == null || Owned().Contains(shared))
            {
                return shared;
            }
            Material copy = new Material(shared);
            copy.name = shared.name + " (Instance)";
            Owned().Add(copy);
            slots[index] = copy;
            return copy;
        }

        public Material sharedMaterial
        {
            get
            {
                Material[] slots = Slots();
                return slots.Length > 0 ? slots[0] : null;
            }
            set
            {
                Material[] slots = (Material[])Slots().Clone();
                if (slots.Length == 0)
                {
                    slots = new Material[1];
                }
                slots[0] = value;
                m_Materials = slots;
            }
        }

        /// <summary>A new array of the shared materials.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])Slots().Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        /// <summary>The first material, as this renderer's own copy (made on first read).</summary>
        public Material material
        {
            get
            {
                Material[] slots = (Material[])Slots().Clone();
                if (slots.Length == 0)
                {
                    return null;
                }
                Material result = Instance(slots, 0);
                m_Materials = slots;
                return result;
            }
            set
            {
                sharedMaterial = value;
                if ((object)value != null)
                {
                    Owned().Add(value);
                }
            }
        }

        /// <summary>A new array of this renderer's own copies of its materials (made on first read).</summary>
        public Material[] materials
        {
            get
            {
                Material[] slots = (Material[])Slots().Clone();
                for (int i = 0; i < slots.Length; i++)
                {
                    Instance(slots, i);
                }
                m_Materials = slots;
                return (Material[])slots.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in m_Materials)
                {
                    if ((object)m != null)
                    {
                        Owned().Add(m);
                    }
                }
            }
        }
    }
}
