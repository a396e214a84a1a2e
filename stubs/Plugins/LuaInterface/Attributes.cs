// Stand-in for ToLua's attributes and the Lua_Debug record of its hook API.
using System;

namespace LuaInterface
{
    /// <summary>Marks a static method handed to native Lua as a C function.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    /// <summary>Marks a byte[] parameter or result that goes to Lua as a Lua string.</summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property)]
    public sealed class LuaByteBufferAttribute : Attribute
    {
    }

    public struct Lua_Debug
    {
        public int eventcode;
        public IntPtr name;
        public IntPtr namewhat;
        public IntPtr what;
        public IntPtr source;
        public int currentline;
        public int linedefined;
        public int lastlinedefined;
    }
}
