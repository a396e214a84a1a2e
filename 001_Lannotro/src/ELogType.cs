/// <summary>
/// Numbers log categories 0 to 7, and Count, at eight, follows the last one.
/// </summary>
public enum ELogType
{
    None = 0,
    DebugLog = 1,
    LuaObjCount = 2,
    LuaPerfTime = 3,
    FuncProfiler = 4,
    AssetCount = 5,
    SceneObj = 6,
    Sdk = 7,

    Count
}
