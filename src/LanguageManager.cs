using System.Collections.Generic;
using Studio;

/// <summary>
/// The language table: { "en": { key: text }, "vn": { key: text } }, looked up in the current
/// language. Texts take tokens as {0}, {1}...; a missing key returns the key itself.
/// </summary>
public class LanguageManager
{
    private static LanguageManager _api;
    public static LanguageManager api
    {
        get
        {
            if (_api == null)
            {
                _api = new LanguageManager();
            }
            return _api;
        }
    }

    private Dictionary<string, object> _table = new Dictionary<string, object>();

    public void SetData(Dictionary<string, object> table)
    {
        _table = table;
    }

    /// <summary>
    /// The current language in lower case, e.g. "en" or "vn".
    /// </summary>
    public string GetLocale()
    {
        return string.IsNullOrEmpty(BCConfig.Api.M_Language) ? "en" : BCConfig.Api.M_Language.ToLower();
    }

    public string GetKey(string key, params string[] tokens)
    {
        return GetKey(key, tokens, null);
    }

    public string GetKey(string key, List<object> tokens)
    {
        return GetKey(key, tokens == null ? null : tokens.ConvertAll(x => x + string.Empty).ToArray(), null);
    }

    /// <summary>
    /// A key missing from the table gives defaultText, or the key when that is null too.
    /// </summary>
    public string GetKey(string key, string[] tokens, string defaultText)
    {
        if (string.IsNullOrEmpty(key))
        {
            return string.Empty;
        }

        var text = _table.Get<Dictionary<string, object>>(GetLocale()).Get<string>(key) ?? defaultText ?? key;
        if (tokens != null)
        {
            for (int i = 0; i < tokens.Length; i++)
            {
                text = text.Replace("{" + i + "}", tokens[i]);
            }
        }
        return text;
    }
}
