using System;
using UnityEngine;
using UnityEngine.UI;

namespace Language.Components
{
    /// <summary>
    /// Sits beside a Text and shows the string of an id in the current language, or a text given
    /// in code, formatted with the attributes when there are any. It shows it on Start, on every
    /// change, and again when the language changes. With no id and no text the Text is left as it
    /// is.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class StringLanguageSettings : MonoBehaviour
    {
        [SerializeField]
        private string m_idString = string.Empty;

        // A text given in code wins over the id until the next SetIdString.
        private string m_text;

        private object[] m_attributes = new object[0];

        private Text m_label;

        private void Start()
        {
            Refresh();
        }

        /// <summary>
        /// Shows the string of this id, formatted with these arguments; no arguments clears the old
        /// ones.
        /// </summary>
        public void SetIdString(string id, params object[] args)
        {
            m_idString = id;
            m_text = null;
            m_attributes = args ?? new object[0];
            Refresh();
        }

        /// <summary>
        /// Keeps the id or text and formats it with these arguments.
        /// </summary>
        public void SetAttribute(params object[] args)
        {
            m_attributes = args ?? new object[0];
            Refresh();
        }

        /// <summary>
        /// Shows this text instead of the id's string, formatted with the current arguments.
        /// </summary>
        public void SetText(string text)
        {
            m_text = text;
            Refresh();
        }

        internal void Refresh()
        {
            string value;
            if (m_text != null)
            {
                value = m_text;
            }
            else if (!string.IsNullOrEmpty(m_idString))
            {
                value = LanguageSettings.GetString(m_idString);
            }
            else
            {
                return;
            }
            if (m_attributes.Length > 0)
            {
                try
                {
                    value = string.Format(value, m_attributes);
                }
                catch (FormatException e)
                {
                    // A string whose placeholders don't match the arguments is shown unformatted.
                    Debug.LogError("StringLanguageSettings: cannot format \"" + value + "\": " + e.Message);
                }
            }
            if (m_label == null)
            {
                m_label = GetComponent<Text>();
            }
            if (m_label != null)
            {
                m_label.text = value;
            }
        }
    }
}
