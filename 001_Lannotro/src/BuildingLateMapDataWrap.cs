/*
 * Exposes the C# class BuildingLateMapData, which derives from PostTipsMapData, to Lua scripts
 * through ToLua. Register adds each wrapper under a Lua name. Each wrapper reads its arguments
 * from the Lua stack, calls the matching C# member and pushes any result back. Instance wrappers
 * take the object at stack slot 1 and their other arguments after it. Wrappers for static members
 * read their arguments from slot 1 onward. Any exception a wrapper catches goes to
 * toluaL_exception, so Lua sees it as a Lua error.
 */
using System;
using LuaInterface;

public class BuildingLateMapDataWrap
{
	public BuildingLateMapDataWrap()
	{
	}

	/// <summary>
	/// BeginClass and EndClass bracket the registration, so every RegFunction and RegVar call must
	/// stay between them for the names to land on this class's Lua table.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Passing PostTipsMapData as the base type lets Lua look up the base class's wrapped
		// members through this class.
		L.BeginClass(typeof(BuildingLateMapData), typeof(PostTipsMapData), null);
		L.RegFunction("InitMapData", new LuaCSFunction(BuildingLateMapDataWrap.InitMapData));
		L.RegFunction("SetWallMapPageCount", new LuaCSFunction(BuildingLateMapDataWrap.SetWallMapPageCount));
		L.RegFunction("GetWallMapPageCount", new LuaCSFunction(BuildingLateMapDataWrap.GetWallMapPageCount));
		L.RegFunction("InitTempData", new LuaCSFunction(BuildingLateMapDataWrap.InitTempData));
		L.RegFunction("UpdateLateMapData", new LuaCSFunction(BuildingLateMapDataWrap.UpdateLateMapData));
		L.RegFunction("GetMapData", new LuaCSFunction(BuildingLateMapDataWrap.GetMapData));
		L.RegFunction("GetWallUvPointData", new LuaCSFunction(BuildingLateMapDataWrap.GetWallUvPointData));
		L.RegFunction("GetFullWallUvPointData", new LuaCSFunction(BuildingLateMapDataWrap.GetFullWallUvPointData));
		L.RegFunction("ClearWallAllUvPoint", new LuaCSFunction(BuildingLateMapDataWrap.ClearWallAllUvPoint));
		L.RegFunction("InitWallAllUvPoint", new LuaCSFunction(BuildingLateMapDataWrap.InitWallAllUvPoint));
		// Lua code creates instances by calling BuildingLateMapData.New(), which runs the wrapper
		// below.
		L.RegFunction("New", new LuaCSFunction(BuildingLateMapDataWrap._CreateBuildingLateMapData));
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		// RegVar pairs a getter and a setter, so Lua can read and assign obj.isCheckTempData like
		// a field.
		L.RegVar("isCheckTempData", new LuaCSFunction(BuildingLateMapDataWrap.get_isCheckTempData), new LuaCSFunction(BuildingLateMapDataWrap.set_isCheckTempData));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateBuildingLateMapData(IntPtr L)
	{
		int result;
		try
		{
			int num = LuaDLL.lua_gettop(L);
			// Only the parameterless constructor is wrapped, so a call with one or more arguments
			// raises a Lua error instead of building an object.
			if (num == 0)
			{
				BuildingLateMapData o = new BuildingLateMapData();
				ToLua.PushObject(L, o);
				// The return value is the number of results left on the Lua stack, following the
				// Lua C-function convention; here it is the one new object.
				result = 1;
			}
			else
			{
				result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: BuildingLateMapData.New");
			}
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitMapData(IntPtr L)
	{
		int result;
		try
		{
			// The count of 5 includes the object itself in slot 1, followed by the four numbers
			// passed to InitMapData.
			ToLua.CheckArgsCount(L, 5);
			BuildingLateMapData buildingLateMapData = (BuildingLateMapData)ToLua.CheckObject<BuildingLateMapData>(L, 1);
			// Lua numbers arrive as doubles and the int cast truncates toward zero, so a width of
			// 3.7 becomes 3.
			int buildingTotalWidth = (int)LuaDLL.luaL_checknumber(L, 2);
			int buildingTotalHeight = (int)LuaDLL.luaL_checknumber(L, 3);
			int defaultMapValue = (int)LuaDLL.luaL_checknumber(L, 4);
			int defaultMapHp = (int)LuaDLL.luaL_checknumber(L, 5);
			buildingLateMapData.InitMapData(buildingTotalWidth, buildingTotalHeight, defaultMapValue, defaultMapHp);
			// Returning 0 tells Lua that the call produced no values.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetWallMapPageCount(IntPtr L)
	{
		int result;
		try
		{
			// SetWallMapPageCount is static, so no object is expected and the page count sits in
			// slot 1.
			ToLua.CheckArgsCount(L, 1);
			int pageCount = (int)LuaDLL.luaL_checknumber(L, 1);
			BuildingLateMapData.SetWallMapPageCount(pageCount);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetWallMapPageCount(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			int wallMapPageCount = BuildingLateMapData.GetWallMapPageCount();
			// The static page count is pushed as a Lua integer, and the wrapper returns 1 for that
			// single value.
			LuaDLL.lua_pushinteger(L, wallMapPageCount);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitTempData(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			BuildingLateMapData buildingLateMapData = (BuildingLateMapData)ToLua.CheckObject<BuildingLateMapData>(L, 1);
			buildingLateMapData.InitTempData();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateLateMapData(IntPtr L)
	{
		int result;
		try
		{
			// The object takes slot 1, and the X and Z pixel coordinates, type and hp fill slots 2
			// to 5.
			ToLua.CheckArgsCount(L, 5);
			BuildingLateMapData buildingLateMapData = (BuildingLateMapData)ToLua.CheckObject<BuildingLateMapData>(L, 1);
			int pixelCoordX = (int)LuaDLL.luaL_checknumber(L, 2);
			int pixelCoordZ = (int)LuaDLL.luaL_checknumber(L, 3);
			int type = (int)LuaDLL.luaL_checknumber(L, 4);
			int bldHp = (int)LuaDLL.luaL_checknumber(L, 5);
			buildingLateMapData.UpdateLateMapData(pixelCoordX, pixelCoordZ, type, bldHp);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMapData(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			BuildingLateMapData buildingLateMapData = (BuildingLateMapData)ToLua.CheckObject<BuildingLateMapData>(L, 1);
			int pixelCoordX = (int)LuaDLL.luaL_checknumber(L, 2);
			int pixelCoordZ = (int)LuaDLL.luaL_checknumber(L, 3);
			// The value GetMapData returns for the pixel cell goes straight back to Lua as an
			// integer.
			int mapData = buildingLateMapData.GetMapData(pixelCoordX, pixelCoordZ);
			LuaDLL.lua_pushinteger(L, mapData);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetWallUvPointData(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int coordX = (int)LuaDLL.luaL_checknumber(L, 1);
			int coordZ = (int)LuaDLL.luaL_checknumber(L, 2);
			BuildingLateMapData.UvPointData wallUvPointData = BuildingLateMapData.GetWallUvPointData(coordX, coordZ);
			// UvPointData is pushed with PushValue, not PushObject, the call used in the
			// constructor wrapper.
			ToLua.PushValue(L, wallUvPointData);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetFullWallUvPointData(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			BuildingLateMapData.UvPointData fullWallUvPointData = BuildingLateMapData.GetFullWallUvPointData();
			ToLua.PushValue(L, fullWallUvPointData);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearWallAllUvPoint(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			// Takes no arguments and returns nothing to Lua, so any extra argument fails the count
			// check first.
			BuildingLateMapData.ClearWallAllUvPoint();
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitWallAllUvPoint(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			int coordX = (int)LuaDLL.luaL_checknumber(L, 1);
			int coordZ = (int)LuaDLL.luaL_checknumber(L, 2);
			BuildingLateMapData.InitWallAllUvPoint(coordX, coordZ);
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isCheckTempData(IntPtr L)
	{
		object gonext = null;
		int result;
		try
		{
			// ToObject does no type check, unlike CheckObject, so a nil or wrong-typed receiver
			// fails at the cast or the field access and ends up in the catch below.
			gonext = ToLua.ToObject(L, 1);
			BuildingLateMapData buildingLateMapData = (BuildingLateMapData)gonext;
			bool isCheckTempData = buildingLateMapData.isCheckTempData;
			LuaDLL.lua_pushboolean(L, isCheckTempData);
			result = 1;
		}
		catch (Exception e)
		{
			// The receiver and a nil-index message go to toluaL_exception, which turns the failure
			// into a Lua error.
			result = LuaDLL.toluaL_exception(L, e, gonext, "attempt to index isCheckTempData on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_isCheckTempData(IntPtr L)
	{
		object gonext = null;
		int result;
		try
		{
			gonext = ToLua.ToObject(L, 1);
			BuildingLateMapData buildingLateMapData = (BuildingLateMapData)gonext;
			// The new value must be a Lua boolean, and luaL_checkboolean raises a Lua error
			// otherwise.
			bool isCheckTempData = LuaDLL.luaL_checkboolean(L, 2);
			buildingLateMapData.isCheckTempData = isCheckTempData;
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, gonext, "attempt to index isCheckTempData on a nil value");
		}
		return result;
	}
}
