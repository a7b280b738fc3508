using UnityEngine;

/// <summary>
/// Reads the localised strings: those of the current language, or of any language by name.
/// </summary>
public interface ILanguageDAO
{
    string GetString(string id);

    void SetCurrentLanguage(SystemLanguage language);

    string GetStringByLanguage(string stringId, SystemLanguage language);
}
