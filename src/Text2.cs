using UnityEngine.UI;

/// <summary>
/// A Text that shows a localized key: SetLocalize keeps the key and its tokens, SetTokens replaces
/// the tokens, and OnLanguageChanged shows alternativeText when it is set, otherwise the key
/// through LanguageManager.
/// </summary>
public class Text2 : Text
{
    public string Key;
    public string alternativeText;

    private string[] _tokens = new string[0];

    public void SetLocalize(string key, params string[] tokens)
    {
        Key = key;
        SetTokens(tokens);
    }

    public void SetTokens(params string[] tokens)
    {
        _tokens = tokens;
        OnLanguageChanged();
    }

    public void OnLanguageChanged()
    {
        if (!string.IsNullOrEmpty(alternativeText))
        {
            text = alternativeText;
        }
        else if (!string.IsNullOrEmpty(Key))
        {
            text = LanguageManager.api.GetKey(Key, _tokens);
        }
    }
}
