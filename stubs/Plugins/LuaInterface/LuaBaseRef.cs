// Stand-in for ToLua's LuaBaseRef, LuaFunction, LuaTable and LuaException: references to Lua values held
// in the registry (one that C# drops is queued for its state to release), and calls from C# into Lua in
// protected mode (a Lua error becomes a LuaException).
using System;
using System.Collections.Generic;
using KeraLua;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        /// <summary>
        /// Only the message is kept in this stub, while ToLua's LuaException also takes an inner
        /// exception and keeps a stack trace of its own.
        /// </summary>
        public LuaException(string msg) : base(msg)
        {
        }
    }

    public abstract class LuaBaseRef : IDisposable
    {
        protected int reference;
        protected LuaState luaState;

        protected LuaBaseRef(int reference, LuaState state)
        {
            this.reference = reference;
            luaState = state;
        }

        /// <summary>A reference C# dropped: queued for its state to release on the main thread (no Lua call here).</summary>
        ~LuaBaseRef()
        {
            if (reference > 0 && luaState != null) luaState.QueueUnref(reference);
        }

        public bool IsAlive { get { return reference > 0 && luaState != null && luaState.lua != null; } }

        internal void Push(IntPtr L)
        {
            if (!IsAlive) throw new LuaException("the Lua reference is disposed");
            LuaDLL.S(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        /// <summary>
        /// One Dispose releases the registry reference here, while ToLua's LuaBaseRef counts the
        /// references taken with AddRef and releases only when that count falls to zero.
        /// </summary>
        public virtual void Dispose()
        {
            if (IsAlive) luaState.lua.Unref(LuaRegistry.Index, reference);
            reference = 0;
            GC.SuppressFinalize(this);
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        public LuaFunction(int reference, LuaState state) : base(reference, state)
        {
        }

        /// <summary>Calls the function with the arguments and returns all its results.</summary>
        public object[] LazyCall(params object[] args)
        {
            Push(luaState.L);
            Lua s = luaState.lua;
            int top = s.GetTop() - 1;
            int n = args == null ? 0 : args.Length;
            s.CheckStack(n + 1);
            for (int i = 0; i < n; i++) ToLua.Push(luaState.L, args[i]);
            luaState.PCall(top, n);
            int count = s.GetTop() - top;
            object[] results = ToLua.ToParamsObject(luaState.L, top + 1, count);
            s.SetTop(top);
            return results;
        }

        public void Call(params object[] args)
        {
            LazyCall(args);
        }

        public R Invoke<R>()
        {
            return ConvertResult<R>(LazyCall());
        }

        public R Invoke<T1, R>(T1 arg1)
        {
            return ConvertResult<R>(LazyCall(arg1));
        }

        public R Invoke<T1, T2, R>(T1 arg1, T2 arg2)
        {
            return ConvertResult<R>(LazyCall(arg1, arg2));
        }

        static R ConvertResult<R>(object[] results)
        {
            return (R)ConvertTo(results.Length > 0 ? results[0] : null, typeof(R));
        }

        internal static object ConvertTo(object value, Type type)
        {
            if (value == null || type == typeof(void)) return null;
            if (type.IsInstanceOfType(value)) return value;
            if (type.IsEnum) return Enum.ToObject(type, Convert.ToInt64(value));
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(value, type);
            return value;
        }
    }

    public class LuaTable : LuaBaseRef
    {
        public LuaTable(int reference, LuaState state) : base(reference, state)
        {
        }

        public object this[string key]
        {
            get
            {
                Lua s = luaState.lua;
                Push(luaState.L);
                s.PushString(key);
                s.RawGet(-2);
                object o = ToLua.ToVarObject(luaState.L, -1);
                s.Pop(2);
                return o;
            }
            set
            {
                Lua s = luaState.lua;
                Push(luaState.L);
                s.PushString(key);
                ToLua.Push(luaState.L, value);
                s.RawSet(-3);
                s.Pop(1);
            }
        }
    }
}
