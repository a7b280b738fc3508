/*
 * Resolves which SystemLanguage the game uses and which languages it supports. A choice saved in
 * PlayerPrefs wins. Without one, the Configuration XML resource is read, and the device language
 * is used if it appears in the semicolon-separated supported list; otherwise the configured
 * default is used. SetCurrentLanguage stores the choice so later calls to GetCurrentLanguage
 * return it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml;
using Language;

public class LanguageManager : ILanguageManager
{
    /// <summary>
    /// PlayerPrefs key holding the chosen language's enum name.
    /// </summary>
    private const string m_idLanguage = "currentLanguage";
    private SystemLanguage m_currentLanguage;

    public LanguageManager()
    {
        
    }

    /// <summary>
    /// Obtiene el current language.
    /// </summary>
    /// <returns>The current language.</returns>
    public SystemLanguage GetCurrentLanguage()
    {
        // "-" marks that no language has been saved yet.
        string language = PlayerPrefs.GetString(m_idLanguage, "-");
        if (!language.Equals("-"))
        {
            // Parsing ignores case, so a stored "spanish" still yields Spanish; passing it through
            // SetCurrentLanguage keeps the field and PlayerPrefs in step.
            m_currentLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), language, true);
            SetCurrentLanguage(m_currentLanguage);
        }
        else
        {

            TextAsset textAssetConfiguration = Resources.Load("Language/Configuration", typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(textAssetConfiguration.text);

                List<string> listKeysLanguagesSupported = new List<string>(getXMLelementByAttribute(xmlDocument, "languagessupported").Split(new char[] { ';' }));
                

                SystemLanguage systemLanguage = Application.systemLanguage;
                // Example: a supported list of "English;Spanish" on a French device takes the else
                // branch and uses the defaultlanguage entry. The result of this branch is not
                // saved to PlayerPrefs, so the lookup repeats on every call until
                // SetCurrentLanguage runs.
                if (listKeysLanguagesSupported.Contains(systemLanguage.ToString()))
                {
                    m_currentLanguage = systemLanguage;
                }
                else
                {
                    m_currentLanguage = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), getXMLelementByAttribute(xmlDocument, "defaultlanguage"), true);
                }
            }
            catch (IOException e)
            {
                // Only IOException is handled here; when it is, m_currentLanguage keeps its
                // previous value, which is the enum's default before any language was set.
                Debug.LogError("Error load file Configuration " + textAssetConfiguration + "\n" + e.Message);
            }
        }
        return m_currentLanguage;
    }

    /// <summary>
    /// Returns the text of the last &lt;string&gt; element whose first attribute equals id, or an
    /// empty string when none matches.
    /// </summary>
    private string getXMLelementByAttribute(XmlDocument xmlDocument, string id)
    {
        string value = string.Empty;
        if (xmlDocument != null)
        {
            XmlNodeList xmlsNodeList = xmlDocument.GetElementsByTagName("string");
            if (xmlsNodeList != null)
            {
                foreach (XmlNode xmlNode in xmlsNodeList)
                {
                    if (xmlNode.Attributes[0].InnerText.Equals(id))
                    {
                        value = xmlNode.InnerText;
                    }
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Establece el current language.
    /// </summary>
    /// <param name="language">Language.</param>
    public void SetCurrentLanguage(SystemLanguage language)
    {
        m_currentLanguage = language;
        PlayerPrefs.SetString(m_idLanguage, language.ToString());
    }

    /// <summary>
    /// Obtiene los languages supported.
    /// </summary>
    /// <returns>The languages supported.</returns>
    public SystemLanguage[] GetLanguagesSupported()
    {
        List<SystemLanguage> listLanguage = new List<SystemLanguage>();
        TextAsset textAssetConfiguration = Resources.Load("Language/Configuration", typeof(TextAsset)) as TextAsset;
        XmlDocument xmlDocument = new XmlDocument();
        try
        {
            xmlDocument.LoadXml(textAssetConfiguration.text);

            List<string> listKeysLanguagesSupported = new List<string>(getXMLelementByAttribute(xmlDocument, "languagessupported").Split(new char[] { ';' }));
            foreach(string keyLanguage in listKeysLanguagesSupported)
            {
                // Each name is parsed ignoring case, so "English;Spanish" yields English and
                // Spanish, in that order.
                listLanguage.Add((SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), keyLanguage, true));
            }
        }
        catch (IOException e)
        {
            Debug.LogError("Error load file Configuration " + textAssetConfiguration + "\n" + e.Message);
        }
        return listLanguage.ToArray();
    }
}
