/*
 * Defines delegate types for the callback shapes used by the voice client and the native bridge,
 * plus static factories that turn a Lua function into the matching delegate. Each factory returns
 * a closure over the given LuaFunction that forwards its arguments, in order, to LuaFunction.Call.
 * This lets Lua code pass its functions where C# expects these delegates.
 */
using LuaInterface;
using UnityEngine;

public class IGIMDelegate
{
    public delegate void VoidDelegate();
    public delegate void VoidStringDelegate(string param);

    public delegate void VoidIntDelegate(int param);
    public delegate void VoidBoolDelegate(bool param);
    /// <summary>
    /// Carries a raw Android Java object. No Lua factory is defined for this type.
    /// </summary>
    public delegate void VoidJavaObjectDelegate(AndroidJavaObject param);

    public delegate void VoidIntDoubleDelegate(int param1, double param2);
    public delegate void VoidStringIntDelegate(string param1, int param2);
    public delegate void VoidStringLongDelegate(string param1, long param2);

    public delegate void VoidBoolStringDelegate(bool param1, string param2);
    public delegate void VoidStringStringDelegate(string param1, string param2);

    public delegate void VoidStringStringStringDelegate(string param1, string param2, string param3);


    /// <summary>
    /// Nothing is called at creation, because the LuaFunction is only captured. A null callback
    /// therefore raises NullReferenceException when the delegate is invoked, not here.
    /// </summary>
    public static VoidDelegate VoidDelegateCallback(LuaFunction callback)
    {
        VoidDelegate deleClick = delegate ()
        {
            callback.Call();
        };
        return deleClick;
    }

    public static VoidIntDelegate VoidIntDelegateCallback(LuaFunction callback)
    {
        VoidIntDelegate deleClick = delegate (int param)
        {
            callback.Call(param);
        };
        return deleClick;
    }

    public static VoidBoolDelegate VoidBoolDelegateCallback(LuaFunction callback)
    {
        VoidBoolDelegate deleClick = delegate (bool param)
        {
            callback.Call(param);
        };
        return deleClick;
    }

    public static VoidStringDelegate VoidStringDelegateCallback(LuaFunction callback)
    {
        VoidStringDelegate deleClick = delegate (string param)
        {
            callback.Call(param);
        };
        return deleClick;
    }
    
    /// <summary>
    /// The int and double are passed to Call as separate arguments in the same order, so the Lua
    /// function receives them as its first and second parameters.
    /// </summary>
    public static VoidIntDoubleDelegate VoidIntDoubleDelegateCallback(LuaFunction callback)
    {
        VoidIntDoubleDelegate deleClick = delegate (int param1, double param2)
        {
            callback.Call(param1, param2);
        };
        return deleClick;
    }
    public static VoidStringIntDelegate VoidStringIntDelegateCallback(LuaFunction callback)
    {
        VoidStringIntDelegate deleClick = delegate (string param1, int param2)
        {
            callback.Call(param1, param2);
        };
        return deleClick;
    }
    public static VoidStringLongDelegate VoidStringLongDelegateCallback(LuaFunction callback)
    {
        VoidStringLongDelegate deleClick = delegate (string param1, long param2)
        {
            callback.Call(param1, param2);
        };
        return deleClick;
    }
    
    public static VoidBoolStringDelegate VoidBoolStringDelegateCallback(LuaFunction callback)
    {
        VoidBoolStringDelegate deleClick = delegate (bool param1, string param2)
        {
            callback.Call(param1, param2);
        };
        return deleClick;
    }
    public static VoidStringStringDelegate VoidStringStringDelegateCallback(LuaFunction callback)
    {
        VoidStringStringDelegate deleClick = delegate (string param1, string param2)
        {
            callback.Call(param1, param2);
        };
        return deleClick;
    }
    /// <summary>
    /// This factory produces the three-string shape used for IGIMClient.SendMsg's success callback.
    /// The Lua function receives the three strings in the order the caller supplies them.
    /// </summary>
    public static VoidStringStringStringDelegate VoidStringStringStringDelegateCallback(LuaFunction callback)
    {
        VoidStringStringStringDelegate deleClick = delegate (string param1, string param2, string param3)
        {
            callback.Call(param1, param2, param3);
        };
        return deleClick;
    }
}
