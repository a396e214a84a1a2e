using LuaInterface;

public static partial class Util
{
    /// <summary>
    /// Runs a full collection of the Lua main state.
    /// </summary>
    public static void LuaGC()
    {
        LuaState luaState = LuaClient.GetMainState();
        if (luaState != null) luaState.LuaGC(LuaGCOptions.LUA_GCCOLLECT);
    }
}
