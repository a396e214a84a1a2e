/*
 * Maps keys to LuaFileInfo entries, each an MD5 string and a size, and names the list's file.
 */
using System.Collections.Generic;
using LitJson;
using System.Security.Cryptography;

public class LuaFileInfo
{
    public string strmd5;
    public int size;
}

public class LuaList
{
    public static string kLuaListFileName = "lua_list.json";
    public Dictionary<string, LuaFileInfo> files = new Dictionary<string, LuaFileInfo>();
}
