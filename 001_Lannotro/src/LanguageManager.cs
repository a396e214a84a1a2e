using UnityEngine;

/// <summary>
/// The app's language, on the GameManager object; it picks the language bundles and texts.
/// </summary>
public class LanguageManager : MonoBehaviour
{
    public SystemLanguage GetAppLanguage()
    {
        return Application.systemLanguage;
    }
}
