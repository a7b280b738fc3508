using Language;
using Language.Components;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LanguageTests
{
    [Fact]
    public void LanguageChange_RerendersAShownLabel_WithItsArguments()
    {
        World.NewDevice();
        LanguageSettings.SetLanguage(SystemLanguage.English);
        GameObject go = new GameObject("label");
        Text text = go.AddComponent<Text>();
        StringLanguageSettings label = go.AddComponent<StringLanguageSettings>();
        label.SetIdString("txtUseRevives", 3);
        string english = text.text;
        try
        {
            LanguageSettings.SetLanguage(SystemLanguage.Spanish);
            Assert.Equal(string.Format(LanguageSettings.GetString("txtUseRevives"), 3), text.text);
            Assert.NotEqual(english, text.text);
            Assert.Contains("3", text.text);
        }
        finally { LanguageSettings.SetLanguage(SystemLanguage.English); }
        Assert.Equal(english, text.text);
    }
}
