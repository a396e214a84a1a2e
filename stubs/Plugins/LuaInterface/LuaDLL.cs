// Stand-in for ToLua's LuaDLL (the native Lua API as the wraps call it), on the KeraLua package (Lua 5.4).
// No Lua error may unwind through C# frames: the check functions throw LuaException, and luaL_throw and
// toluaL_exception push an error marker that the Lua wrapper around each C# function raises in Lua.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class LuaDLL
    {
        public const int LUA_MULTRET = -1;

        internal static Lua S(IntPtr L) { return Lua.FromIntPtr(L); }

        public static int lua_gettop(IntPtr L) { return S(L).GetTop(); }
        public static LuaTypes lua_type(IntPtr L, int index) { return (LuaTypes)(int)S(L).Type(index); }
        public static void lua_pushnil(IntPtr L) { S(L).PushNil(); }
        public static void lua_pushnumber(IntPtr L, double number) { S(L).PushNumber(number); }
        public static void lua_pushinteger(IntPtr L, long n) { S(L).PushInteger(n); }
        public static void lua_pushboolean(IntPtr L, bool value) { S(L).PushBoolean(value); }
        public static void lua_pushstring(IntPtr L, string str) { if (str == null) S(L).PushNil(); else S(L).PushString(str); }
        public static double lua_tonumber(IntPtr L, int index) { return S(L).ToNumber(index); }
        public static string lua_tostring(IntPtr L, int index)
        {
            Lua s = S(L);
            LuaType t = s.Type(index);
            return t == LuaType.String || t == LuaType.Number ? s.ToString(index, false) : null;
        }

        public static double luaL_checknumber(IntPtr L, int stackPos)
        {
            double? n = S(L).ToNumberX(stackPos);
            if (n == null) throw ToLua.ArgError(L, stackPos, "number");
            return n.Value;
        }

        public static bool luaL_checkboolean(IntPtr L, int stackPos)
        {
            if (lua_type(L, stackPos) != LuaTypes.LUA_TBOOLEAN) throw ToLua.ArgError(L, stackPos, "boolean");
            return S(L).ToBoolean(stackPos);
        }

        /// <summary>
        /// Leaves the error marker and the message as the function's results; the Lua wrapper raises it.
        /// </summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            LuaState state = LuaState.Get(L);
            Lua s = S(L);
            s.CheckStack(2);
            s.RawGetInteger(LuaRegistry.Index, state.markRef);
            s.PushString(message ?? "error");
            return 2;
        }

        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            string message = o == null && msg != null ? msg : e.Message;
            return luaL_throw(L, message);
        }
    }
}
