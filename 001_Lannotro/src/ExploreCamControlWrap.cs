/*
 * Exposes ExploreCamControl to Lua scripts through ToLua. Register opens a class table for
 * ExploreCamControl with CamCtrlBase as its base, binds each Lua-visible name to a static callback
 * in this class, and closes the table. Every callback receives the raw Lua state pointer and reads
 * its arguments from fixed stack slots, with slot 1 holding the controller instance. It forwards
 * those arguments to the matching instance method and returns how many values it pushed back.
 * Managed exceptions thrown inside a callback are caught and reported to Lua as errors instead of
 * propagating into native code.
 */
using System;
using LuaInterface;
using UnityEngine;

public class ExploreCamControlWrap
{
	/// <summary>
	/// Every RegFunction call must sit between BeginClass and EndClass, because the functions
	/// attach to the class table that BeginClass opens and EndClass closes.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Passing CamCtrlBase as the base type registers ExploreCamControl in Lua as deriving from
		// it.
		L.BeginClass(typeof(ExploreCamControl), typeof(CamCtrlBase), null);
		// The string is the name Lua code calls; it is separate from the C# wrapper name, so
		// renaming a Lua entry only touches the string.
		L.RegFunction("InitCamera", new LuaCSFunction(ExploreCamControlWrap.InitCamera));
		L.RegFunction("SetExploreData", new LuaCSFunction(ExploreCamControlWrap.SetExploreData));
		L.RegFunction("Update", new LuaCSFunction(ExploreCamControlWrap.Update));
		L.RegFunction("CameraMoveToTargetPos", new LuaCSFunction(ExploreCamControlWrap.CameraMoveToTargetPos));
		L.RegFunction("UpdateCameraTransToTarget", new LuaCSFunction(ExploreCamControlWrap.UpdateCameraTransToTarget));
		L.RegFunction("SetCameraTransTarget", new LuaCSFunction(ExploreCamControlWrap.SetCameraTransTarget));
		L.RegFunction("SetIsTransCamToTarget", new LuaCSFunction(ExploreCamControlWrap.SetIsTransCamToTarget));
		L.RegFunction("SetTransCamPosStart", new LuaCSFunction(ExploreCamControlWrap.SetTransCamPosStart));
		L.RegFunction("DragCamera", new LuaCSFunction(ExploreCamControlWrap.DragCamera));
		L.RegFunction("CameraFollowTarget", new LuaCSFunction(ExploreCamControlWrap.CameraFollowTarget));
		L.RegFunction("EnableUpdataAutoCamera", new LuaCSFunction(ExploreCamControlWrap.EnableUpdataAutoCamera));
		L.RegFunction("EnableCamFollowTarget", new LuaCSFunction(ExploreCamControlWrap.EnableCamFollowTarget));
		L.RegFunction("EnableDrag", new LuaCSFunction(ExploreCamControlWrap.EnableDrag));
		L.RegFunction("EnableDragCam", new LuaCSFunction(ExploreCamControlWrap.EnableDragCam));
		L.RegFunction("OnFirstFingerDrag", new LuaCSFunction(ExploreCamControlWrap.OnFirstFingerDrag));
		L.RegFunction("SetCameraFollow", new LuaCSFunction(ExploreCamControlWrap.SetCameraFollow));
		L.RegFunction("GetIsTransCamToTarget", new LuaCSFunction(ExploreCamControlWrap.GetIsTransCamToTarget));
		L.RegFunction("SetTargetAndStartMove", new LuaCSFunction(ExploreCamControlWrap.SetTargetAndStartMove));
		L.RegFunction("SetTargetPosAndStartMove", new LuaCSFunction(ExploreCamControlWrap.SetTargetPosAndStartMove));
		L.RegFunction("CameraJumpToObject", new LuaCSFunction(ExploreCamControlWrap.CameraJumpToObject));
		L.RegFunction("SetPlayerDefaultRot", new LuaCSFunction(ExploreCamControlWrap.SetPlayerDefaultRot));
		L.RegFunction("UpdateDisCamToTarget", new LuaCSFunction(ExploreCamControlWrap.UpdateDisCamToTarget));
		L.RegFunction("GetFactors", new LuaCSFunction(ExploreCamControlWrap.GetFactors));
		// New is the Lua-side constructor, so Lua creates an instance with
		// ExploreCamControl.New(camera).
		L.RegFunction("New", new LuaCSFunction(ExploreCamControlWrap._CreateExploreCamControl));
		// The __tostring metamethod runs when Lua calls tostring on an instance; it is served by
		// ToLua's shared op_ToString rather than a wrapper here.
		L.RegFunction("__tostring", new LuaCSFunction(ToLua.op_ToString));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks this static method as a callback invoked from native Lua code, which
	/// ahead-of-time compiled builds need in order to produce an entry point for it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateExploreCamControl(IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop gives the argument count; only exactly one argument is accepted, so New()
			// or New(cam, x) falls through to the throw below.
			int num = LuaDLL.lua_gettop(L);
			if (num == 1)
			{
				// The non-generic CheckObject verifies that slot 1 holds a Camera before the cast.
				Camera camera = (Camera)ToLua.CheckObject(L, 1, typeof(Camera));
				ExploreCamControl o = new ExploreCamControl(camera);
				// The new controller is pushed onto the stack, and returning 1 tells Lua the call
				// produced one result.
				ToLua.PushObject(L, o);
				result = 1;
				return result;
			}
			// Reached only when the argument count is not 1; the wrapper returns whatever
			// luaL_throw hands back.
			result = LuaDLL.luaL_throw(L, "invalid arguments to ctor method: ExploreCamControl.New");
		}
		catch (Exception ex)
		{
			// toluaL_exception turns the managed exception into a Lua error so it does not unwind
			// through native Lua frames.
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int InitCamera(IntPtr L)
	{
		int result;
		try
		{
			// Four values are required because a method-style call ctrl:InitCamera(a, b, c) places
			// ctrl in slot 1 and the three vectors in slots 2 to 4.
			ToLua.CheckArgsCount(L, 4);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The vectors are read in slot order 2, 3, 4 and passed in that order, so swapping
			// them in Lua swaps them in the call.
			Vector3 vector = ToLua.ToVector3(L, 2);
			Vector3 vector2 = ToLua.ToVector3(L, 3);
			Vector3 vector3 = ToLua.ToVector3(L, 4);
			exploreCamControl.InitCamera(vector, vector2, vector3);
			// Zero means nothing is returned to Lua.
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetExploreData(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// Slot 2 must already be an ExploreCamFactor object on the Lua side; one returned by
			// GetFactors passes this check because it is the same type.
			ExploreCamFactor exploreCamFactor = (ExploreCamFactor)ToLua.CheckObject<ExploreCamFactor>(L, 2);
			exploreCamControl.SetExploreData(exploreCamFactor);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Update(IntPtr L)
	{
		int result;
		try
		{
			// Only the controller is expected, so Lua calls it as ctrl:Update() with no extra
			// arguments.
			ToLua.CheckArgsCount(L, 1);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			exploreCamControl.Update();
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CameraMoveToTargetPos(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			Vector3 vector = ToLua.ToVector3(L, 2);
			// Unlike most wrappers here, this one hands the computed Vector3 back to Lua.
			Vector3 o = exploreCamControl.CameraMoveToTargetPos(vector);
			// Push converts the Vector3 into a Lua value, and result 1 reports that single return
			// value.
			ToLua.Push(L, o);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateCameraTransToTarget(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			exploreCamControl.UpdateCameraTransToTarget();
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCameraTransTarget(IntPtr L)
	{
		int result;
		try
		{
			// Five slots: the controller, two vectors in slots 2 and 3, then two numbers in slots
			// 4 and 5.
			ToLua.CheckArgsCount(L, 5);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			Vector3 vector = ToLua.ToVector3(L, 2);
			Vector3 vector2 = ToLua.ToVector3(L, 3);
			// luaL_checknumber yields a double that is narrowed to float here, so a Lua value such
			// as 0.1 arrives as the nearest float.
			float num = (float)LuaDLL.luaL_checknumber(L, 4);
			float num2 = (float)LuaDLL.luaL_checknumber(L, 5);
			exploreCamControl.SetCameraTransTarget(vector, vector2, num, num2);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetIsTransCamToTarget(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The flag read here can later be queried through the GetIsTransCamToTarget wrapper.
			bool b = LuaDLL.luaL_checkboolean(L, 2);
			exploreCamControl.SetIsTransCamToTarget(b);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTransCamPosStart(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			Vector3 vector = ToLua.ToVector3(L, 2);
			exploreCamControl.SetTransCamPosStart(vector);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DragCamera(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The Lua vector is handed to DragCamera unchanged.
			Vector3 camMoveToPos = ToLua.ToVector3(L, 2);
			exploreCamControl.DragCamera(camMoveToPos);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CameraFollowTarget(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// Takes no arguments beyond the controller and returns nothing.
			exploreCamControl.CameraFollowTarget();
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnableUpdataAutoCamera(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The Enable wrappers share this shape: the controller plus one boolean in slot 2,
			// with no value returned.
			bool isEnable = LuaDLL.luaL_checkboolean(L, 2);
			exploreCamControl.EnableUpdataAutoCamera(isEnable);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnableCamFollowTarget(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			bool isEnable = LuaDLL.luaL_checkboolean(L, 2);
			exploreCamControl.EnableCamFollowTarget(isEnable);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnableDrag(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			bool enable = LuaDLL.luaL_checkboolean(L, 2);
			exploreCamControl.EnableDrag(enable);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int EnableDragCam(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			bool enable = LuaDLL.luaL_checkboolean(L, 2);
			exploreCamControl.EnableDragCam(enable);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnFirstFingerDrag(IntPtr L)
	{
		int result;
		try
		{
			// Five slots: the controller, a Vector2 delta, a GameObject, a second Vector2 and an
			// integer.
			ToLua.CheckArgsCount(L, 5);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			Vector2 deltaPos = ToLua.ToVector2(L, 2);
			// Uses the non-generic CheckObject with an explicit type, as the constructor does for
			// Camera.
			GameObject gameObject = (GameObject)ToLua.CheckObject(L, 3, typeof(GameObject));
			Vector2 vector = ToLua.ToVector2(L, 4);
			// The cast to int drops the fraction toward zero, so 2.9 becomes 2 and -2.9 becomes
			// -2.
			int num = (int)LuaDLL.luaL_checknumber(L, 5);
			exploreCamControl.OnFirstFingerDrag(deltaPos, gameObject, vector, num);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetCameraFollow(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The boolean is passed straight through as the follow setting.
			bool setFollow = LuaDLL.luaL_checkboolean(L, 2);
			exploreCamControl.SetCameraFollow(setFollow);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetIsTransCamToTarget(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			bool isTransCamToTarget = exploreCamControl.GetIsTransCamToTarget();
			// lua_pushboolean places the flag on the stack as a Lua boolean, and result 1 returns
			// it.
			LuaDLL.lua_pushboolean(L, isTransCamToTarget);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTargetAndStartMove(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// Slot 2 must be a Transform; SetTargetPosAndStartMove below is the variant that takes
			// a bare position.
			Transform transTarget = (Transform)ToLua.CheckObject<Transform>(L, 2);
			exploreCamControl.SetTargetAndStartMove(transTarget);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetTargetPosAndStartMove(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The position comes in as a Lua vector rather than an object, so no type check
			// against a Unity component happens here.
			Vector3 tarPos = ToLua.ToVector3(L, 2);
			exploreCamControl.SetTargetPosAndStartMove(tarPos);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CameraJumpToObject(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// Like SetTargetAndStartMove, this expects a Transform in slot 2 and returns nothing.
			Transform targetTransform = (Transform)ToLua.CheckObject<Transform>(L, 2);
			exploreCamControl.CameraJumpToObject(targetTransform);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPlayerDefaultRot(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The Lua vector is passed to SetPlayerDefaultRot unchanged.
			Vector3 inDefaultRot = ToLua.ToVector3(L, 2);
			exploreCamControl.SetPlayerDefaultRot(inDefaultRot);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateDisCamToTarget(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// Takes a single vector after the controller and returns nothing.
			Vector3 vector = ToLua.ToVector3(L, 2);
			exploreCamControl.UpdateDisCamToTarget(vector);
			result = 0;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetFactors(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ExploreCamControl exploreCamControl = (ExploreCamControl)ToLua.CheckObject<ExploreCamControl>(L, 1);
			// The factor object comes from the controller, not from any argument, so only the
			// controller slot is checked.
			ExploreCamFactor o = exploreCamControl.GetFactors();
			// PushObject places the returned factor on the stack; it can be passed back into
			// SetExploreData, which checks for this same type.
			ToLua.PushObject(L, o);
			result = 1;
		}
		catch (Exception ex)
		{
			result = LuaDLL.toluaL_exception(L, ex, null);
		}
		return result;
	}
}
