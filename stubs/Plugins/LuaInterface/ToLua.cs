// Stand-in for ToLua's ToLua class: the Check*, To* and Push* helpers the wraps call. Check* throw
// LuaException (the wraps' catch blocks hand it to toluaL_exception). Vector2/3/4, Quaternion and Color
// go to Lua as plain tables with x, y, z, w (r, g, b, a) fields; other C# objects as object userdata.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    public static class ToLua
    {
        static Lua S(IntPtr L) { return LuaDLL.S(L); }

        internal static LuaException ArgError(IntPtr L, int pos, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", pos, expected, TypeNameAt(L, pos)));
        }

        static string TypeNameAt(IntPtr L, int pos)
        {
            Lua s = S(L);
            object o = ToObject(L, pos);
            if (o != null) return o.GetType().FullName;
            return s.TypeName(s.Type(pos));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count) throw new LuaException(string.Format("no overload for method takes '{0}' arguments", n));
        }

        /// <summary>The C# object of an object userdata; null for any other value.</summary>
        public static object ToObject(IntPtr L, int pos)
        {
            int id = LuaState.ObjectId(S(L), pos);
            return id < 0 ? null : LuaState.Get(L).GetObject(id);
        }

        /// <summary>Any Lua value as C#: numbers as double, tables and functions as references.</summary>
        public static object ToVarObject(IntPtr L, int pos)
        {
            Lua s = S(L);
            switch (s.Type(pos))
            {
                case LuaType.Number: return s.ToNumber(pos);
                case LuaType.String: return s.ToString(pos, false);
                case LuaType.Boolean: return s.ToBoolean(pos);
                // Every table comes back as a LuaTable in this stub, even one that was pushed from
                // a Vector3. ToLua instead turns a table that carries its Vector3, Quaternion or
                // Color metatable back into that struct.
                case LuaType.Table: return new LuaTable(RefAt(s, pos), LuaState.Get(L));
                case LuaType.Function: return new LuaFunction(RefAt(s, pos), LuaState.Get(L));
                case LuaType.UserData: return ToObject(L, pos);
                default: return null;
            }
        }

        static int RefAt(Lua s, int pos)
        {
            s.PushCopy(pos);
            return s.Ref(LuaRegistry.Index);
        }

        public static object[] ToParamsObject(IntPtr L, int stackPos, int count)
        {
            object[] list = new object[Math.Max(count, 0)];
            for (int i = 0; i < list.Length; i++) list[i] = ToVarObject(L, stackPos + i);
            return list;
        }

        public static string ToString(IntPtr L, int stackPos)
        {
            return LuaDLL.lua_tostring(L, stackPos);
        }

        public static object CheckObject<T>(IntPtr L, int stackPos)
        {
            return CheckObject(L, stackPos, typeof(T));
        }

        public static object CheckObject(IntPtr L, int stackPos, Type type)
        {
            Lua s = S(L);
            LuaType t = s.Type(stackPos);
            if ((t == LuaType.Nil || t == LuaType.None) && !type.IsValueType) return null;
            object o = ToObject(L, stackPos);
            if (o != null && type.IsInstanceOfType(o)) return o;
            throw ArgError(L, stackPos, type.FullName);
        }

        public static string CheckString(IntPtr L, int stackPos)
        {
            LuaType t = S(L).Type(stackPos);
            if (t == LuaType.String || t == LuaType.Number) return LuaDLL.lua_tostring(L, stackPos);
            if (t == LuaType.Nil || t == LuaType.None) return null;
            throw ArgError(L, stackPos, "string");
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int stackPos)
        {
            Lua s = S(L);
            LuaType t = s.Type(stackPos);
            if (t == LuaType.Function) return new LuaFunction(RefAt(s, stackPos), LuaState.Get(L));
            if (t == LuaType.Nil || t == LuaType.None) return null;
            throw ArgError(L, stackPos, "function");
        }

        public static LuaTable CheckLuaTable(IntPtr L, int stackPos)
        {
            Lua s = S(L);
            LuaType t = s.Type(stackPos);
            if (t == LuaType.Table) return new LuaTable(RefAt(s, stackPos), LuaState.Get(L));
            if (t == LuaType.Nil || t == LuaType.None) return null;
            throw ArgError(L, stackPos, "table");
        }

        public static T CheckDelegate<T>(IntPtr L, int stackPos) where T : Delegate
        {
            LuaType t = S(L).Type(stackPos);
            if (t == LuaType.Function) return (T)DelegateTraits<T>.Create(CheckLuaFunction(L, stackPos));
            if (t == LuaType.Nil || t == LuaType.None) return null;
            T d = ToObject(L, stackPos) as T;
            if (d != null) return d;
            throw ArgError(L, stackPos, typeof(T).FullName);
        }

        static float Field(Lua s, int pos, string name)
        {
            s.GetField(pos, name);
            float v = (float)s.ToNumber(-1);
            s.Pop(1);
            return v;
        }

        public static Vector2 ToVector2(IntPtr L, int stackPos)
        {
            Lua s = S(L);
            if (s.Type(stackPos) != LuaType.Table) return Vector2.zero;
            return new Vector2(Field(s, stackPos, "x"), Field(s, stackPos, "y"));
        }

        public static Vector3 ToVector3(IntPtr L, int stackPos)
        {
            Lua s = S(L);
            if (s.Type(stackPos) != LuaType.Table) return Vector3.zero;
            return new Vector3(Field(s, stackPos, "x"), Field(s, stackPos, "y"), Field(s, stackPos, "z"));
        }

        // ---- pushing ----

        static void PushFields(IntPtr L, string names, params float[] values)
        {
            Lua s = S(L);
            // The table gets no metatable in this stub, so Lua methods such as Vector3's are
            // missing. ToLua builds these tables through its Lua Vector3, Quaternion and Color
            // classes.
            s.CreateTable(0, values.Length);
            for (int i = 0; i < values.Length; i++)
            {
                s.PushNumber(values[i]);
                s.SetField(-2, names[i].ToString());
            }
        }

        public static void Push(IntPtr L, Vector2 v) { PushFields(L, "xy", v.x, v.y); }
        public static void Push(IntPtr L, Vector3 v) { PushFields(L, "xyz", v.x, v.y, v.z); }
        public static void Push(IntPtr L, Vector4 v) { PushFields(L, "xyzw", v.x, v.y, v.z, v.w); }
        public static void Push(IntPtr L, Quaternion q) { PushFields(L, "xyzw", q.x, q.y, q.z, q.w); }
        public static void Push(IntPtr L, Color c) { PushFields(L, "rgba", c.r, c.g, c.b, c.a); }
        public static void Push(IntPtr L, string str) { LuaDLL.lua_pushstring(L, str); }
        public static void Push(IntPtr L, bool b) { LuaDLL.lua_pushboolean(L, b); }
        public static void Push(IntPtr L, int n) { LuaDLL.lua_pushinteger(L, n); }
        /// <summary>
        /// A long goes to Lua as a plain integer in this stub, whereas ToLua pushes it as its own
        /// int64 value.
        /// </summary>
        public static void Push(IntPtr L, long n) { LuaDLL.lua_pushinteger(L, n); }
        public static void Push(IntPtr L, double d) { LuaDLL.lua_pushnumber(L, d); }
        public static void Push(IntPtr L, Enum e) { PushObject(L, e); }
        public static void Push(IntPtr L, Array array) { PushObject(L, array); }
        public static void Push(IntPtr L, Type t) { PushObject(L, t); }
        public static void Push(IntPtr L, Delegate d) { PushObject(L, d); }
        public static void Push(IntPtr L, UnityEngine.Object obj) { PushObject(L, obj); }

        public static void Push(IntPtr L, LuaBaseRef r)
        {
            if (r == null) LuaDLL.lua_pushnil(L);
            else r.Push(L);
        }

        /// <summary>Any C# value, by its runtime type.</summary>
        public static void Push(IntPtr L, object o)
        {
            switch (o)
            {
                case null: LuaDLL.lua_pushnil(L); break;
                case string str: Push(L, str); break;
                case bool b: Push(L, b); break;
                case int _: case long _: case short _: case byte _: case sbyte _: case ushort _: case uint _: case ulong _: case char _:
                    LuaDLL.lua_pushinteger(L, Convert.ToInt64(o)); break;
                case float _: case double _: case decimal _:
                    LuaDLL.lua_pushnumber(L, Convert.ToDouble(o)); break;
                case Vector2 v2: Push(L, v2); break;
                case Vector3 v3: Push(L, v3); break;
                case Vector4 v4: Push(L, v4); break;
                case Quaternion q: Push(L, q); break;
                case Color c: Push(L, c); break;
                case LuaBaseRef r: r.Push(L); break;
                default: PushObject(L, o); break;
            }
        }

        /// <summary>The object as object userdata; null and destroyed engine objects as nil.</summary>
        public static void PushObject(IntPtr L, object o)
        {
            if (o == null || o is UnityEngine.Object u && u == null) LuaDLL.lua_pushnil(L);
            else LuaState.Get(L).PushObject(L, o);
        }

        public static void PushSealed<T>(IntPtr L, T o)
        {
            PushObject(L, o);
        }

        public static void PushValue<T>(IntPtr L, T v) where T : struct
        {
            PushObject(L, v);
        }

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o != null ? o.ToString() : "null");
            return 1;
        }
    }
}
