/*
 * Checks that the demo screen's labels change language together with their format arguments. It
 * reads the screen text in English, taps the Spanish button, then taps the English button, and
 * compares each reading with strings built from LanguageSettings.
 */
using Language;
using UnityEngine;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void LanguageDemo_SwitchesTheShownLabels_WithTheirArguments()
    {
        MenuDevice.NewDevice();
        MenuDevice.Boot();
        LanguageSettings.SetLanguage(SystemLanguage.English);
        MenuDevice.Do("tap GuiManager.AddGui TestChangeLanguage", "wait 0.1");
        string english = MenuDevice.Screen("TestChangeLanguage");
        Assert.Equal("[TestChangeLanguage] " + string.Format(LanguageSettings.GetString("txtLevel"), " MultiLanguageTools") + " | Hola soy  MultiLanguageTools", english);
        try
        {
            MenuDevice.Do("tap TestChangeLanguage.ChangeLanguageSpanish");
            // The expected text is rebuilt after the tap, so txtLevel now comes in Spanish while
            // the second label reads the same in both languages.
            Assert.Equal("[TestChangeLanguage] " + string.Format(LanguageSettings.GetString("txtLevel"), " MultiLanguageTools") + " | Hola soy  MultiLanguageTools", MenuDevice.Screen("TestChangeLanguage"));
            Assert.NotEqual(english, MenuDevice.Screen("TestChangeLanguage"));
        }
        finally { LanguageSettings.SetLanguage(SystemLanguage.English); }
        MenuDevice.Do("tap TestChangeLanguage.ChangeLanguageEnglish");
        Assert.Equal(english, MenuDevice.Screen("TestChangeLanguage"));
    }
}
