/*
 * MonoBehaviour that stores, for its component T, one captured setting H per SystemLanguage plus a
 * default. Setting(language) captures the component into that language's entry and creates the
 * entry if needed. SetObject(language) applies the matching entry back onto the component, or the
 * default when none matches. Start takes the component from the same GameObject when none was
 * assigned, so these calls rely on Start having run or on the field being set.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Language.Components
{
    public abstract class AComponentsLanguageSettings<T,H> : MonoBehaviour, IObjectLanguageSettings where H : AComponentLanguageSetting<T>, new()
    {
        #region IObjectLanguageSettings implementation

        [SerializeField]
        protected T m_component;

        [SerializeField]
        private H m_settingDefault = new H();

        /// <summary>
        /// Lookups scan the whole list, so if two entries share a language the last one is the one
        /// used.
        /// </summary>
        [SerializeField]
        private List<H> m_listSettingComponent = new List<H>();

        public T component
        {
            get
            {
                return m_component;
            }
            set
            {
                m_component = value;
            }
        }

        public List<H> listSettingComponent
        {
            get
            {
                return m_listSettingComponent;
            }
        }

        protected virtual void Start()
        {
            if(m_component == null)
            {
                m_component = GetComponent<T>();
            }
        }

        public virtual void Setting(SystemLanguage language)
        {
            H settingComponent = null;
            for (int index = 0; index < m_listSettingComponent.Count; index++)
            {
                H settingTemp = m_listSettingComponent[index];
                if (settingTemp.GetLanguage() == language)
                {
                    settingComponent = settingTemp;
                }
            }
            // First capture for this language: the new entry is tagged and appended, so later
            // calls for the same language update it in place.
            if (settingComponent == null)
            {
                settingComponent = new H();
                settingComponent.Setting(m_component);
                settingComponent.SetLanguage(language);
                m_listSettingComponent.Add(settingComponent);
            }
            else
            {
                settingComponent.Setting(m_component);
            }
        }

        public virtual void SetObject(SystemLanguage language)
        {
            H settingComponent = null;
            for (int index = 0; index < m_listSettingComponent.Count; index++)
            {
                H settingTemp = m_listSettingComponent[index];
                if (settingTemp.GetLanguage() == language)
                {
                    settingComponent = settingTemp;
                }
            }
            if (settingComponent == null)
            {
                m_settingDefault.SetObject(ref m_component);
            }
            else
            {
                settingComponent.SetObject(ref m_component);
            }
        }

        public virtual void SetDefaultSetting()
        {
            m_settingDefault = new H();
            m_settingDefault.Setting(m_component);
        }

        public virtual bool CompareCurrentSetting(SystemLanguage language)
        {
            H settingComponent = null;
            for (int index = 0; index < m_listSettingComponent.Count; index++)
            {
                H settingTemp = m_listSettingComponent[index];
                if (settingTemp.GetLanguage() == language)
                {
                    settingComponent = settingTemp;
                }
            }
            if(settingComponent == null)
            {
                return false;
            }
            return settingComponent.Equals(m_component);
        }

        public virtual bool DefaultSettingIsNull()
        {
            return m_settingDefault.Equals(new H());
        }

        /// <summary>
        /// A different runtime type returns false and copies nothing, even when T and H are the
        /// same.
        /// </summary>
        public virtual bool Clone(object obj)
        {
            if(GetType() != obj.GetType())
            {
                return false;
            }

            m_settingDefault = ((AComponentsLanguageSettings<T, H>)obj).m_settingDefault.Clone() as H;
            // This instance's entries are dropped first, then each source entry is added through
            // its own Clone, so the two lists are separate objects.
            m_listSettingComponent.Clear();
            AComponentsLanguageSettings<T,H> cloneObject = (AComponentsLanguageSettings<T, H>)obj;
            foreach(H setting in cloneObject.listSettingComponent)
            {
                m_listSettingComponent.Add(setting.Clone() as H);
            }

            return true;
        }

        #endregion
    }
}
