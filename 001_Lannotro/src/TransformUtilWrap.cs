using System;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Exposes the TransformUtil static methods to Lua. Each private method here reads its arguments
/// from the Lua stack and picks an overload by argument count and type. It then calls the
/// TransformUtil method of the same name and pushes any result back. Except SetParent, each wrapper
/// takes either a Component or a GameObject as its first argument, and each has one branch per
/// kind.
/// </summary>
public class TransformUtilWrap
{
	/// <summary>
	/// Builds the Lua-side TransformUtil table. Nothing in this class is reachable from Lua until
	/// this has run on the given state.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Opens the static library table that the RegFunction calls below fill. Every registration
		// must sit between this call and EndStaticLibs.
		L.BeginStaticLibs("TransformUtil");
		// The string is the key Lua scripts call through, so TransformUtil.GetChildCount(go) in
		// Lua reaches the delegate. Renaming a string here breaks Lua callers even if the C#
		// method keeps its name.
		L.RegFunction("GetChildCount", GetChildCount);
		L.RegFunction("GetChild", GetChild);
		// The setters and getters from here to GetRight come in pairs. Each setter takes loose
		// numbers and each getter returns one packed value, so Lua code cannot feed a getter's
		// result straight into its setter.
		L.RegFunction("SetPosition", SetPosition);
		L.RegFunction("GetPosition", GetPosition);
		L.RegFunction("SetLocalPosition", SetLocalPosition);
		L.RegFunction("GetLocalPosition", GetLocalPosition);
		L.RegFunction("SetRotation", SetRotation);
		L.RegFunction("GetRotation", GetRotation);
		L.RegFunction("SetLocalRotation", SetLocalRotation);
		L.RegFunction("GetLocalRotation", GetLocalRotation);
		L.RegFunction("SetEulerAngles", SetEulerAngles);
		L.RegFunction("GetEulerAngles", GetEulerAngles);
		L.RegFunction("SetLocalEulerAngles", SetLocalEulerAngles);
		L.RegFunction("GetLocalEulerAngles", GetLocalEulerAngles);
		L.RegFunction("SetLocalScale", SetLocalScale);
		L.RegFunction("GetLocalScale", GetLocalScale);
		L.RegFunction("SetForward", SetForward);
		L.RegFunction("GetForward", GetForward);
		L.RegFunction("SetUp", SetUp);
		L.RegFunction("GetUp", GetUp);
		L.RegFunction("SetRight", SetRight);
		L.RegFunction("GetRight", GetRight);
		// SetParent is the one entry whose handler accepts only GameObject arguments. Lua code
		// that passes a component here fails, although it works for the neighbouring functions.
		L.RegFunction("SetParent", SetParent);
		L.RegFunction("GetParent", GetParent);
		L.RegFunction("Find", Find);
		L.RegFunction("Rotate", Rotate);
		L.RegFunction("TransformPoint", TransformPoint);
		L.RegFunction("InverseTransformDirection", InverseTransformDirection);
		L.RegFunction("InverseTransformPoint", InverseTransformPoint);
		// These functions hand back or take RectTransform-related values such as Vector2 sizes and
		// pivots, not the Vector3 values the functions above use.
		L.RegFunction("GetRectTransform", GetRectTransform);
		L.RegFunction("GetRectSize", GetRectSize);
		L.RegFunction("GetRectPosition", GetRectPosition);
		L.RegFunction("SetPivot", SetPivot);
		L.RegFunction("GetPivot", GetPivot);
		L.RegFunction("SetAnchoredPosition", SetAnchoredPosition);
		L.RegFunction("GetAnchoredPosition", GetAnchoredPosition);
		// The component lookups and HasComponent each accept either a System.Type or a component
		// name string as the type argument.
		L.RegFunction("GetComponentInChild", GetComponentInChild);
        L.RegFunction("GetComponentInParent", GetComponentInParent);
		L.RegFunction("SetSiblingIndex", SetSiblingIndex);
		L.RegFunction("SetAsFirstSibling", SetAsFirstSibling);
		L.RegFunction("SetAsLastSibling", SetAsLastSibling);
		L.RegFunction("GetSiblingIndex", GetSiblingIndex);
		L.RegFunction("HasComponent", HasComponent);
		// Closes the table opened by BeginStaticLibs, so any registration made after this line
		// goes outside TransformUtil.
		L.EndStaticLibs();
	}
    
	/// <summary>
	/// MonoPInvokeCallback marks the method as a native callback so that ahead-of-time builds emit
	/// an entry point Lua can call. Every handler below carries it, and a new handler without it
	/// can fail on such builds. GetChildCount returns one integer for a Component or GameObject
	/// argument.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetChildCount(IntPtr L)
	{
		// The try block makes any .NET exception from the lookup or the TransformUtil call reach
		// the catch as a Lua error, instead of crossing the native boundary.
		try
		{
            // lua_gettop gives the number of arguments Lua passed, because a C function starts
            // with a stack holding only its arguments. A call like GetChildCount(go, 5) has count
            // 2, matches neither branch and reaches the throw.
            int count = LuaDLL.lua_gettop(L);

            // The Component branch is tested before the GameObject branch. A value that passes the
            // Component check never reaches the second branch. CheckTypes checks slots starting at
            // index 1, in the order of the generic arguments.
            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				// ToObject is not checked again here; it relies on CheckTypes above having
				// confirmed slot 1 holds a Component.
				Component arg0 = (Component)ToLua.ToObject(L, 1);
                int o = TransformUtil.GetChildCount(arg0);
                // The returned 1 tells Lua how many values were pushed as results.
                LuaDLL.lua_pushinteger(L, o);
                return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                int o = TransformUtil.GetChildCount(arg0);
                LuaDLL.lua_pushinteger(L, o);
                return 1;
            }
            // Reached when neither branch matches, for example a table or number in slot 1.
            // luaL_throw raises a Lua error carrying this message, which names the function so
            // scripts can find the failing call.
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetChildCount");
		}
		catch (Exception e)
		{
			// toluaL_exception turns the caught exception into a Lua error, so the Lua caller sees
			// a script error rather than a crash.
			return LuaDLL.toluaL_exception(L, e);
		}
	}
    
	/// <summary>
	/// GetChild takes the target and a child index, and returns the Transform that
	/// TransformUtil.GetChild produces.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetChild(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // Both slot types are checked in one call: slot 1 must be a Component and slot 2 must
            // pass the Int32 check.
            if (count == 2 && TypeChecker.CheckTypes<Component, System.Int32>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				// lua_tonumber returns a double and the cast truncates toward zero. If a
				// fractional value gets past the Int32 check, 2.9 becomes 2 and -0.7 becomes 0.
				int arg1 = (int)LuaDLL.lua_tonumber(L, 2);
				Transform o = TransformUtil.GetChild(arg0,arg1);
				// Transform is not sealed, so the general Push is used rather than PushSealed.
				// This lets the pushed object keep its runtime type.
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 2 && TypeChecker.CheckTypes<GameObject, System.Int32>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                int arg1 = (int)LuaDLL.lua_tonumber(L, 2);
                Transform o = TransformUtil.GetChild(arg0, arg1);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetChild");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
    
	/// <summary>
	/// SetPosition takes the target plus three numbers, which are passed in slot order 2, 3, 4 as
	/// arg1..arg3. It returns no value to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetPosition(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // Passing a Vector3 instead of three numbers gives count 2, so the call fails here and
            // ends at the generic error below.
            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				// Each number narrows from double to float, so 0.1 from Lua becomes the nearest
				// float, about 0.100000001.
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetPosition(arg0,arg1,arg2,arg3);
				// Returning 0 means the Lua call yields no values, so x =
				// TransformUtil.SetPosition(...) leaves x nil.
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetPosition(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetPosition");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
    
	/// <summary>
	/// GetPosition returns the Vector3 from TransformUtil.GetPosition as a single Lua value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetPosition(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetPosition(arg0);
				// ToLua.Push has an overload for Vector3, so the struct goes back as one Lua value
				// rather than three numbers.
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetPosition(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetPosition");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
    
	/// <summary>
	/// SetLocalPosition has the same argument shape and conversions as SetPosition. Only the
	/// TransformUtil method it forwards to differs.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetLocalPosition(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetLocalPosition(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetLocalPosition(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetLocalPosition");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
    
	/// <summary>
	/// GetLocalPosition mirrors GetPosition but forwards to TransformUtil.GetLocalPosition.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetLocalPosition(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetLocalPosition(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetLocalPosition(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetLocalPosition");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetRotation takes the target plus four numbers, the same count as the Quaternion that
	/// GetRotation returns. Slots 2 to 5 go through unchanged as arg1 to arg4.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetRotation(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // This needs count 5. A Lua call that passes three angles, as SetEulerAngles takes,
            // has count 4 and falls through to the error.
            if (count == 5 && TypeChecker.CheckTypes<Component, Single, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				float arg4 = (float)LuaDLL.lua_tonumber(L, 5);
				// The argument order is passed through as is. Reordering arg1 to arg4 here would
				// silently change what TransformUtil receives.
				TransformUtil.SetRotation(arg0,arg1,arg2,arg3,arg4);
				return 0;
			}
            else if (count == 5 && TypeChecker.CheckTypes<GameObject, Single, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                float arg4 = (float)LuaDLL.lua_tonumber(L, 5);
                TransformUtil.SetRotation(arg0,arg1,arg2,arg3,arg4);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetRotation");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetRotation returns the Quaternion from TransformUtil.GetRotation as one Lua value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetRotation(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Quaternion o = TransformUtil.GetRotation(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Quaternion o = TransformUtil.GetRotation(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetRotation");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetLocalRotation uses the five-argument shape of SetRotation and forwards to the local
	/// variant.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetLocalRotation(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 5 && TypeChecker.CheckTypes<Component, Single, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				float arg4 = (float)LuaDLL.lua_tonumber(L, 5);
				TransformUtil.SetLocalRotation(arg0,arg1,arg2,arg3,arg4);
				return 0;
			}
            else if (count == 5 && TypeChecker.CheckTypes<GameObject, Single, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                float arg4 = (float)LuaDLL.lua_tonumber(L, 5);
                TransformUtil.SetLocalRotation(arg0,arg1,arg2,arg3,arg4);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetLocalRotation");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetLocalRotation returns a Quaternion, like GetRotation, from the local variant.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetLocalRotation(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Quaternion o = TransformUtil.GetLocalRotation(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Quaternion o = TransformUtil.GetLocalRotation(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetLocalRotation");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetEulerAngles takes three numbers after the target, one fewer than SetRotation. The two
	/// cannot be swapped in Lua without hitting the count check.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetEulerAngles(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetEulerAngles(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetEulerAngles(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetEulerAngles");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetEulerAngles returns a Vector3, not a Quaternion. Its result therefore has a different
	/// shape from GetRotation's.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetEulerAngles(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetEulerAngles(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetEulerAngles(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetEulerAngles");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetLocalEulerAngles has the same four-slot shape as SetEulerAngles.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetLocalEulerAngles(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetLocalEulerAngles(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetLocalEulerAngles(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetLocalEulerAngles");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetLocalEulerAngles returns the Vector3 from the local Euler getter.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetLocalEulerAngles(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetLocalEulerAngles(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetLocalEulerAngles(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetLocalEulerAngles");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetLocalScale takes three numbers. No world-space scale setter is registered in this table.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetLocalScale(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetLocalScale(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetLocalScale(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetLocalScale");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetLocalScale returns a Vector3 built by TransformUtil.GetLocalScale.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetLocalScale(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetLocalScale(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetLocalScale(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetLocalScale");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetForward takes three numbers that TransformUtil.SetForward receives as separate floats, in
	/// slot order.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetForward(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetForward(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetForward(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetForward");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetForward returns a Vector3, matching the three-number input of SetForward.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetForward(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetForward(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetForward(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetForward");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetUp follows the same four-argument shape and narrowing to float as SetForward.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetUp(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetUp(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetUp(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetUp");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetUp returns the Vector3 from TransformUtil.GetUp.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetUp(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetUp(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetUp(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetUp");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetRight takes three numbers after the target, like the other direction setters.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetRight(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.SetRight(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.SetRight(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetRight");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetRight returns a Vector3 as one Lua value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetRight(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector3 o = TransformUtil.GetRight(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector3 o = TransformUtil.GetRight(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetRight");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetParent chooses its branch by count alone and checks types slot by slot. The two-argument
	/// form passes two GameObjects; the three-argument form adds a boolean that goes to the
	/// three-parameter overload.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetParent(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);
			
			if (count == 2)
			{
				// CheckObject checks slot 1 against GameObject itself. A wrong type fails here
				// with a per-argument error, not the generic message below.
				GameObject arg0 = (GameObject)ToLua.CheckObject(L, 1, typeof(GameObject));
				// The second slot must also be a GameObject. A Component here fails even though
				// the other handlers accept Components.
				GameObject arg1 = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
				TransformUtil.SetParent(arg0,arg1);
				return 0;
			}
			else if (count == 3)
			{
				GameObject arg0 = (GameObject)ToLua.CheckObject(L, 1, typeof(GameObject));
				GameObject arg1 = (GameObject)ToLua.CheckObject(L, 2, typeof(GameObject));
				// luaL_checkboolean needs a real Lua boolean in slot 3.
				bool arg2 = LuaDLL.luaL_checkboolean(L, 3);
				TransformUtil.SetParent(arg0,arg1,arg2);
				return 0;
			}
			else
			{
				// Counts other than 2 or 3, such as a call with only the child, end here.
				return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetParent");
			}
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetParent returns the Transform from TransformUtil.GetParent, pushed with the general Push
	/// as in GetChild.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetParent(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Transform o = TransformUtil.GetParent(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Transform o = TransformUtil.GetParent(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetParent");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Find takes the target and a string, and returns a GameObject.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Find(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // Both the Component and the GameObject branch take a string in slot 2. Only slot 1
            // decides between them.
            if (count == 2 && TypeChecker.CheckTypes<Component, System.String>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				// ToLua.ToString reads slot 2 as the string that goes to TransformUtil.Find
				// unchanged.
				string arg1 = ToLua.ToString(L, 2);
				GameObject o = TransformUtil.Find(arg0,arg1);
				// GameObject is sealed, so PushSealed can push it with its declared type and skip
				// the runtime-type lookup the general Push makes.
				ToLua.PushSealed(L, o);
				return 1;
			}
            else if (count == 2 && TypeChecker.CheckTypes<GameObject, System.String>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                string arg1 = ToLua.ToString(L, 2);
                GameObject o = TransformUtil.Find(arg0,arg1);
                ToLua.PushSealed(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.Find");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// Rotate takes three numbers after the target and returns nothing, like the setters above.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Rotate(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				TransformUtil.Rotate(arg0,arg1,arg2,arg3);
				return 0;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                TransformUtil.Rotate(arg0,arg1,arg2,arg3);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.Rotate");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// TransformPoint takes three numbers and returns the Vector3 computed by
	/// TransformUtil.TransformPoint. The input is loose numbers but the output is one packed value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int TransformPoint(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // Passing a Vector3 instead of three numbers gives count 2 and ends in the error
            // below.
            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				Vector3 o = TransformUtil.TransformPoint(arg0,arg1,arg2,arg3);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                Vector3 o = TransformUtil.TransformPoint(arg0,arg1,arg2,arg3);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.TransformPoint");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// InverseTransformDirection has the same shape as TransformPoint: target plus three numbers
	/// in, one Vector3 out.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int InverseTransformDirection(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				Vector3 o = TransformUtil.InverseTransformDirection(arg0,arg1,arg2,arg3);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                Vector3 o = TransformUtil.InverseTransformDirection(arg0,arg1,arg2,arg3);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.InverseTransformDirection");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// InverseTransformPoint also takes three numbers and returns one Vector3 from the matching
	/// TransformUtil method.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int InverseTransformPoint(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 4 && TypeChecker.CheckTypes<Component, Single, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
				Vector3 o = TransformUtil.InverseTransformPoint(arg0,arg1,arg2,arg3);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 4 && TypeChecker.CheckTypes<GameObject, Single, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                float arg3 = (float)LuaDLL.lua_tonumber(L, 4);
                Vector3 o = TransformUtil.InverseTransformPoint(arg0,arg1,arg2,arg3);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.InverseTransformPoint");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetRectTransform returns a RectTransform, pushed with PushSealed because that class is
	/// sealed.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetRectTransform(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				RectTransform o = TransformUtil.GetRectTransform(arg0);
				ToLua.PushSealed(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                RectTransform o = TransformUtil.GetRectTransform(arg0);
                ToLua.PushSealed(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetRectTransform");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetRectSize returns a Vector2 rather than a Vector3, so Lua code reads two components from
	/// it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetRectSize(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector2 o = TransformUtil.GetRectSize(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector2 o = TransformUtil.GetRectSize(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetRectSize");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	
	/// <summary>
	/// GetRectPosition also returns a Vector2 from the TransformUtil method of the same name.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetRectPosition(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector2 o = TransformUtil.GetRectPosition(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector2 o = TransformUtil.GetRectPosition(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetRectPosition");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetPivot takes two numbers after the target, so its count is 3, not the 4 of the Vector3
	/// setters.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetPivot(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // A call with a Vector2 instead of two numbers has count 2 and fails this check.
            if (count == 3 && TypeChecker.CheckTypes<Component, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				TransformUtil.SetPivot(arg0,arg1,arg2);
				return 0;
			}
            else if (count == 3 && TypeChecker.CheckTypes<GameObject, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                TransformUtil.SetPivot(arg0,arg1,arg2);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetPivot");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetPivot returns the Vector2 from TransformUtil.GetPivot.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetPivot(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector2 o = TransformUtil.GetPivot(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector2 o = TransformUtil.GetPivot(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetPivot");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetAnchoredPosition takes two numbers, the same shape as SetPivot, and forwards them as
	/// floats.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetAnchoredPosition(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 3 && TypeChecker.CheckTypes<Component, Single, Single>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
				float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
				TransformUtil.SetAnchoredPosition(arg0,arg1,arg2);
				return 0;
			}
            else if (count == 3 && TypeChecker.CheckTypes<GameObject, Single, Single>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                float arg1 = (float)LuaDLL.lua_tonumber(L, 2);
                float arg2 = (float)LuaDLL.lua_tonumber(L, 3);
                TransformUtil.SetAnchoredPosition(arg0,arg1,arg2);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetAnchoredPosition");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetAnchoredPosition returns a Vector2 as one Lua value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetAnchoredPosition(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Vector2 o = TransformUtil.GetAnchoredPosition(arg0);
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Vector2 o = TransformUtil.GetAnchoredPosition(arg0);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetAnchoredPosition");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetComponentInChild takes a target, a string in slot 2 and a component designator in slot 3.
	/// That makes four branches: two target kinds times a System.Type or a name string.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetComponentInChild(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // The System.Type form is tested first. A string in slot 3 fails this check and moves
            // on to the name branch that follows.
            if (count == 3 && TypeChecker.CheckTypes<Component, System.String, System.Type>(L, 1))
			{
                Component arg0 = (Component)ToLua.ToObject(L, 1);
                // The slot-2 string is passed on as the node argument of
                // TransformUtil.GetComponentInChild. How it is interpreted is decided there.
                string node = ToLua.ToString(L, 2);
                // Slot 3 holds a System.Type object from the Lua side, which CheckTypes has
                // already confirmed.
                System.Type arg1 = (System.Type)ToLua.ToObject(L, 3);
				UnityEngine.Component o = TransformUtil.GetComponentInChild(arg0,node,arg1);
				// The result is pushed with its static type Component. The general Push is used
				// here, not PushSealed.
				ToLua.Push(L, o);
				return 1;
			}
            else if (count == 3 && TypeChecker.CheckTypes<Component, System.String, string>(L, 1))
           {
               Component arg0 = (Component)ToLua.ToObject(L, 1);
               string node = ToLua.ToString(L, 2);
               string compName = ToLua.ToString(L, 3);
               // This calls the TransformUtil overload that takes the component as a name string
               // rather than a Type.
               UnityEngine.Component o = TransformUtil.GetComponentInChild(arg0, node, compName);
               ToLua.Push(L, o);
               return 1;
           }
            else if (count == 3 && TypeChecker.CheckTypes<GameObject, System.String, System.Type>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                string node = ToLua.ToString(L, 2);
                System.Type arg1 = (System.Type)ToLua.ToObject(L, 3);
                UnityEngine.Component o = TransformUtil.GetComponentInChild(arg0, node, arg1);
                ToLua.Push(L, o);
                return 1;
            }
            else if (count == 3 && TypeChecker.CheckTypes<GameObject, System.String, string>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                string node = ToLua.ToString(L, 2);
                string compName = ToLua.ToString(L, 3);
                UnityEngine.Component o = TransformUtil.GetComponentInChild(arg0, node, compName);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetComponentInChild");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// GetComponentInParent has no node string. It takes two arguments, the target and either a
    /// System.Type or a name string, giving four branches in the same order as GetComponentInChild.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static int GetComponentInParent(IntPtr L)
    {
        try
        {
            int count = LuaDLL.lua_gettop(L);

            // The System.Type test runs before the string test, so a Type in slot 2 uses the Type
            // overload.
            if (count == 2 && TypeChecker.CheckTypes<Component, System.Type>(L, 1))
            {
                Component arg0 = (Component)ToLua.ToObject(L, 1);
                System.Type type = (System.Type)ToLua.ToObject(L, 2);
                // The Component returned by TransformUtil goes back to Lua through the general
                // Push.
                UnityEngine.Component o = TransformUtil.GetComponentInParent(arg0, type);
                ToLua.Push(L, o);
                return 1;
            }
            else if (count == 2 && TypeChecker.CheckTypes<Component, System.String>(L, 1))
            {
                Component arg0 = (Component)ToLua.ToObject(L, 1);
                string compName = ToLua.ToString(L, 2);
                UnityEngine.Component o = TransformUtil.GetComponentInParent(arg0, compName);
                ToLua.Push(L, o);
                return 1;
            }
            else if (count == 2 && TypeChecker.CheckTypes<GameObject, System.Type>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                System.Type type = (System.Type)ToLua.ToObject(L, 2);
                UnityEngine.Component o = TransformUtil.GetComponentInParent(arg0, type);
                ToLua.Push(L, o);
                return 1;
            }
            else if (count == 2 && TypeChecker.CheckTypes<GameObject, string>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                string compName = ToLua.ToString(L, 2);
                UnityEngine.Component o = TransformUtil.GetComponentInParent(arg0, compName);
                ToLua.Push(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetComponentInParent");
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    /// <summary>
    /// SetSiblingIndex takes the target and an index and returns nothing. The index is truncated as
    /// in GetChild, so 3.5 would arrive as 3.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetSiblingIndex(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 2 && TypeChecker.CheckTypes<Component, System.Int32>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				// The cast keeps the sign, so a negative Lua number reaches
				// TransformUtil.SetSiblingIndex as a negative int.
				int arg1 = (int)LuaDLL.lua_tonumber(L, 2);
				TransformUtil.SetSiblingIndex(arg0,arg1);
				return 0;
			}
            else if (count == 2 && TypeChecker.CheckTypes<GameObject, System.Int32>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                int arg1 = (int)LuaDLL.lua_tonumber(L, 2);
                TransformUtil.SetSiblingIndex(arg0,arg1);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetSiblingIndex");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetAsFirstSibling takes only the target and returns nothing. Extra arguments make count
	/// differ from 1 and raise the error.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetAsFirstSibling(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				TransformUtil.SetAsFirstSibling(arg0);
				return 0;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                TransformUtil.SetAsFirstSibling(arg0);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetAsFirstSibling");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// SetAsLastSibling has the same one-argument, no-result shape as SetAsFirstSibling.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int SetAsLastSibling(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				TransformUtil.SetAsLastSibling(arg0);
				return 0;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                TransformUtil.SetAsLastSibling(arg0);
                return 0;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.SetAsLastSibling");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
	
	/// <summary>
	/// GetSiblingIndex returns the int from TransformUtil.GetSiblingIndex with lua_pushinteger, so
	/// Lua receives an integer.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetSiblingIndex(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            if (count == 1 && TypeChecker.CheckTypes<Component>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				int o = TransformUtil.GetSiblingIndex(arg0);
				LuaDLL.lua_pushinteger(L, o);
				return 1;
			}
            else if (count == 1 && TypeChecker.CheckTypes<GameObject>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                int o = TransformUtil.GetSiblingIndex(arg0);
                LuaDLL.lua_pushinteger(L, o);
                return 1;
            }
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.GetSiblingIndex");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

    /// <summary>
    /// HasComponent takes a target and either a System.Type or a name string, and returns a Lua
    /// boolean. The Type form is tried before the string form for each target kind.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int HasComponent(IntPtr L)
	{
		try
		{
            int count = LuaDLL.lua_gettop(L);

            // A Type object in slot 2 matches here. A string in slot 2 fails this check and moves
            // to the next branch.
            if (count == 2 && TypeChecker.CheckTypes<Component, System.Type>(L, 1))
			{
				Component arg0 = (Component)ToLua.ToObject(L, 1);
				Type arg1 = (Type)ToLua.ToObject(L, 2);
				bool o = TransformUtil.HasComponent(arg0,arg1);
				// lua_pushboolean turns the C# bool into a Lua true or false, so callers can test
				// the result directly in an if.
				LuaDLL.lua_pushboolean(L, o);
				return 1;
			}
            else if (count == 2 && TypeChecker.CheckTypes<Component, System.String>(L, 1))
           {
               Component arg0 = (Component)ToLua.ToObject(L, 1);
               string compName = ToLua.ToString(L, 2);
               bool o = TransformUtil.HasComponent(arg0, compName);
               LuaDLL.lua_pushboolean(L, o);
               return 1;
           }
            else if (count == 2 && TypeChecker.CheckTypes<GameObject, System.Type>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                Type arg1 = (Type)ToLua.ToObject(L, 2);
                bool o = TransformUtil.HasComponent(arg0, arg1);
                LuaDLL.lua_pushboolean(L, o);
                return 1;
            }
            else if (count == 2 && TypeChecker.CheckTypes<GameObject, System.String>(L, 1))
            {
                GameObject arg0 = (GameObject)ToLua.ToObject(L, 1);
                string compName = ToLua.ToString(L, 2);
                bool o = TransformUtil.HasComponent(arg0, compName);
                LuaDLL.lua_pushboolean(L, o);
                return 1;
            }
            // Reached for any count other than 2, or when slot 2 is neither a Type nor a string,
            // for example a number or nil.
            return LuaDLL.luaL_throw(L, "invalid arguments to method: TransformUtil.HasComponent");
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
