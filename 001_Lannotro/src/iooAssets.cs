/// <summary>
/// The asset managers on the GameManager object.
/// </summary>
public static partial class ioo
{
    /// <summary>
    /// Uses the same cached manager object as ioo.cs through the partial class. It runs
    /// GetComponent on every access and gives null while the manager object or the component is
    /// missing.
    /// </summary>
    public static ResourceManager resourceManager
    {
        get { return manager == null ? null : manager.GetComponent<ResourceManager>(); }
    }

    public static PrefabPoolManager prefabPoolManager
    {
        get { return manager == null ? null : manager.GetComponent<PrefabPoolManager>(); }
    }

    public static LoadSceneMgr loadSceneMgr
    {
        get { return manager == null ? null : manager.GetComponent<LoadSceneMgr>(); }
    }

    public static LanguageManager languageManager
    {
        get { return manager == null ? null : manager.GetComponent<LanguageManager>(); }
    }
}
