/// <summary>
/// Exposes com.amap.api.AMapLayer to Lua through the ToLua runtime. Register declares the Lua-side
/// class and binds each Lua name to a static callback here. Each callback reads its arguments from
/// the Lua stack, forwards them to the layer, and pushes any result back. With colon-syntax calls
/// the layer sits at stack index 1 and the real arguments start at index 2. Each callback returns
/// how many values it left on the stack and turns any C# exception into a Lua error, so the
/// exception does not cross into native code.
/// </summary>
public class com_amap_api_AMapLayerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass and EndClass bracket the entries, so every RegFunction and RegVar for this
		// type has to sit between them.
		L.BeginClass(typeof(com.amap.api.AMapLayer), typeof(object), null);
		L.RegFunction("Add", Add);
		L.RegFunction("Remove", Remove);
		L.RegFunction("RemoveAt", RemoveAt);
		L.RegFunction("RemoveAll", RemoveAll);
		L.RegFunction("UpdateMarkers", UpdateMarkers);
		L.RegFunction("UpdateMarker", UpdateMarker);
		// New is the Lua-side constructor, so Lua writes AMapLayer.New(map) rather than reaching
		// the C# constructor directly.
		L.RegFunction("New", _Createcom_amap_api_AMapLayer);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		// A null setter makes Count read-only from Lua, while root gets both a getter and a
		// setter.
		L.RegVar("Count", get_Count, null);
		L.RegVar("root", get_root, set_root);
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets native Lua code invoke this callback on ahead-of-time compiled platforms;
	/// every callback in this class carries it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _Createcom_amap_api_AMapLayer(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Only the single-argument form is accepted; zero arguments, or two or more, fall
			// through to the Lua error below.
			if (count == 1)
			{
				com.amap.api.AMap arg0 = (com.amap.api.AMap)LuaInterface.ToLua.CheckObject<com.amap.api.AMap>(L, 1);
				com.amap.api.AMapLayer obj = new com.amap.api.AMapLayer(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}

			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: com.amap.api.AMapLayer.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Add(System.IntPtr L)
	{
		try
		{
			// Four slots means the layer itself plus a Transform and two numbers; any other count
			// raises a Lua error before anything is read.
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)LuaInterface.ToLua.CheckObject<com.amap.api.AMapLayer>(L, 1);
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			double arg1 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
			double arg2 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			com.amap.api.AMapMarker o = obj.Add(arg0, arg1, arg2);
			// The marker is pushed as userdata, so Lua can later pass it back to Remove or
			// UpdateMarker.
			LuaInterface.ToLua.PushObject(L, o);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Remove(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)LuaInterface.ToLua.CheckObject<com.amap.api.AMapLayer>(L, 1);
			com.amap.api.AMapMarker arg0 = (com.amap.api.AMapMarker)LuaInterface.ToLua.CheckObject<com.amap.api.AMapMarker>(L, 2);
			obj.Remove(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveAt(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)LuaInterface.ToLua.CheckObject<com.amap.api.AMapLayer>(L, 1);
			// The cast truncates the Lua number toward zero, so passing 2.7 removes index 2.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.RemoveAt(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int RemoveAll(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)LuaInterface.ToLua.CheckObject<com.amap.api.AMapLayer>(L, 1);
			obj.RemoveAll();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateMarkers(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)LuaInterface.ToLua.CheckObject<com.amap.api.AMapLayer>(L, 1);
			obj.UpdateMarkers();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int UpdateMarker(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)LuaInterface.ToLua.CheckObject<com.amap.api.AMapLayer>(L, 1);
			com.amap.api.AMapMarker arg0 = (com.amap.api.AMapMarker)LuaInterface.ToLua.CheckObject<com.amap.api.AMapMarker>(L, 2);
			obj.UpdateMarker(arg0);
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_Count(System.IntPtr L)
	{
		// o is declared outside the try so the catch can hand the receiver to the error routine;
		// it stays null when index 1 holds nil.
		object o = null;

		try
		{
			// ToObject does not enforce the type as CheckObject does, so a nil receiver reaches
			// the member read, which throws, and the catch reports it as indexing Count on nil.
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)o;
			int ret = obj.Count;
			// Count goes back as a Lua integer rather than a float number.
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index Count on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_root(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)o;
			UnityEngine.Transform ret = obj.root;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index root on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_root(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapLayer obj = (com.amap.api.AMapLayer)o;
			// The new value is type-checked with CheckObject, while the receiver is handled like
			// the getters' receivers.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			obj.root = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index root on a nil value");
		}
	}
}
