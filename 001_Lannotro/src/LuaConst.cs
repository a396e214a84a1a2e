/*
 * Static Lua script directory paths under Unity's data path with normalized slashes, plus a fixed
 * platform directory name.
 */
using UnityEngine;

public static class LuaConst
{
    public static string luaDir = (Application.dataPath + "/Code/Lua/").Replace("\\", "/");   //lua逻辑代码目录
    public static string toluaDir = (Application.dataPath + "/Code/ToLua/Lua/").Replace("\\", "/");    //tolua lua文件目录
    public static string osDir = "Android";
}
