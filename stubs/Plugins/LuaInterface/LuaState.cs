// Stand-in for ToLua's LuaState: a real Lua 5.4 state (KeraLua) with modules as nested global tables, a
// metatable per registered class (base class chain, functions, RegVar getters and setters), static libs
// and enums. C# objects go to Lua as full userdata holding an id into an object table. Every C# function
// is registered inside a small Lua wrapper that raises the error marker in Lua. References C# dropped are
// released on the main thread at the next call in.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        const string Runtime = @"
local MARK = ...
local rawget, rawset, rawequal, error, tostring, setmetatable, type = rawget, rawset, rawequal, error, tostring, setmetatable, type
local R = {}
local function check(m, ...)
  if rawequal(m, MARK) then error((...), 2) end
  return m, ...
end
function R.wrap(cf) return function(...) return check(cf(...)) end end
local function lookup(mt, k, self)
  local m = mt
  while m do
    local v = rawget(m, k)
    if v ~= nil then return v end
    local g = rawget(m, '.get')
    local f = g and rawget(g, k)
    if f then return f(self) end
    m = rawget(m, '.base')
  end
  return nil
end
local function assign(mt, self, k, v, static)
  local m = mt
  while m do
    local s = rawget(m, '.set')
    local f = s and rawget(s, k)
    if f then f(self, v) return end
    local g = rawget(m, '.get')
    if g and rawget(g, k) then error('property ' .. tostring(k) .. ' is read-only', 3) end
    m = rawget(m, '.base')
  end
  if static then rawset(self, k, v) return end
  error('field or property ' .. tostring(k) .. ' does not exist', 3)
end
function R.class(mt)
  rawset(mt, '__index', function(self, k) return lookup(mt, k, self) end)
  rawset(mt, '__newindex', function(self, k, v) assign(mt, self, k, v, false) end)
  setmetatable(mt, {
    __index = function(t, k) return lookup(mt, k, t) end,
    __newindex = function(t, k, v) assign(mt, t, k, v, true) end,
    __call = function(t, ...)
      local new = lookup(mt, 'New', t)
      if new == nil then error('class ' .. tostring(rawget(mt, '.name')) .. ' has no constructor', 2) end
      return new(...)
    end,
  })
end
function R.find(name)
  local v = _G
  for part in string.gmatch(name, '[^%.]+') do
    if type(v) ~= 'table' and type(v) ~= 'userdata' then return nil end
    v = v[part]
    if v == nil then return nil end
  end
  return v
