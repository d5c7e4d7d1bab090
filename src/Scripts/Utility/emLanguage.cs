// Language index kept under PlayerPrefs Static._language (emSystemLanguage.Language(): 1 Korean, else 0).
public enum emLanguage
{
    Language_English = 0,
    Language_Korean = 1,
}
