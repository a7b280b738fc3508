using UnityEngine;

namespace Language
{
    /// <summary>
    /// An object that keeps its own settings per language: Setting captures the current state for a
    /// language, SetObject applies the state kept for a language.
    /// </summary>
    public interface IObjectLanguageSettings
    {
        void Setting(SystemLanguage language);

        void SetObject(SystemLanguage language);

        void SetDefaultSetting();

        bool CompareCurrentSetting(SystemLanguage language);

        bool DefaultSettingIsNull();

        bool Clone(object obj);
    }
}
