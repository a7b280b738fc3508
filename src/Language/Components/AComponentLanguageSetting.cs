/*
 * Abstract per-language settings for a component of type T, tagged with the SystemLanguage they
 * belong to. Subclasses implement Setting to read values from a T and SetObject to apply them to a
 * T passed by ref, and Clone makes a shallow memberwise copy.
 */
using UnityEngine;
using System;

namespace Language.Components
{
    [Serializable]
    public abstract class AComponentLanguageSetting<T> : ICloneable
    {
        [SerializeField]
        private SystemLanguage m_language;

        public SystemLanguage language
        {
            get
            {
                return m_language;
            }
            set
            {
                m_language = value;
            }
        }

        #region ICloneable implementation

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

        public abstract void Setting(T obj);

        public abstract void SetObject(ref T obj);

        public SystemLanguage GetLanguage()
        {
            return m_language;
        }

        public void SetLanguage(SystemLanguage language)
        {
            m_language = language;
        }
    }
}
