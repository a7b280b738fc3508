// Stand-in for the Unity engine: Application, the device's folders, language and platform.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hungarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42
    }

    public static class Application
    {
        /// <summary>GAME_DATA in the environment, else data/ under the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's fixed per-app folder, this path comes from GAME_DATA or the
                // working folder, and the folder is created on each read.
                string dir = Environment.GetEnvironmentVariable("GAME_DATA");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Directory.GetCurrentDirectory(), "data");
                dir = Path.GetFullPath(dir);
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        /// <summary>The device language: the process's UI culture (GAME_LANGUAGE, a SystemLanguage name, overrides it).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                SystemLanguage lang;
                string set = Environment.GetEnvironmentVariable("GAME_LANGUAGE");
                if (!string.IsNullOrEmpty(set) && Enum.TryParse(set, true, out lang)) return lang;
                // Only ten languages are mapped here; any other culture gives English, where Unity
                // reports the device's own language.
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "es": return SystemLanguage.Spanish;
                    case "pt": return SystemLanguage.Portuguese;
                    case "ru": return SystemLanguage.Russian;
                    case "it": return SystemLanguage.Italian;
                    case "fr": return SystemLanguage.French;
                    case "de": return SystemLanguage.German;
                    case "id": return SystemLanguage.Indonesian;
                    case "ja": return SystemLanguage.Japanese;
                    case "zh": return SystemLanguage.Chinese;
                    default: return SystemLanguage.English;
                }
            }
        }

        /// <summary>
        /// Both calls only log: unlike Unity, no page opens and no screenshot file is written.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void CaptureScreenshot(string filename) { Debug.Log("Application.CaptureScreenshot: " + filename); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in device"; } }
    }
}
