// Stand-in for ToLua's TypeChecker, TypeTraits<T> and StackTraits<T>: whether the Lua values from a stack
// position on match a wrap's overload, and per-type check and push hooks that enum wraps set.
using System;
using KeraLua;

namespace LuaInterface
{
    public static class TypeChecker
    {
        public static bool CheckTypes<T1>(IntPtr L, int begin)
        {
            return TypeTraits<T1>.Check(L, begin);
        }

        public static bool CheckTypes<T1, T2>(IntPtr L, int begin)
        {
            return TypeTraits<T1>.Check(L, begin) && TypeTraits<T2>.Check(L, begin + 1);
        }

        public static bool CheckTypes<T1, T2, T3>(IntPtr L, int begin)
        {
            return CheckTypes<T1, T2>(L, begin) && TypeTraits<T3>.Check(L, begin + 2);
        }

        public static bool CheckTypes<T1, T2, T3, T4>(IntPtr L, int begin)
        {
            return CheckTypes<T1, T2, T3>(L, begin) && TypeTraits<T4>.Check(L, begin + 3);
        }

        public static bool CheckTypes<T1, T2, T3, T4, T5>(IntPtr L, int begin)
        {
            return CheckTypes<T1, T2, T3, T4>(L, begin) && TypeTraits<T5>.Check(L, begin + 4);
        }

        public static bool CheckEnumType(Type type, IntPtr L, int pos)
        {
            object o = ToLua.ToObject(L, pos);
            return o != null && o.GetType() == type;
        }

        /// <summary>Whether the Lua value at pos can be taken as a C# value of type t.</summary>
        public static bool CheckType(Type t, IntPtr L, int pos)
        {
            if (t == typeof(object)) return LuaDLL.lua_type(L, pos) != LuaTypes.LUA_TNONE;
            switch (LuaDLL.S(L).Type(pos))
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
                case LuaType.Number:
                    return t.IsPrimitive && t != typeof(bool) && t != typeof(IntPtr) || t == typeof(decimal);
                case LuaType.String:
                    return t == typeof(string);
                case LuaType.Boolean:
                    return t == typeof(bool);
                case LuaType.Function:
                    return t == typeof(LuaFunction) || typeof(Delegate).IsAssignableFrom(t);
                case LuaType.Table:
                    // Any table passes here for Vector2, Vector3, Vector4, Quaternion or Color.
                    // ToLua instead checks the table's value type, which it reads from the
                    // metatable.
                    return t == typeof(LuaTable) || IsLuaValueType(t);
                case LuaType.UserData:
                    object o = ToLua.ToObject(L, pos);
                    return o != null && t.IsInstanceOfType(o);
                default:
                    return false;
            }
        }

        static bool IsLuaValueType(Type t)
        {
            return t == typeof(UnityEngine.Vector2) || t == typeof(UnityEngine.Vector3) || t == typeof(UnityEngine.Vector4)
                || t == typeof(UnityEngine.Quaternion) || t == typeof(UnityEngine.Color);
        }
    }

    public static class TypeTraits<T>
    {
        public static Func<IntPtr, int, bool> Check = (L, pos) => TypeChecker.CheckType(typeof(T), L, pos);
    }

    public static class StackTraits<T>
    {
        public static Action<IntPtr, T> Push = (L, value) => ToLua.Push(L, value);
        public static Func<IntPtr, int, T> To = (L, pos) => (T)ToLua.ToVarObject(L, pos);
    }
}
