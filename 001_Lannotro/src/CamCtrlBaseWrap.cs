/// <summary>
/// Exposes the camera controller class CamCtrlBase to Lua scripts through the ToLua binding layer.
/// Register builds a Lua class table whose entries point at the static callbacks below, and "New"
/// constructs an instance from a Camera. Each callback reads its arguments off the Lua stack, with
/// the CamCtrlBase receiver at index 1, forwards them to the instance method of the same name, and
/// returns how many values it pushed back. An exception raised while reading arguments or inside
/// the called method becomes a Lua error instead of escaping into native code. Register must run on
/// a LuaState before scripts can use any of these names.
/// </summary>
public class CamCtrlBaseWrap
{
	public CamCtrlBaseWrap()
	{
	}

	/// <summary>
	/// BeginClass and EndClass bracket the registrations, so every RegFunction between them lands
	/// on the CamCtrlBase class table. Adding a binding means writing a callback below and
	/// registering it here, inside that bracket.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		L.BeginClass(typeof(CamCtrlBase), typeof(object), null);
		L.RegFunction("SetPlayer", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.SetPlayer));
		L.RegFunction("SetHashtable", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.SetHashtable));
		L.RegFunction("SetDataByHashtable", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.SetDataByHashtable));
		L.RegFunction("Update", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.Update));
		L.RegFunction("FixedUpdate", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.FixedUpdate));
		L.RegFunction("Tap", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.Tap));
		L.RegFunction("Pinch", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.Pinch));
		L.RegFunction("OnFirstFingerDrag", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.OnFirstFingerDrag));
		L.RegFunction("TapEventHandler", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.TapEventHandler));
		L.RegFunction("PinchEventHandler", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.PinchEventHandler));
		L.RegFunction("FirstFingerDragEventHandler", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.FirstFingerDragEventHandler));
		L.RegFunction("SetTargetAndStartMove", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.SetTargetAndStartMove));
		L.RegFunction("EnableUpdataAutoCamera", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap.EnableUpdataAutoCamera));
		// Lua's CamCtrlBase.New is routed to _CreateCamCtrlBase, so the constructor is reached by
		// that name rather than by a method called New.
		L.RegFunction("New", new LuaInterface.LuaCSFunction(CamCtrlBaseWrap._CreateCamCtrlBase));
		// The __tostring metamethod sends tostring() on a wrapped instance through ToLua's shared
		// op_ToString.
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(LuaInterface.ToLua.op_ToString));
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native callback of type LuaCSFunction, which
	/// ahead-of-time compiled platforms need in order to call it from the Lua runtime.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateCamCtrlBase(System.IntPtr L)
	{
		int result;
		try
		{
			// lua_gettop gives the number of arguments passed. Only exactly one is accepted, so
			// New() with zero or two arguments falls through to the throw branch.
			int num = LuaInterface.LuaDLL.lua_gettop(L);
			if (num == 1)
			{
				// CheckObject validates that slot 1 holds a Camera before the cast, so a wrong
				// type ends in an error instead of a silently bad value.
				UnityEngine.Camera camera = (UnityEngine.Camera)LuaInterface.ToLua.CheckObject(L, 1, typeof(UnityEngine.Camera));
				CamCtrlBase camCtrlBase = new CamCtrlBase(camera);
				LuaInterface.ToLua.PushObject(L, camCtrlBase);
				// Returning 1 tells Lua that one value, the instance pushed just above, is the
				// result of the call.
				result = 1;
			}
			else
			{
				result = LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CamCtrlBase.New");
			}
		}
		catch (System.Exception e)
		{
			// toluaL_exception turns the managed exception into a Lua error. Its return value is
			// handed back as the callback's result, and every wrapper below follows this same
			// pattern.
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetPlayer(System.IntPtr L)
	{
		int result;
		try
		{
			// The count of 2 is the receiver plus the target GameObject. A script that calls with
			// dot syntax instead of colon syntax omits the receiver, so the count check rejects
			// it.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			UnityEngine.GameObject target = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 2, typeof(UnityEngine.GameObject));
			camCtrlBase.SetPlayer(target);
			// 0 means no values were pushed, matching a method that returns nothing. All the
			// non-constructor wrappers return 0.
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetHashtable(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			// The Hashtable is read with the generic CheckObject<T>, whereas GameObject uses the
			// Type overload; both check the slot's type.
			System.Collections.Hashtable target = (System.Collections.Hashtable)LuaInterface.ToLua.CheckObject<System.Collections.Hashtable>(L, 2);
			camCtrlBase.SetHashtable(target);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetDataByHashtable(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			System.Collections.Hashtable target = (System.Collections.Hashtable)LuaInterface.ToLua.CheckObject<System.Collections.Hashtable>(L, 2);
			// SetDataByHashtable has the same argument shape as SetHashtable; only the instance
			// method it calls differs.
			camCtrlBase.SetDataByHashtable(target);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Update(System.IntPtr L)
	{
		int result;
		try
		{
			// Update and FixedUpdate take only the receiver, so any extra argument fails the count
			// of 1.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			camCtrlBase.Update();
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
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			camCtrlBase.FixedUpdate();
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Tap(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			// The screen position is read with ToVector2, not one of the Check calls, while slot 3
			// must hold a GameObject.
			UnityEngine.Vector2 screenPos = LuaInterface.ToLua.ToVector2(L, 2);
			UnityEngine.GameObject pickedObj = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
			camCtrlBase.Tap(screenPos, pickedObj);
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
			// Six slots in order: receiver, screen position, GameObject, amount, delta time,
			// state.
			LuaInterface.ToLua.CheckArgsCount(L, 6);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			UnityEngine.Vector2 vector = LuaInterface.ToLua.ToVector2(L, 2);
			UnityEngine.GameObject go = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
			// luaL_checknumber yields a double, and casting it to float narrows its precision.
			float amount = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
			float deltaTime = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			// The cast to int truncates toward zero, so a Lua value of 2.9 arrives as state 2 and
			// -1.5 arrives as -1.
			int state = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 6);
			camCtrlBase.Pinch(vector, go, amount, deltaTime, state);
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
			// Five slots: receiver, start position, GameObject where the drag began, current
			// screen position, and an int state truncated like Pinch's.
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			UnityEngine.Vector2 startedPos = LuaInterface.ToLua.ToVector2(L, 2);
			UnityEngine.GameObject beganObject = (UnityEngine.GameObject)LuaInterface.ToLua.CheckObject(L, 3, typeof(UnityEngine.GameObject));
			UnityEngine.Vector2 screenPos = LuaInterface.ToLua.ToVector2(L, 4);
			int state = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 5);
			camCtrlBase.OnFirstFingerDrag(startedPos, beganObject, screenPos, state);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int TapEventHandler(System.IntPtr L)
	{
		int result;
		try
		{
			// The event-handler wrappers take a gesture object at slot 2 that is already wrapped
			// for Lua, and its type is checked before the call.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			TapGesture gesture = (TapGesture)LuaInterface.ToLua.CheckObject<TapGesture>(L, 2);
			camCtrlBase.TapEventHandler(gesture);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int PinchEventHandler(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			// The type check is PinchGesture here; passing a TapGesture or DragGesture fails it.
			PinchGesture gesture = (PinchGesture)LuaInterface.ToLua.CheckObject<PinchGesture>(L, 2);
			camCtrlBase.PinchEventHandler(gesture);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int FirstFingerDragEventHandler(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			DragGesture gesture = (DragGesture)LuaInterface.ToLua.CheckObject<DragGesture>(L, 2);
			camCtrlBase.FirstFingerDragEventHandler(gesture);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetTargetAndStartMove(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			// The target must be a Transform, not a GameObject as SetPlayer expects.
			UnityEngine.Transform target = (UnityEngine.Transform)LuaInterface.ToLua.CheckObject<UnityEngine.Transform>(L, 2);
			camCtrlBase.SetTargetAndStartMove(target);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int EnableUpdataAutoCamera(System.IntPtr L)
	{
		int result;
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			CamCtrlBase camCtrlBase = (CamCtrlBase)LuaInterface.ToLua.CheckObject<CamCtrlBase>(L, 1);
			// luaL_checkboolean reads slot 2 as the bool passed to EnableUpdataAutoCamera.
			bool state = LuaInterface.LuaDLL.luaL_checkboolean(L, 2);
			camCtrlBase.EnableUpdataAutoCamera(state);
			result = 0;
		}
		catch (System.Exception e)
		{
			result = LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
		return result;
	}
}
