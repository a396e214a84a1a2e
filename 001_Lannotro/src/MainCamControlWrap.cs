/// <summary>
/// Exposes MainCamControl to Lua through the ToLua binding. Register declares the class with
/// CamCtrlBase as its base type and maps each Lua-visible name to a static callback. Each
/// instance-method callback checks the argument count, reads the instance from stack slot 1 and the
/// remaining arguments from later slots, then calls the matching MainCamControl method. It pushes
/// any return value and returns how many values it pushed. The constructor callback counts its
/// arguments with lua_gettop instead. Any C# exception raised inside a callback is caught and
/// handed to toluaL_exception, so Lua sees it as an error.
/// </summary>
public class MainCamControlWrap
{
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the class table for MainCamControl with CamCtrlBase as its base type. Every
		// RegFunction below attaches to this class until EndClass closes it, so the registrations
		// must stay between the two calls.
		L.BeginClass(typeof(MainCamControl), typeof(CamCtrlBase), null);
		L.RegFunction("Update", new LuaInterface.LuaCSFunction(MainCamControlWrap.Update));
		L.RegFunction("FixedUpdate", new LuaInterface.LuaCSFunction(MainCamControlWrap.FixedUpdate));
		L.RegFunction("InitCamera", new LuaInterface.LuaCSFunction(MainCamControlWrap.InitCamera));
		L.RegFunction("SetOnMoveCallback", new LuaInterface.LuaCSFunction(MainCamControlWrap.SetOnMoveCallback));
		L.RegFunction("OnFirstFingerDrag", new LuaInterface.LuaCSFunction(MainCamControlWrap.OnFirstFingerDrag));
		L.RegFunction("Pinch", new LuaInterface.LuaCSFunction(MainCamControlWrap.Pinch));
		L.RegFunction("SetDebugDrag", new LuaInterface.LuaCSFunction(MainCamControlWrap.SetDebugDrag));
		L.RegFunction("DragCamera", new LuaInterface.LuaCSFunction(MainCamControlWrap.DragCamera));
		L.RegFunction("SetMainData", new LuaInterface.LuaCSFunction(MainCamControlWrap.SetMainData));
		L.RegFunction("GetFactors", new LuaInterface.LuaCSFunction(MainCamControlWrap.GetFactors));
		L.RegFunction("UpdateCamera", new LuaInterface.LuaCSFunction(MainCamControlWrap.UpdateCamera));
		L.RegFunction("SetCameraAutoMove", new LuaInterface.LuaCSFunction(MainCamControlWrap.SetCameraAutoMove));
		L.RegFunction("SetIsCameraAutoMove", new LuaInterface.LuaCSFunction(MainCamControlWrap.SetIsCameraAutoMove));
		L.RegFunction("GetIsCameraAutoMove", new LuaInterface.LuaCSFunction(MainCamControlWrap.GetIsCameraAutoMove));
		L.RegFunction("SetIsCameraZoomable", new LuaInterface.LuaCSFunction(MainCamControlWrap.SetIsCameraZoomable));
		L.RegFunction("SetMovableCamera", new LuaInterface.LuaCSFunction(MainCamControlWrap.SetMovableCamera));
		L.RegFunction("EnableCamMovement", new LuaInterface.LuaCSFunction(MainCamControlWrap.EnableCamMovement));
		// Lua's New is routed to the constructor wrapper rather than to a MainCamControl method,
		// so Lua code builds an instance with MainCamControl.New(camera).
		L.RegFunction("New", new LuaInterface.LuaCSFunction(MainCamControlWrap._CreateMainCamControl));
		// Lets Lua's tostring and print describe a wrapped instance through the shared ToLua
		// helper.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}
	/// <summary>
	/// Constructor callback. New is called with dot syntax, so no instance slot is present and the
	/// camera is the only expected argument.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateMainCamControl(System.IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop gives the number of values on the stack, which here equals the argument
			// count. New(camera) gives 1 and succeeds; New() or New(camera, x) fall to the error
			// branch.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 1)
			{
				UnityEngine.Camera camera = (UnityEngine.Camera)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.Camera));
				MainCamControl o = new MainCamControl(camera);
				LuaInterface.ToLua.PushObject(L, o);
				// One value, the new instance, was pushed, so 1 is reported as the result count.
				result = 1;
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: MainCamControl.New");
			}
		}
		catch (System.Exception e)
		{
			// The C# exception is converted into a Lua error, and the value toluaL_exception
			// returns becomes this callback's result.
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	/// <summary>
	/// Methods are called from Lua with colon syntax, so obj:Update() arrives with obj in slot 1
	/// and a total count of 1.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Update(System.IntPtr L)
	{
		int result;
		try
		{
			// CheckArgsCount rejects any call whose stack size is not exactly 1. An example is
			// Update called with dot syntax and no instance.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			mainCamControl.Update();
			// Returns 0 because nothing was pushed back to Lua.
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int FixedUpdate(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			mainCamControl.FixedUpdate();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int InitCamera(System.IntPtr L)
	{
		int result;
		try
		{
			// Three slots are expected: the instance, the main position as a Vector3 in slot 2 and
			// the look-at point as a Vector3 in slot 3.
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			UnityEngine.Vector3 mainPos = LuaInterface.ToLua.ToVector3(L, 2);
			UnityEngine.Vector3 lookAtPos = LuaInterface.ToLua.ToVector3(L, 3);
			mainCamControl.InitCamera(mainPos, lookAtPos);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetOnMoveCallback(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			// CheckDelegate turns the Lua value in slot 2 into a Util.VoidDelegateXArgs, which
			// MainCamControl stores through SetOnMoveCallback.
			Util.VoidDelegateXArgs onMove = (Util.VoidDelegateXArgs)LuaInterface.ToLua.CheckDelegate<Util.VoidDelegateXArgs>(L, 2);
			mainCamControl.SetOnMoveCallback(onMove);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnFirstFingerDrag(System.IntPtr L)
	{
		int result;
		try
		{
			// Five slots come in a fixed order: instance, drag delta, pressed GameObject, start
			// position and icon id. Passing them in another order from Lua makes each one be read
			// as the wrong type.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			UnityEngine.Vector2 delta = LuaInterface.ToLua.ToVector2(L, 2);
			UnityEngine.GameObject currentPressed = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
			UnityEngine.Vector2 StartPos = LuaInterface.ToLua.ToVector2(L, 4);
			// Lua numbers arrive as doubles, and the int cast drops the fraction toward zero. For
			// example, 7.9 becomes 7 and -2.5 becomes -2.
			int iconId = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			mainCamControl.OnFirstFingerDrag(delta, currentPressed, StartPos, iconId);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Pinch(System.IntPtr L)
	{
		int result;
		try
		{
			// Six slots are expected: instance, center point, selected object, pinch value, scale
			// factor and icon id. The icon id is truncated to int the same way as in
			// OnFirstFingerDrag.
			LuaInterface.ToLua.CheckArgsCount(L, 6);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			UnityEngine.Vector2 centerPoint = LuaInterface.ToLua.ToVector2(L, 2);
			UnityEngine.GameObject selectObject = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
			// Both float arguments are narrowed from Lua's double, so they keep only single
			// precision. For example, 0.1 is stored as about 0.1000000015.
			float pinchValue = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			float scaleFactor = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			int iconId = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 6);
			mainCamControl.Pinch(centerPoint, selectObject, pinchValue, scaleFactor, iconId);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetDebugDrag(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			bool isDebugDrag = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			mainCamControl.SetDebugDrag(isDebugDrag);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int DragCamera(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			// Slot 2 is read as a Vector3 direction and passed to DragCamera unchanged.
			UnityEngine.Vector3 viewPortDir = LuaInterface.ToLua.ToVector3(L, 2);
			mainCamControl.DragCamera(viewPortDir);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetMainData(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			// Slot 2 must hold a MainCamFactor instance, which is read with a typed check before
			// SetMainData receives it.
			MainCamFactor inData = (MainCamFactor)LuaInterface.ToLua.CheckObject<MainCamFactor>(L, 2);
			mainCamControl.SetMainData(inData);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetFactors(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			// The factors object is pushed as the single result, so Lua receives it as the return
			// value of obj:GetFactors().
			MainCamFactor factors = mainCamControl.GetFactors();
			LuaInterface.ToLua.PushObject(L, factors);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int UpdateCamera(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			mainCamControl.UpdateCamera();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetCameraAutoMove(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			bool isAuto = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			mainCamControl.SetCameraAutoMove(isAuto);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetIsCameraAutoMove(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			bool isAuto = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			// SetCameraAutoMove and SetIsCameraAutoMove read the same boolean argument but call
			// different MainCamControl methods. Lua code must use the name whose C# method it
			// needs.
			mainCamControl.SetIsCameraAutoMove(isAuto);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetIsCameraAutoMove(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			bool b = mainCamControl.GetIsCameraAutoMove();
			// The flag is pushed as a Lua boolean and counted as one result.
			LuaInterface.LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetIsCameraZoomable(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			bool isZoomable = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			mainCamControl.SetIsCameraZoomable(isZoomable);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetMovableCamera(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			bool sign = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			mainCamControl.SetMovableCamera(sign);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int EnableCamMovement(System.IntPtr L)
	{
		int result;
		try
		{
			// These boolean toggles take exactly two slots, the instance and the flag. A call with
			// an extra argument fails the count check instead of having the extra value ignored.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			MainCamControl mainCamControl = (MainCamControl)LuaInterface.ToLua.CheckObject<MainCamControl>(L, 1);
			bool isEnable = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			mainCamControl.EnableCamMovement(isEnable);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
