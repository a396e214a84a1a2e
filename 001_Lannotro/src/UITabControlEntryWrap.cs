/// <summary>
/// Exposes UITabControlEntry to Lua through the ToLua binding: Register opens a class table
/// deriving from object, binds a two-GameObject constructor as New, a __tostring metamethod, and
/// read-write Panel and Tab properties, then closes the class. Each static delegate field holds the
/// method-group conversion, so repeated Register calls reuse the same delegate instance. Every
/// callback reads its arguments from the Lua stack at L, returns how many values it pushed, and
/// turns C# exceptions into Lua errors via toluaL_exception.
/// </summary>
public class UITabControlEntryWrap
{
	/// <summary>
	/// Null until the first Register call assigns it; later calls reuse the stored delegate.
	/// </summary>
	private static LuaInterface.LuaCSFunction newFunction;
	private static LuaInterface.LuaCSFunction getPanelFunction;
	private static LuaInterface.LuaCSFunction setPanelFunction;
	private static LuaInterface.LuaCSFunction getTabFunction;
	private static LuaInterface.LuaCSFunction setTabFunction;
	private static LuaInterface.LuaCSFunction toStringFunction;

	public static void Register(LuaInterface.LuaState L)
	{
		// Must come before the RegFunction and RegVar calls, which add members to the class opened
		// here until EndClass.
		L.BeginClass(typeof(UITabControlEntry), typeof(object), null);
		L.RegFunction(("New"), newFunction != null ? newFunction : (newFunction = _CreateUITabControlEntry));
		L.RegFunction(("__tostring"), toStringFunction != null ? toStringFunction : (toStringFunction = LuaInterface.ToLua.op_ToString));
		L.RegVar(("Panel"), getPanelFunction != null ? getPanelFunction : (getPanelFunction = get_Panel), setPanelFunction != null ? setPanelFunction : (setPanelFunction = set_Panel));
		L.RegVar(("Tab"), getTabFunction != null ? getTabFunction : (getTabFunction = get_Tab), setTabFunction != null ? setTabFunction : (setTabFunction = set_Tab));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateUITabControlEntry(System.IntPtr L)
	{
		try
		{
			// The constructor accepts exactly two Lua arguments, so New(a, b) gives count 2 and
			// any other count raises the ctor error.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 2)
			{
				UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.GameObject));
				UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
				UITabControlEntry obj = new UITabControlEntry(arg0, arg1);
				LuaInterface.ToLua.PushObject(L, obj);
				// The new entry is the only value left on the stack.
				return 1;
			}
			else
			{
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: UITabControlEntry.New");
			}
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Panel(System.IntPtr L)
	{
		object obj = null;

		try
		{
			// Slot 1 holds the entry itself; if it is nil, reading Panel throws and the catch
			// reports the nil-index message.
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UITabControlEntry o = (UITabControlEntry)obj;
			UnityEngine.GameObject ret = o.Panel;
			// Returns 1 because the GameObject is the only value pushed.
			LuaInterface.ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Panel on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Tab(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UITabControlEntry o = (UITabControlEntry)obj;
			UnityEngine.GameObject ret = o.Tab;
			LuaInterface.ToLua.PushSealed(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Tab on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_Panel(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UITabControlEntry o = (UITabControlEntry)obj;
			// Slot 2 holds the new value, which is checked to be a GameObject before it is
			// assigned.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			o.Panel = arg0;
			// Setters push nothing, so they return 0.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Panel on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_Tab(System.IntPtr L)
	{
		object obj = null;

		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			UITabControlEntry o = (UITabControlEntry)obj;
			// As in set_Panel, slot 2 must be a GameObject.
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			o.Tab = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, obj, "attempt to index Tab on a nil value");
		}
	}
}
