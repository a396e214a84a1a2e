// Stand-in for ToLua's LuaClient: the component that owns the Lua main state. It makes the state, adds
// the game's Lua folders to the search path, binds the wraps (LuaBinder) and runs
// the game's Main.lua with its Main() when the file is there.
using LuaInterface;
using UnityEngine;

public class LuaClient : MonoBehaviour
{
    public static LuaClient Instance { get; protected set; }

    protected LuaState luaState;

    public static LuaState GetMainState()
    {
        return Instance == null ? null : Instance.luaState;
    }

    protected virtual void Awake()
    {
        Instance = this;
        Init();
    }

    protected virtual void Init()
    {
        luaState = new LuaState();
        luaState.AddSearchPath(LuaConst.toluaDir);
        luaState.AddSearchPath(LuaConst.luaDir);
        OpenLibs();
        Bind();
        luaState.Start();
        StartMain();
    }

    protected virtual void OpenLibs()
    {
    }

    /// <summary>Registers the wraps through the game's generated binder.</summary>
    protected virtual void Bind()
    {
        LuaBinder.Bind(luaState);
    }

    protected virtual void StartMain()
    {
        if (luaState.FindFile("Main.lua") == null)
        {
            Debugger.LogWarning("LuaClient: no Main.lua under {0}", LuaConst.luaDir);
            return;
        }
        luaState.DoFile("Main.lua");
        LuaFunction main = luaState.GetFunction("Main");
        if (main != null)
        {
            main.Call();
            main.Dispose();
        }
    }

    protected virtual void OnDestroy()
    {
        Destroy();
    }

    public virtual void Destroy()
    {
        if (luaState != null)
        {
            luaState.Dispose();
            luaState = null;
        }
        if (Instance == this) Instance = null;
    }
}
