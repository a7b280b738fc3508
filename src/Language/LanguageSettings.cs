using UnityEngine;
using Language.Components;

namespace Language
{
    /// <summary>
    /// The entry point of the localisation: the current language and its strings. Nothing calls an
    /// init, so it sets itself up on first use from the saved choice (LanguageManager) and the
    /// strings files (LocalLanguageDAO).
    /// </summary>
    public static class LanguageSettings
    {
        private static ILanguageManager m_languageManager;
        private static ILanguageDAO m_languageDAO;
        private static SystemLanguage m_currentLanguage;
        private static bool m_initialized;

        /// <summary>
        /// True once the language and its strings are loaded; asking sets them up.
        /// </summary>
        public static bool initialized
        {
            get
            {
                Init();
                return m_initialized;
            }
        }

        public static SystemLanguage currenLanguage
        {
            get
            {
                Init();
                return m_currentLanguage;
            }
        }

        private static void Init()
        {
            if (m_initialized)
            {
                return;
            }
            m_languageManager = new LanguageManager();
            m_languageDAO = new LocalLanguageDAO();
            m_currentLanguage = m_languageManager.GetCurrentLanguage();
            m_languageDAO.SetCurrentLanguage(m_currentLanguage);
            m_initialized = true;
        }

        public static string GetString(string id)
        {
            Init();
            return m_languageDAO.GetString(id);
        }

        public static string GetStringByLanguage(string id, SystemLanguage language)
        {
            Init();
            return m_languageDAO.GetStringByLanguage(id, language);
        }

        /// <summary>
        /// Saves the choice, loads that language's strings and shows them on every live label,
        /// hidden ones included. Setting the same language again saves it again.
        /// </summary>
        public static void SetLanguage(SystemLanguage language)
        {
            Init();
            m_currentLanguage = language;
            m_languageManager.SetCurrentLanguage(language);
            m_languageDAO.SetCurrentLanguage(language);
            foreach (MonoBehaviour behaviour in Resources.FindObjectsOfTypeAll<MonoBehaviour>())
            {
                if (behaviour is StringLanguageSettings)
                {
                    ((StringLanguageSettings)behaviour).Refresh();
                }
                else if (behaviour is IObjectLanguageSettings)
                {
                    ((IObjectLanguageSettings)behaviour).SetObject(language);
                }
            }
        }
    }
}
