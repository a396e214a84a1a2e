/*
 * Exposes the fields of MainCamFactor to Lua scripts through the tolua binding layer. Register
 * declares the class to a LuaState, mapping a zero-argument constructor, a string conversion and
 * 33 named fields, each with a getter and a setter callback. Every callback takes the raw Lua
 * state pointer, reads its arguments from the Lua stack, touches one field of the MainCamFactor
 * found at stack slot 1, and reports how many values it pushed back. Any managed exception is
 * caught inside the callback and handed to toluaL_exception. Exceptions must not leave a function
 * that native Lua code called. Of the fields, two are Vector3, three are int and the other 28 are
 * float.
 */
using System;
using LuaInterface;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Static holder for the Lua bridge of MainCamFactor; it keeps no state of its own, so every read
/// or write goes straight to the MainCamFactor instance that Lua passes in.
/// </summary>
public class MainCamFactorWrap
{
	/// <summary>
	/// Must run against a LuaState before any script uses MainCamFactor, because the getter and
	/// setter callbacks below are reachable from Lua only through the names bound here.
	/// </summary>
	public static void Register(LuaState L)
	{
		// Opens the class table with object as the base type; every RegFunction and RegVar call
		// after this attaches to that table until EndClass closes it.
		L.BeginClass(typeof(MainCamFactor), typeof(object), null);
		// Lua code builds an instance with MainCamFactor.New(), which routes to
		// _CreateMainCamFactor below.
		L.RegFunction("New", _CreateMainCamFactor);
		// Binds the __tostring metamethod to the shared ToLua.op_ToString helper, so tostring(obj)
		// in Lua goes through that helper rather than through code in this class.
		L.RegFunction("__tostring", ToLua.op_ToString);
		// Each RegVar pairs a Lua field name with its get_ and set_ callback, so obj.mainPos reads
		// through get_mainPos and obj.mainPos = v writes through set_mainPos. All 33 fields here
		// register both callbacks, so none of them is read-only from Lua.
		L.RegVar("mainPos", get_mainPos, set_mainPos);
		L.RegVar("mainAnimId", get_mainAnimId, set_mainAnimId);
		L.RegVar("mainAgainAnimId", get_mainAgainAnimId, set_mainAgainAnimId);
		L.RegVar("battlePos", get_battlePos, set_battlePos);
		L.RegVar("battleAnimId", get_battleAnimId, set_battleAnimId);
		L.RegVar("minY", get_minY, set_minY);
		L.RegVar("maxY", get_maxY, set_maxY);
		L.RegVar("rotateX", get_rotateX, set_rotateX);
		L.RegVar("rotateY", get_rotateY, set_rotateY);
		L.RegVar("bounceZoomYForMinY", get_bounceZoomYForMinY, set_bounceZoomYForMinY);
		L.RegVar("bounceZoomYForMaxY", get_bounceZoomYForMaxY, set_bounceZoomYForMaxY);
		L.RegVar("dragMinSensitivity", get_dragMinSensitivity, set_dragMinSensitivity);
		L.RegVar("dragMaxSensitivity", get_dragMaxSensitivity, set_dragMaxSensitivity);
		L.RegVar("minXForMinY", get_minXForMinY, set_minXForMinY);
		L.RegVar("maxXForMinY", get_maxXForMinY, set_maxXForMinY);
		L.RegVar("minZForMinY", get_minZForMinY, set_minZForMinY);
		L.RegVar("maxZForMinY", get_maxZForMinY, set_maxZForMinY);
		L.RegVar("minXForMaxY", get_minXForMaxY, set_minXForMaxY);
		L.RegVar("maxXForMaxY", get_maxXForMaxY, set_maxXForMaxY);
		L.RegVar("minZForMaxY", get_minZForMaxY, set_minZForMaxY);
		L.RegVar("maxZForMaxY", get_maxZForMaxY, set_maxZForMaxY);
		L.RegVar("autoZoomFactor1", get_autoZoomFactor1, set_autoZoomFactor1);
		L.RegVar("autoZoomFactor2", get_autoZoomFactor2, set_autoZoomFactor2);
		L.RegVar("autoMoveFactor1", get_autoMoveFactor1, set_autoMoveFactor1);
		L.RegVar("autoMoveFactor2", get_autoMoveFactor2, set_autoMoveFactor2);
		L.RegVar("bounceZoomFactor", get_bounceZoomFactor, set_bounceZoomFactor);
		L.RegVar("moveFactor", get_moveFactor, set_moveFactor);
		L.RegVar("zoomFactor", get_zoomFactor, set_zoomFactor);
		L.RegVar("fieldOfViewForMinY", get_fieldOfViewForMinY, set_fieldOfViewForMinY);
		L.RegVar("fieldOfViewForMaxY", get_fieldOfViewForMaxY, set_fieldOfViewForMaxY);
		L.RegVar("dragSmooth", get_dragSmooth, set_dragSmooth);
		L.RegVar("autoMoveThreshold", get_autoMoveThreshold, set_autoMoveThreshold);
		L.RegVar("deltaThreshold", get_deltaThreshold, set_deltaThreshold);
		// Closes the class table opened by BeginClass; registering another member after this would
		// no longer attach to MainCamFactor.
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets this static method be turned into a native function pointer on
	/// ahead-of-time compiled platforms; each callback in this class carries it for that reason.
	/// The method creates a new instance and pushes it as the one return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateMainCamFactor(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments on the stack. MainCamFactor.New() passes
			// none, so num is 0 and construction goes ahead. MainCamFactor:New() passes the class
			// table as a hidden first argument, so num is 1 and the call falls through to the
			// error below.
			int num = LuaDLL.lua_gettop(L);
			if (num == 0)
			{
				MainCamFactor mainCamFactor = new MainCamFactor();
				ToLua.PushObject(L, mainCamFactor);
				return 1;
			}
			// Any argument count other than zero raises a Lua error with this message. The int it
			// returns is what the callback hands back to Lua.
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: MainCamFactor.New");
		}
		catch (Exception e)
		{
			// Catches anything thrown by the constructor or by the push, so no managed exception
			// unwinds into the native Lua caller.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	/// <summary>
	/// Reads the Vector3 mainPos and pushes it as one Lua value. Because Vector3 is a struct, Lua
	/// receives a copy. Changing a component of that copy in Lua leaves the stored field unchanged
	/// until the whole vector is written back through set_mainPos.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mainPos(IntPtr L)
	{
		// Declared outside the try so the catch block can pass whatever was fetched to
		// toluaL_exception. It stays null if the fetch itself threw.
		object obj = null;
		try
		{
			// Stack slot 1 holds the receiver, the object on the left of the dot in obj.mainPos,
			// which Lua passes to the field accessor.
			obj = ToLua.ToObject(L, 1);
			// A null receiver casts to null without error, and the next line's field access then
			// throws. A receiver of another type throws here on the cast. Both cases reach the
			// catch block.
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			Vector3 mainPos = mainCamFactor.mainPos;
			// Returning 1 tells Lua that exactly one value was pushed as the result.
			ToLua.Push(L, mainPos);
			return 1;
		}
		catch (Exception e)
		{
			// The message names the field, so a Lua error raised for a nil receiver identifies
			// which field access failed.
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index mainPos on a nil value");
		}
	}

	/// <summary>
	/// Pushes the int mainAnimId with lua_pushinteger, so Lua sees a whole number rather than a
	/// float. The same pattern is used for mainAgainAnimId and battleAnimId.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mainAnimId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			int mainAnimId = mainCamFactor.mainAnimId;
			LuaDLL.lua_pushinteger(L, mainAnimId);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index mainAnimId on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mainAgainAnimId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			int mainAgainAnimId = mainCamFactor.mainAgainAnimId;
			LuaDLL.lua_pushinteger(L, mainAgainAnimId);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index mainAgainAnimId on a nil value");
		}
	}

	/// <summary>
	/// Same pattern as get_mainPos for the other Vector3 field; Lua gets a copy of battlePos, not a
	/// reference into the object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_battlePos(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			Vector3 battlePos = mainCamFactor.battlePos;
			ToLua.Push(L, battlePos);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index battlePos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_battleAnimId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			int battleAnimId = mainCamFactor.battleAnimId;
			LuaDLL.lua_pushinteger(L, battleAnimId);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index battleAnimId on a nil value");
		}
	}

	/// <summary>
	/// Float getters convert the field to double when pushing, because lua_pushnumber takes a
	/// double. Widening from float is exact, so the value Lua sees is the float's exact value. A
	/// field set to 0.1 reads back as 0.10000000149011612.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_minY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.minY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_maxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.maxY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxY on a nil value");
		}
	}

	/// <summary>
	/// Identical in effect to get_minY: the explicit cast to double here and the implicit
	/// conversion in get_minY produce the same number on the Lua stack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_rotateX(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.rotateX;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index rotateX on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_rotateY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.rotateY;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index rotateY on a nil value");
		}
	}

	/// <summary>
	/// bounceZoomYForMinY and bounceZoomYForMaxY are read and written independently. Nothing in
	/// this class compares them with each other or with minY and maxY, so any ordering between the
	/// pairs is up to the code that consumes them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bounceZoomYForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.bounceZoomYForMinY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bounceZoomYForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bounceZoomYForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.bounceZoomYForMaxY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bounceZoomYForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dragMinSensitivity(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.dragMinSensitivity;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index dragMinSensitivity on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dragMaxSensitivity(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.dragMaxSensitivity;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index dragMaxSensitivity on a nil value");
		}
	}

	/// <summary>
	/// The eight min/max X and Z fields for the minY and maxY cases are plain float passthroughs.
	/// The wrapper does not check that a min is at most its max, so Lua can store any pair of
	/// values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_minXForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.minXForMinY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minXForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_maxXForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.maxXForMinY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxXForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_minZForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.minZForMinY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minZForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_maxZForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.maxZForMinY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxZForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_minXForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.minXForMaxY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minXForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_maxXForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.maxXForMaxY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxXForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_minZForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.minZForMaxY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minZForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_maxZForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.maxZForMaxY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxZForMaxY on a nil value");
		}
	}

	/// <summary>
	/// autoZoomFactor1 and autoZoomFactor2 are separate fields with separate accessors; reading one
	/// never affects the other.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_autoZoomFactor1(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.autoZoomFactor1;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoZoomFactor1 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_autoZoomFactor2(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.autoZoomFactor2;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoZoomFactor2 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_autoMoveFactor1(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.autoMoveFactor1;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoMoveFactor1 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_autoMoveFactor2(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.autoMoveFactor2;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoMoveFactor2 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_bounceZoomFactor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.bounceZoomFactor;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bounceZoomFactor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_moveFactor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.moveFactor;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index moveFactor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_zoomFactor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.zoomFactor;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index zoomFactor on a nil value");
		}
	}

	/// <summary>
	/// Like every float here, fieldOfViewForMinY is pushed unchanged; this wrapper applies no unit
	/// conversion or clamping.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fieldOfViewForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.fieldOfViewForMinY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index fieldOfViewForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_fieldOfViewForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.fieldOfViewForMaxY;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index fieldOfViewForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dragSmooth(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.dragSmooth;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index dragSmooth on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_autoMoveThreshold(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.autoMoveThreshold;
			LuaDLL.lua_pushnumber(L, (double)num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoMoveThreshold on a nil value");
		}
	}

	/// <summary>
	/// The last getter follows the same fetch, cast, read, push and return-1 sequence as the
	/// others, with the same error handling.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_deltaThreshold(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float num = mainCamFactor.deltaThreshold;
			LuaDLL.lua_pushnumber(L, num);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index deltaThreshold on a nil value");
		}
	}

	/// <summary>
	/// Setters receive the receiver in slot 1 and the new value in slot 2, because Lua calls the
	/// field setter with (obj, value) for obj.mainPos = value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mainPos(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			// ToVector3 converts the Lua value in slot 2 into a fresh Vector3. The assignment
			// copies it into the field, so later changes to the Lua-side value do not reach the
			// object.
			Vector3 mainPos = ToLua.ToVector3(L, 2);
			mainCamFactor.mainPos = mainPos;
			// Returning 0 tells Lua the setter leaves no result on the stack.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index mainPos on a nil value");
		}
	}

	/// <summary>
	/// Writes the int field mainAnimId; mainAgainAnimId and battleAnimId are set the same way.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mainAnimId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			// luaL_checknumber raises a Lua error if slot 2 is not a number. A number is then
			// truncated toward zero by the int cast, so 3.9 stores 3 and -3.9 stores -3.
			int mainAnimId = (int)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.mainAnimId = mainAnimId;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index mainAnimId on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mainAgainAnimId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			int mainAgainAnimId = (int)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.mainAgainAnimId = mainAgainAnimId;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index mainAgainAnimId on a nil value");
		}
	}

	/// <summary>
	/// Writes battlePos from a Vector3 in slot 2, copying it into the field in the same way as
	/// set_mainPos.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_battlePos(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			Vector3 battlePos = ToLua.ToVector3(L, 2);
			mainCamFactor.battlePos = battlePos;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index battlePos on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_battleAnimId(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			int battleAnimId = (int)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.battleAnimId = battleAnimId;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index battleAnimId on a nil value");
		}
	}

	/// <summary>
	/// Float setters read a double from slot 2 and narrow it to float before storing it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_minY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			// The cast rounds to the nearest float. Assigning 0.1 from Lua stores
			// 0.100000001490116..., and get_minY then returns 0.10000000149011612 rather than 0.1.
			float minY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.minY = minY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_maxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float maxY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.maxY = maxY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxY on a nil value");
		}
	}

	/// <summary>
	/// Stores any number for rotateX with no range check or wrap-around; values such as 720 or -45
	/// are kept exactly as narrowed floats.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_rotateX(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float rotateX = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.rotateX = rotateX;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index rotateX on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_rotateY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float rotateY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.rotateY = rotateY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index rotateY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bounceZoomYForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float bounceZoomYForMinY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.bounceZoomYForMinY = bounceZoomYForMinY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bounceZoomYForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bounceZoomYForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float bounceZoomYForMaxY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.bounceZoomYForMaxY = bounceZoomYForMaxY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bounceZoomYForMaxY on a nil value");
		}
	}

	/// <summary>
	/// dragMinSensitivity and dragMaxSensitivity are set independently, so this setter does not
	/// compare the new value with the current maximum.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dragMinSensitivity(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float dragMinSensitivity = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.dragMinSensitivity = dragMinSensitivity;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index dragMinSensitivity on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dragMaxSensitivity(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float dragMaxSensitivity = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.dragMaxSensitivity = dragMaxSensitivity;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index dragMaxSensitivity on a nil value");
		}
	}

	/// <summary>
	/// Each of the eight X/Z bound setters changes only its own field. Updating a pair means two
	/// separate assignments from Lua, and code reading between them sees one old bound and one new.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_minXForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float minXForMinY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.minXForMinY = minXForMinY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minXForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_maxXForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float maxXForMinY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.maxXForMinY = maxXForMinY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxXForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_minZForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float minZForMinY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.minZForMinY = minZForMinY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minZForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_maxZForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float maxZForMinY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.maxZForMinY = maxZForMinY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxZForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_minXForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float minXForMaxY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.minXForMaxY = minXForMaxY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minXForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_maxXForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float maxXForMaxY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.maxXForMaxY = maxXForMaxY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxXForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_minZForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float minZForMaxY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.minZForMaxY = minZForMaxY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index minZForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_maxZForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float maxZForMaxY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.maxZForMaxY = maxZForMaxY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index maxZForMaxY on a nil value");
		}
	}

	/// <summary>
	/// The local is named without the trailing digit, but the value goes into autoZoomFactor1;
	/// set_autoZoomFactor2 uses the same local name for the second field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_autoZoomFactor1(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float autoZoomFactor = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.autoZoomFactor1 = autoZoomFactor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoZoomFactor1 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_autoZoomFactor2(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float autoZoomFactor = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.autoZoomFactor2 = autoZoomFactor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoZoomFactor2 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_autoMoveFactor1(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float autoMoveFactor = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.autoMoveFactor1 = autoMoveFactor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoMoveFactor1 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_autoMoveFactor2(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float autoMoveFactor = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.autoMoveFactor2 = autoMoveFactor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoMoveFactor2 on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_bounceZoomFactor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float bounceZoomFactor = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.bounceZoomFactor = bounceZoomFactor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index bounceZoomFactor on a nil value");
		}
	}

	/// <summary>
	/// A value of zero or a negative number is accepted and stored as given, because
	/// luaL_checknumber only checks that slot 2 holds a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_moveFactor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float moveFactor = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.moveFactor = moveFactor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index moveFactor on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_zoomFactor(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float zoomFactor = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.zoomFactor = zoomFactor;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index zoomFactor on a nil value");
		}
	}

	/// <summary>
	/// Stores the new value with only float narrowing and no clamping, so the field holds whatever
	/// Lua assigned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fieldOfViewForMinY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float fieldOfViewForMinY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.fieldOfViewForMinY = fieldOfViewForMinY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index fieldOfViewForMinY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_fieldOfViewForMaxY(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float fieldOfViewForMaxY = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.fieldOfViewForMaxY = fieldOfViewForMaxY;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index fieldOfViewForMaxY on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dragSmooth(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float dragSmooth = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.dragSmooth = dragSmooth;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index dragSmooth on a nil value");
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_autoMoveThreshold(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			float autoMoveThreshold = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.autoMoveThreshold = autoMoveThreshold;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index autoMoveThreshold on a nil value");
		}
	}

	/// <summary>
	/// The last setter; like every setter here, it assigns one field, returns 0, and changes no
	/// other state.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_deltaThreshold(IntPtr L)
	{
		object obj = null;
		try
		{
			obj = ToLua.ToObject(L, 1);
			MainCamFactor mainCamFactor = (MainCamFactor)obj;
			// A non-number in slot 2 makes luaL_checknumber raise a Lua error before the
			// assignment, so the field keeps its previous value.
			float deltaThreshold = (float)LuaDLL.luaL_checknumber(L, 2);
			mainCamFactor.deltaThreshold = deltaThreshold;
			return 0;
		}
		catch (Exception e)
		{
			// Reached for a nil or wrongly typed receiver. The fetched obj and this message go to
			// toluaL_exception, whose return value becomes the callback's result.
			return LuaDLL.toluaL_exception(L, e, obj, "attempt to index deltaThreshold on a nil value");
		}
	}
}