end
return R
";

        static readonly Dictionary<IntPtr, LuaState> states = new Dictionary<IntPtr, LuaState>();

        public IntPtr L;
        internal Lua lua;
        internal int markRef;
        int uboxRef, runtimeRef;
        readonly List<Delegate> keep = new List<Delegate>();
        readonly List<object> objects = new List<object> { null };
        readonly Stack<int> freeIds = new Stack<int>();
        readonly ConcurrentQueue<int> unrefs = new ConcurrentQueue<int>();
        readonly Dictionary<object, int> objectIds = new Dictionary<object, int>(new IdentityComparer());
        readonly Dictionary<Type, int> metaRefs = new Dictionary<Type, int>();
        readonly Dictionary<int, Type> refTypes = new Dictionary<int, Type>();
        readonly HashSet<Type> registered = new HashSet<Type>();
        readonly Dictionary<Type, int> pushMeta = new Dictionary<Type, int>();
        readonly List<string> searchPaths = new List<string>();
        readonly Stack<string> moduleNames = new Stack<string>();
        LuaCSFunction gcFunction, eqFunction;

        public LuaState()
        {
            lua = new Lua(true);
            lua.Encoding = Encoding.UTF8;
            L = lua.Handle;
            states[L] = this;
            gcFunction = Collect;
            eqFunction = DefaultEquals;

            lua.NewTable();
            markRef = lua.Ref(LuaRegistry.Index);
            lua.NewTable();
            lua.NewTable();
            lua.PushString("v");
            lua.SetField(-2, "__mode");
            lua.SetMetaTable(-2);
            uboxRef = lua.Ref(LuaRegistry.Index);
            lua.LoadString(Runtime, "tolua");
            lua.RawGetInteger(LuaRegistry.Index, markRef);
            lua.Call(1, 1);
            runtimeRef = lua.Ref(LuaRegistry.Index);

            PushFunction(TypeOf);
            lua.SetGlobal("typeof");
            int arrayRef = GetMetaReference(typeof(Array));
            registered.Add(typeof(Array));
            lua.RawGetInteger(LuaRegistry.Index, arrayRef);
            PushFunction(ArrayIndex);
            RawSetField("__index");
            PushFunction(ArrayLength);
            RawSetField("__len");
            lua.Pop(1);
        }

        public static LuaState Get(IntPtr ptr)
        {
            LuaState state;
            if (states.TryGetValue(ptr, out state)) return state;
            states.TryGetValue(Lua.FromIntPtr(ptr).MainThread.Handle, out state);
            return state;
        }

        /// <summary>The main state is usable from here on; the Lua side of ToLua needs no start-up here.</summary>
        public void Start()
        {
        }

        public void AddSearchPath(string fullPath)
        {
            // Any path is accepted in this stub, while ToLua throws a LuaException for a path that
            // is not rooted.
            fullPath = fullPath.Replace('\\', '/').TrimEnd('/');
            if (searchPaths.Contains(fullPath)) return;
            searchPaths.Insert(0, fullPath);
            lua.GetGlobal("package");
            lua.PushString(fullPath + "/?.lua;");
            lua.GetField(-2, "path");
            lua.Concat(2);
            lua.SetField(-2, "path");
            lua.Pop(1);
        }

        public string FindFile(string fileName)
        {
            if (!fileName.EndsWith(".lua")) fileName += ".lua";
            if (Path.IsPathRooted(fileName)) return File.Exists(fileName) ? fileName : null;
            foreach (string dir in searchPaths)
            {
                string path = Path.Combine(dir, fileName);
                if (File.Exists(path)) return path;
            }
            return null;
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            int top = lua.GetTop();
            LuaStatus status = lua.LoadString(chunk, chunkName);
            if (status != LuaStatus.OK) ThrowError(top);
            PCall(top, 0);
            lua.SetTop(top);
        }

        public void DoFile(string fileName)
        {
            string path = FindFile(fileName);
            if (path == null) throw new LuaException(string.Format("cannot open {0}", fileName));
            DoString(File.ReadAllText(path), "@" + path);
        }

        public LuaFunction GetFunction(string funcName, bool beLogMiss = true)
        {
            // Each call here takes a new registry reference and builds a new LuaFunction, while
            // ToLua keeps the functions it has handed out by name and returns the cached one while
            // it is still alive.
            return GetRef(funcName, LuaType.Function, beLogMiss, r => new LuaFunction(r, this)) as LuaFunction;
        }

        public LuaTable GetTable(string tableName, bool beLogMiss = true)
        {
            return GetRef(tableName, LuaType.Table, beLogMiss, r => new LuaTable(r, this)) as LuaTable;
        }

        LuaBaseRef GetRef(string name, LuaType type, bool beLogMiss, Func<int, LuaBaseRef> make)
        {
            int top = lua.GetTop();
            PushRuntime("find");
            lua.PushString(name);
            PCall(top, 1);
            if (lua.Type(-1) != type)
            {
                lua.SetTop(top);
                if (beLogMiss) Debugger.LogWarning("Lua {0} {1} not exists", type == LuaType.Function ? "function" : "table", name);
                return null;
            }
            return make(lua.Ref(LuaRegistry.Index));
        }

        public int LuaGC(LuaGCOptions what, int data = 0)
        {
            ReleaseRefs();
            return lua.GarbageCollector((LuaGC)(int)what, data);
        }

        public void Collect()
        {
            LuaGC(LuaGCOptions.LUA_GCCOLLECT, 0);
        }

        /// <summary>The number of C# objects that Lua still holds.</summary>
        public int ObjectCount { get { return objects.Count - 1 - freeIds.Count; } }

        public void Dispose()
        {
            if (lua == null) return;
            lua.Close();
            states.Remove(L);
            lua = null;
            L = IntPtr.Zero;
            objects.Clear();
            objectIds.Clear();
        }

        // ---- calls from C# into Lua ----

        /// <summary>Calls the function below the arguments above top in protected mode.</summary>
        internal void PCall(int top, int nargs)
        {
            ReleaseRefs();
            if (lua.PCall(nargs, LUA_MULTRET, 0) != LuaStatus.OK) ThrowError(top);
        }

        const int LUA_MULTRET = -1;

        /// <summary>Called by the finalizer thread: only queues the reference, for the main thread to release.</summary>
        internal void QueueUnref(int reference)
        {
            unrefs.Enqueue(reference);
        }

        /// <summary>Releases the queued references of collected LuaFunctions and LuaTables, on the main thread.</summary>
        void ReleaseRefs()
        {
            int r;
            while (unrefs.TryDequeue(out r)) lua.Unref(LuaRegistry.Index, r);
        }

        void ThrowError(int top)
        {
            string msg = lua.ToString(-1, false) ?? "error object is not a string";
            lua.SetTop(top);
            throw new LuaException(msg);
        }

        internal void PushRuntime(string name)
        {
            lua.RawGetInteger(LuaRegistry.Index, runtimeRef);
            lua.PushString(name);
            lua.RawGet(-2);
            lua.Remove(-2);
        }

        /// <summary>Pushes the C# function wrapped so that an error it reports is raised in Lua.</summary>
        internal void PushFunction(LuaCSFunction f)
        {
            KeraLua.LuaFunction tramp = p =>
            {
                try { return f(p); }
                catch (Exception e)
                {
                    try { return LuaDLL.toluaL_exception(p, e); }
                    catch (Exception) { return 0; }
                }
            };
            keep.Add(tramp);
            PushRuntime("wrap");
            lua.PushCFunction(tramp);
            lua.Call(1, 1);
        }

        /// <summary>Sets t[name] = v without metamethods, for t at -2 and v at -1; pops v.</summary>
        void RawSetField(string name)
        {
            lua.PushString(name);
            lua.Insert(-2);
            lua.RawSet(-3);
        }

        // ---- registration ----

        public void BeginModule(string name)
        {
            if (name == null)
            {
                lua.PushGlobalTable();
                moduleNames.Push("");
                return;
            }
            PushSubTable(name);
            moduleNames.Push(name);
        }

        public void EndModule()
        {
            lua.Pop(1);
            moduleNames.Pop();
        }

        void PushSubTable(string name)
        {
            lua.PushString(name);
            lua.RawGet(-2);
            if (lua.Type(-1) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                lua.PushCopy(-1);
                RawSetFieldAt(-3, name);
            }
        }

        void RawSetFieldAt(int tableIndex, string name)
        {
            int t = lua.AbsIndex(tableIndex);
            lua.PushString(name);
            lua.Insert(-2);
            lua.RawSet(t);
        }

        string FullName(string name)
        {
            var parts = new List<string>();
            foreach (string m in moduleNames) if (!string.IsNullOrEmpty(m)) parts.Insert(0, m);
            parts.Add(name);
            return string.Join(".", parts);
        }

        public int BeginClass(Type t, Type baseType, string name = null)
        {
            name = name ?? GetTypeName(t);
            int r = GetMetaReference(t);
            registered.Add(t);
            pushMeta.Clear();
            lua.RawGetInteger(LuaRegistry.Index, r);
            lua.PushString(FullName(name));
            RawSetField(".name");
            if (baseType != null)
            {
                lua.RawGetInteger(LuaRegistry.Index, GetMetaReference(baseType));
                RawSetField(".base");
            }
            lua.PushCopy(-1);
            RawSetFieldAt(-3, name);
            moduleNames.Push(name);
            return r;
        }

        public void EndClass()
        {
            lua.Pop(1);
            moduleNames.Pop();
        }

        public int BeginEnum(Type t)
        {
            return BeginClass(t, null);
        }

        public void EndEnum()
        {
            EndClass();
        }

        public void BeginStaticLibs(string name)
        {
            PushSubTable(name);
            lua.PushString(".get");
            lua.RawGet(-2);
            if (lua.Type(-1) != LuaType.Table)
            {
                lua.Pop(1);
                lua.NewTable();
                RawSetField(".get");
                lua.NewTable();
                RawSetField(".set");
                lua.PushString(FullName(name));
                RawSetField(".name");
                PushRuntime("class");
                lua.PushCopy(-2);
                lua.Call(1, 0);
            }
            else lua.Pop(1);
            moduleNames.Push(name);
        }

        public void EndStaticLibs()
        {
            EndClass();
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            PushFunction(func);
            RawSetField(name);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (get != null) RegAccessor(".get", name, get);
            if (set != null) RegAccessor(".set", name, set);
        }

        void RegAccessor(string table, string name, LuaCSFunction f)
        {
            lua.PushString(table);
            lua.RawGet(-2);
            PushFunction(f);
            RawSetField(name);
            lua.Pop(1);
        }

        public int GetMetaReference(Type t)
        {
            int r;
            if (metaRefs.TryGetValue(t, out r)) return r;
            lua.NewTable();
            lua.NewTable();
            RawSetField(".get");
            lua.NewTable();
            RawSetField(".set");
            lua.PushString(GetTypeName(t));
            RawSetField(".name");
            PushFunction(gcFunction);
            RawSetField("__gc");
            PushFunction(ToLua.op_ToString);
            RawSetField("__tostring");
            PushFunction(eqFunction);
            RawSetField("__eq");
            PushRuntime("class");
            lua.PushCopy(-2);
            lua.Call(1, 0);
            r = lua.Ref(LuaRegistry.Index);
            lua.RawGetInteger(LuaRegistry.Index, r);
            lua.PushInteger(r);
            RawSetField(".ref");
            lua.Pop(1);
            metaRefs[t] = r;
            refTypes[r] = t;
            return r;
        }

        static string GetTypeName(Type t)
        {
            string name = t.Name;
            int tick = name.IndexOf('`');
            return tick < 0 ? name : name.Substring(0, tick);
        }

        // ---- the object table ----

        /// <summary>The metatable for an object of type t: its own or its nearest registered base's.</summary>
        int MetaForPush(Type t)
        {
            int r;
            if (pushMeta.TryGetValue(t, out r)) return r;
            for (Type x = t; x != null; x = x.BaseType)
                if (registered.Contains(x)) { r = metaRefs[x]; break; }
            if (r == 0) r = GetMetaReference(typeof(object));
            pushMeta[t] = r;
            return r;
        }

        internal void PushObject(IntPtr l, object o)
        {
            Lua s = LuaDLL.S(l);
            int meta = MetaForPush(o.GetType());
            s.CheckStack(4);
            s.RawGetInteger(LuaRegistry.Index, uboxRef);
            int id;
            if (objectIds.TryGetValue(o, out id))
            {
                if (s.RawGetInteger(-1, id) == LuaType.UserData)
                {
                    s.Remove(-2);
                    return;
                }
                s.Pop(1);
                objectIds.Remove(o);
            }
            if (freeIds.Count > 0) { id = freeIds.Pop(); objects[id] = o; }
            else { id = objects.Count; objects.Add(o); }
            objectIds[o] = id;
            IntPtr p = s.NewUserData(4);
            Marshal.WriteInt32(p, id);
            s.RawGetInteger(LuaRegistry.Index, meta);
            s.SetMetaTable(-2);
            s.PushCopy(-1);
            s.RawSetInteger(-3, id);
            s.Remove(-2);
        }

        /// <summary>The id of the object userdata at index, or -1 when the value is no object of ours.</summary>
        internal static int ObjectId(Lua s, int index)
        {
            if (s.Type(index) != LuaType.UserData || !s.GetMetaTable(index)) return -1;
            s.PushString(".ref");
            LuaType t = s.RawGet(-2);
            s.Pop(2);
            if (t != LuaType.Number) return -1;
            return Marshal.ReadInt32(s.ToUserData(index));
        }

        internal object GetObject(int id)
        {
            return id > 0 && id < objects.Count ? objects[id] : null;
        }

        int Collect(IntPtr l)
        {
            int id = ObjectId(LuaDLL.S(l), 1);
            if (id <= 0 || id >= objects.Count || objects[id] == null) return 0;
            object o = objects[id];
            objects[id] = null;
            freeIds.Push(id);
            int current;
            if (o != null && objectIds.TryGetValue(o, out current) && current == id) objectIds.Remove(o);
            return 0;
        }

        static int DefaultEquals(IntPtr l)
        {
            object a = ToLua.ToObject(l, 1), b = ToLua.ToObject(l, 2);
            var ua = a as UnityEngine.Object;
            var ub = b as UnityEngine.Object;
            bool eq = ua != null || ub != null ? ua == ub : Equals(a, b);
            LuaDLL.lua_pushboolean(l, eq);
            return 1;
        }

        /// <summary>typeof(classTable) or typeof("Full.Type.Name") gives the System.Type.</summary>
        int TypeOf(IntPtr l)
        {
            Lua s = LuaDLL.S(l);
            Type t = null;
            if (s.Type(1) == LuaType.Table)
            {
                s.PushString(".ref");
                if (s.RawGet(1) == LuaType.Number) refTypes.TryGetValue((int)s.ToInteger(-1), out t);
            }
            else if (s.Type(1) == LuaType.String)
            {
                string name = s.ToString(1, false);
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    t = asm.GetType(name);
                    if (t != null) break;
                }
            }
            else t = ToLua.ToObject(l, 1) is object o ? o.GetType() : null;
            ToLua.Push(l, t);
            return 1;
        }

        static int ArrayIndex(IntPtr l)
        {
            var arr = (Array)ToLua.ToObject(l, 1);
            Lua s = LuaDLL.S(l);
            if (s.Type(2) == LuaType.Number) ToLua.Push(l, arr.GetValue((int)s.ToNumber(2)));
            else if (s.Type(2) == LuaType.String && s.ToString(2, false) == "Length") s.PushInteger(arr.Length);
            else s.PushNil();
            return 1;
        }

        static int ArrayLength(IntPtr l)
        {
            LuaDLL.S(l).PushInteger(((Array)ToLua.ToObject(l, 1)).Length);
            return 1;
        }

        sealed class IdentityComparer : IEqualityComparer<object>
        {
            public new bool Equals(object a, object b) { return a is Enum ? a.Equals(b) : ReferenceEquals(a, b); }
            public int GetHashCode(object o) { return o is Enum ? o.GetHashCode() : RuntimeHelpers.GetHashCode(o); }
        }
    }
}
