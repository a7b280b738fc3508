using UnityEngine;

/// <summary>
/// Keeps the chosen language and knows which languages the configuration supports.
/// </summary>
public interface ILanguageManager
{
    SystemLanguage GetCurrentLanguage();

    void SetCurrentLanguage(SystemLanguage language);

    SystemLanguage[] GetLanguagesSupported();
}
