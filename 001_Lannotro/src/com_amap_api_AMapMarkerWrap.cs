/// <summary>
/// Exposes com.amap.api.AMapMarker to Lua through ToLua. Register maps Lua names to static
/// callbacks that pull arguments off the Lua stack, call the marker and push results back. Lua can
/// construct a marker from a Transform and two numbers, destroy it, read and replace its root
/// Transform, and read obj, latitude and longitude. Any exception in a callback is turned into a
/// Lua error.
/// </summary>
public class com_amap_api_AMapMarkerWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(com.amap.api.AMapMarker), typeof(object), null);
		L.RegFunction("Destroy", Destroy);
		L.RegFunction("New", _Createcom_amap_api_AMapMarker);
		L.RegFunction("__tostring", LuaInterface.ToLua.op_ToString);
		L.RegVar("root", get_root, set_root);
		// obj, latitude and longitude have no setter, so assigning them from Lua fails; root is
		// the only writable member.
		L.RegVar("obj", get_obj, null);
		L.RegVar("latitude", get_latitude, null);
		L.RegVar("longitude", get_longitude, null);
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _Createcom_amap_api_AMapMarker(System.IntPtr L)
	{
		try
		{
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			// Exactly three arguments are required, with no self slot, because New is called with
			// dot syntax on the class rather than on an instance.
			if (count == 3)
			{
				UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 1);
				// Both coordinates must be numeric; luaL_checknumber raises a Lua error for
				// non-numeric values instead of defaulting to zero.
				double arg1 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
				double arg2 = (double)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				com.amap.api.AMapMarker obj = new com.amap.api.AMapMarker(arg0, arg1, arg2);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}

			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: com.amap.api.AMapMarker.New");
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Destroy(System.IntPtr L)
	{
		try
		{
			// Only the marker itself is expected on the stack, since Destroy takes no further
			// arguments.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			com.amap.api.AMapMarker obj = (com.amap.api.AMapMarker)LuaInterface.ToLua.CheckObject<com.amap.api.AMapMarker>(L, 1);
			obj.Destroy();
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_root(System.IntPtr L)
	{
		object o = null;

		try
		{
			// A nil receiver leaves o null, so reading root throws and the catch reports it as
			// indexing root on a nil value.
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapMarker obj = (com.amap.api.AMapMarker)o;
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
	static int get_obj(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapMarker obj = (com.amap.api.AMapMarker)o;
			UnityEngine.Transform ret = obj.obj;
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index obj on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_latitude(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapMarker obj = (com.amap.api.AMapMarker)o;
			double ret = obj.latitude;
			// The coordinate is pushed as a Lua float number and keeps its fractional part, unlike
			// the integer Count on the layer.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index latitude on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_longitude(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapMarker obj = (com.amap.api.AMapMarker)o;
			double ret = obj.longitude;
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o, "attempt to index longitude on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_root(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			com.amap.api.AMapMarker obj = (com.amap.api.AMapMarker)o;
			// Only a Transform may be assigned to root; any other type fails CheckObject and
			// raises a Lua error before the marker is changed.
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
