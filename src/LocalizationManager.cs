/// <summary>
/// The texts of Resources/LocalizationData.csv in the current language (CN unless set).
/// </summary>
public class LocalizationManager : SingletonBase<LocalizationManager>
{
    public LanguageType language = LanguageType.CN;

    private LocalizationData data;

    public string GetText(string key)
    {
        if (data == null) data = new LocalizationData();
        return data.GetText(key, language);
    }
}
