/*
 * Loads localized strings from XML text resources. The constructor reads the folder and file name
 * from the Configuration resource. SetCurrentLanguage then loads that language's file into an
 * id-to-text dictionary, which GetString serves. GetStringByLanguage instead reads one string
 * straight from a language's file without touching that dictionary. As a result, GetString returns
 * "KEY NOT FOUND" for every non-empty id until SetCurrentLanguage has loaded a language.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;

    public class LocalLanguageDAO : ILanguageDAO
    {

        private string m_pathLanguage = string.Empty;
        private string m_nameFile = string.Empty;
        private Dictionary<string, string> m_languageCurrentChached = new Dictionary<string, string>();

        public LocalLanguageDAO()
        {
            TextAsset textAssetConfiguration = Resources.Load("Language/Configuration", typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(textAssetConfiguration.text);
                // These two entries build every language path: for example, pathstrings "Strings"
                // and namefile "strings" give "Strings/Spanish/strings" for Spanish.
                m_nameFile = getXMLelementByAttribute(xmlDocument, "namefile");
                m_pathLanguage = getXMLelementByAttribute(xmlDocument, "pathstrings");
            }
            catch (IOException e)
            {
                Debug.LogError("Error load file Configuration " + textAssetConfiguration + "\n" + e.Message);
            }
        }

        /// <summary>
        /// The last &lt;string&gt; element whose first attribute equals id wins; an empty string is
        /// returned if none matches.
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

        #region ILanguageDAO implementation

        public string GetString(string id)
        {
            // An empty id short-circuits to an empty string rather than the not-found marker.
            if(id.Equals(string.Empty))
            {
                return string.Empty;
            }
            if (m_languageCurrentChached.ContainsKey(id))
            {
                return m_languageCurrentChached[id];
            }
            else
            {
                return "KEY NOT FOUND";
            }
        }

        public void SetCurrentLanguage(SystemLanguage language)
        {
            // Cleared first, so a failed load leaves an empty cache rather than the previous
            // language's strings.
            m_languageCurrentChached.Clear();
            TextAsset textAssetLanguage = Resources.Load(m_pathLanguage + "/" + language.ToString() + "/" + m_nameFile, typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(textAssetLanguage.text);
                XmlNodeList xmlsNodeList = xmlDocument.GetElementsByTagName("string");
                if (xmlsNodeList != null)
                {
                    foreach (XmlNode xmlNode in xmlsNodeList)
                    {
                        // Dictionary.Add throws on a repeated id; the general catch below then
                        // logs it, and the cache keeps only the entries added before the
                        // duplicate.
                        m_languageCurrentChached.Add(xmlNode.Attributes[0].InnerText, xmlNode.InnerText);
                    }
                }
            }
            catch (IOException e)
            {
                Debug.LogErrorFormat("Error: language {0} not support", language.ToString() + "\n\n" + e.Message);
            }
            catch (XmlException e)
            {
                Debug.LogError(e.Message);
            }
            catch (System.Exception e)
            {
                // A missing resource makes Resources.Load return null, and reading its text then
                // throws; that failure lands here, not in the IOException branch.
                Debug.LogError("Error Fatal.\n " + e.Message);
            }
        }

        public string GetStringByLanguage(string stringId, SystemLanguage language)
        {
            // Loads and parses the whole file on each call; an id not in the file, or any load
            // error, yields an empty string.
            TextAsset textAssetLanguage = Resources.Load(m_pathLanguage + "/" + language.ToString() + "/" + m_nameFile, typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDocument = new XmlDocument();
            try
            {
                xmlDocument.LoadXml(textAssetLanguage.text);
                return getXMLelementByAttribute(xmlDocument, stringId);
            }
            catch (IOException e)
            {
                Debug.LogErrorFormat("Error: language {0} not support", language.ToString() + "\n\n" + e.Message);
            }
            catch (XmlException e)
            {
                Debug.LogError(e.Message);
            }
            catch (System.Exception e)
            {
                Debug.LogError("Error Fatal.\n " + e.Message);
            }
            return string.Empty;
        }

        #endregion
    }
