/*
 * Test behaviour for two string components. At start it gives one a single parameter, and the
 * other a text with a {0} placeholder plus that parameter. Its two public methods switch the
 * language through Language.LanguageSettings.
 */
using UnityEngine;
using Language.Components;

public class TestChangeLanguage : MonoBehaviour
{
    [SerializeField]
    private StringLanguageSettings m_setParameterLanguageSettings;

    [SerializeField]
    private StringLanguageSettings m_setParameterAndTextLanguageSettings;

    // Use this for initialization
    void Start()
    {
        m_setParameterLanguageSettings.SetAttribute(new object[] {" MultiLanguageTools"});
        m_setParameterAndTextLanguageSettings.SetText("Hola soy {0}");
        m_setParameterAndTextLanguageSettings.SetAttribute(new object[] { " MultiLanguageTools" });
    }

    public void ChangeLanguageSpanish()
    {
        Language.LanguageSettings.SetLanguage(SystemLanguage.Spanish);
    }

    public void ChangeLanguageEnglish()
    {
        Language.LanguageSettings.SetLanguage(SystemLanguage.English);
    }
}
