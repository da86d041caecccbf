// Replacement for Smart Localization (SmartLocalization): reads the game's language files,
// Languages/<code>.txt beside the program, one "key = value" a line. A texture key gives a blank
// placeholder texture named after its value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
    }

    public class LanguageManager
    {
        public static LanguageManager Instance { get; } = new LanguageManager();

        Dictionary<string, string> values = new Dictionary<string, string>();

        static string FileOf(string code) => Path.Combine(AppContext.BaseDirectory, "Languages", code + ".txt");

        /// <summary>The host's language when the game has a file for it, else null.</summary>
        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            string code = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            return File.Exists(FileOf(code)) ? new SmartCultureInfo { languageCode = code } : null;
        }

        public void ChangeLanguage(SmartCultureInfo culture) => ChangeLanguage(culture.languageCode);

        public void ChangeLanguage(string code)
        {
            values = File.ReadAllLines(FileOf(code)).Where(l => l.Contains('='))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
        }

        public string GetTextValue(string key) => values.GetValueOrDefault(key);

        public Texture GetTexture(string key) =>
            values.TryGetValue(key, out string value) ? new Texture2D(64, 64, TextureFormat.ARGB32, false) { name = value } : null;
    }
}
