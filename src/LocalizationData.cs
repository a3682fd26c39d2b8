/*
 * Loads the LocalizationData table and returns a key's text by passing the language's enum name
 * and the key to the base lookup.
 */
using UnityEngine;
public class LocalizationData : ICSVData<LocalizationData>
{
    public LocalizationData()
    {
        InitData("LocalizationData");
    }

    public string GetText(string key, LanguageType language)
    {
        return GetProperty(language.ToString(), key);
    }
}
