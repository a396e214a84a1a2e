using System.Collections.Generic;
using UnityEngine;

namespace I18n
{
    /// <summary>
    /// Text in the app's language: a source text is the key of its translation in the language
    /// table (Resources/I18n/&lt;language&gt;, JSON of key to text); a text without one is shown as it is.
    /// </summary>
    public static class I18nTool
    {
        private static Dictionary<string, string> _table;
        private static string _language;

        public static string TEXT(string key)
        {
            string language = ioo.languageManager != null ? ioo.languageManager.GetAppLanguage().ToString().ToLower() : Application.systemLanguage.ToString().ToLower();
            if (_table == null || _language != language)
            {
                _language = language;
                TextAsset asset = Resources.Load<TextAsset>("I18n/" + language);
                _table = asset != null ? Util.Json2Object<Dictionary<string, string>>(asset.text) : new Dictionary<string, string>();
            }
            string text;
            return key != null && _table.TryGetValue(key, out text) ? text : key;
        }
    }
}
