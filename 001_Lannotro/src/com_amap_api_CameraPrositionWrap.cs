/*
 * Exposes CameraProsition to Lua through ToLua, so scripts can create instances and read or write
 * its five numeric fields. Register builds the class table, and each callback below receives the
 * raw Lua state. Each callback reads the instance from stack slot 1 and returns how many values it
 * pushed. Exceptions are turned into Lua errors through toluaL_exception.
 */
using System;
using LuaInterface;
using com.amap.api;

public class com_amap_api_CameraPrositionWrap
{
	/// <summary>
	/// BeginClass opens the class table with object as its base. Every RegFunction and RegVar must
	/// come before EndClass, which closes the table.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(CameraProsition), typeof(object), null);
		L.RegFunction("New", new LuaCSFunction(com_amap_api_CameraPrositionWrap._Createcom_amap_api_CameraProsition));
		// Printing an instance in Lua goes through ToLua's generic op_ToString.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.RegVar("bearing", new LuaCSFunction(com_amap_api_CameraPrositionWrap.get_bearing), new LuaCSFunction(com_amap_api_CameraPrositionWrap.set_bearing));
		L.RegVar("tilt", new LuaCSFunction(com_amap_api_CameraPrositionWrap.get_tilt), new LuaCSFunction(com_amap_api_CameraPrositionWrap.set_tilt));
		L.RegVar("zoom", new LuaCSFunction(com_amap_api_CameraPrositionWrap.get_zoom), new LuaCSFunction(com_amap_api_CameraPrositionWrap.set_zoom));
		L.RegVar("latitude", new LuaCSFunction(com_amap_api_CameraPrositionWrap.get_latitude), new LuaCSFunction(com_amap_api_CameraPrositionWrap.set_latitude));
		L.RegVar("longitude", new LuaCSFunction(com_amap_api_CameraPrositionWrap.get_longitude), new LuaCSFunction(com_amap_api_CameraPrositionWrap.set_longitude));
		L.EndClass();
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _Createcom_amap_api_CameraProsition(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				CameraProsition o = new CameraProsition();
				ToLua.PushObject(L, o);
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: com.amap.api.CameraProsition.New");
			}
		}
		catch (Exception message)
		{
			// Any failure, including one thrown by the constructor, is reported to Lua as an error
			// rather than returned as a value.
			result = LuaDLL.toluaL_exception(L, message);
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bearing(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			// The cast throws if slot 1 holds something other than a CameraProsition, and that
			// exception lands in the catch below.
			CameraProsition cameraProsition = (CameraProsition)obj;
			float bearing = cameraProsition.bearing;
			// Lua numbers are doubles, so the float is widened exactly; a bearing of 90.5f arrives
			// in Lua as 90.5.
			LuaDLL.lua_pushnumber(L, (double)bearing);
			// Returning 1 tells Lua that one value, the pushed number, is the result.
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index bearing on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_tilt(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			float tilt = cameraProsition.tilt;
			LuaDLL.lua_pushnumber(L, (double)tilt);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index tilt on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_zoom(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			float zoom = cameraProsition.zoom;
			LuaDLL.lua_pushnumber(L, (double)zoom);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index zoom on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_latitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			// Latitude is already a double, so it is pushed without conversion.
			double latitude = cameraProsition.latitude;
			LuaDLL.lua_pushnumber(L, latitude);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index latitude on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_longitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			double longitude = cameraProsition.longitude;
			LuaDLL.lua_pushnumber(L, longitude);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index longitude on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bearing(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			// Narrowing to float can lose precision, so a Lua value of 0.1 is stored as the
			// nearest float.
			float bearing = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraProsition.bearing = bearing;
			// Setters push nothing, so they return 0.
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index bearing on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_tilt(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			// Tilt is narrowed to float in the same way as bearing.
			float tilt = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraProsition.tilt = tilt;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index tilt on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_zoom(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			// Zoom is also stored as a float after narrowing.
			float zoom = (float)LuaDLL.luaL_checknumber(L, 2);
			cameraProsition.zoom = zoom;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index zoom on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_latitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			// Latitude keeps full double precision, with no narrowing step.
			double latitude = LuaDLL.luaL_checknumber(L, 2);
			cameraProsition.latitude = latitude;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index latitude on a nil value");
		}
		return result;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_longitude(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			CameraProsition cameraProsition = (CameraProsition)obj;
			// Longitude, like latitude, is stored as the double Lua supplied.
			double longitude = LuaDLL.luaL_checknumber(L, 2);
			cameraProsition.longitude = longitude;
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, obj, "attempt to index longitude on a nil value");
		}
		return result;
	}
}
