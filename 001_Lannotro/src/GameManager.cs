using System;
using System.Collections;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The program's root object, made from Prefabs/GameManager at boot. It stays across scenes, starts
/// each part of the game, and keeps the small services that Lua reads: server time, local strings,
/// fps, the logo-video and click flags, and the version and delay tips.
/// </summary>
public partial class GameManager : MonoTracker
{
    public const string kGameObjectName = Tag.kGameManager;
    public const string kGameObjectTag = Tag.kGameManager;
    const string kDelayTipPrefab = "Prefabs/UI/NetWorkDelay";
    const string kVersionTipPrefab = "Prefabs/UI/VersionTip";
    const string kSdkPrefab = "Prefabs/LANRENO";

    public string userName;
    public string uid;

    double _serverTm;
    float _serverTmSetAt;
    int _fps;
    int _fpsFrames;
    float _fpsTime;
    bool _hasPlayedLogoVideo;
    bool _dealClickEvent;
    NetWorkDelay _delayTip;
    Text _versionTip;

    protected override void Awake()
    {
        base.Awake();
        gameObject.name = kGameObjectName;
        gameObject.tag = kGameObjectTag;
        DontDestroyOnLoad(gameObject);
        Application.targetFrameRate = Const.GameFrameRate;
    }

    void Start()
    {
        StartCoroutine(StartGame());
    }

    /// <summary>
    /// Brings up each part of the game in turn.
    /// </summary>
    IEnumerator StartGame()
    {
        ActiveConsoleWindow();
        Debugger.Log("GameManager start, version {0}", Application.version);
        // The publisher's SDK object, then the sign-in and payment managers that drive it, made
        // once: they outlive a reload.
        if (DalneRio.LANRENO.Instance == null)
        {
            GameObject sdk = Instantiate(Resources.Load<GameObject>(kSdkPrefab));
            sdk.name = "LANRENO";
        }
        if (QSDKManager.Instance == null)
        {
            gameObject.AddComponent<QSDKManager>();
            gameObject.AddComponent<PaySDKManager>();
        }
        yield return StartCoroutine(UpdateAndLoadResources());
        StartLua();
        StartFirstScene();
    }

    /// <summary>
    /// Restarts the game from its start sequence, dropping the tips and what the earlier start put up.
    /// </summary>
    public void ReloadGame(string reason)
    {
        Debugger.Log("ReloadGame: {0}", reason);
        StopAllCoroutines();
        DestroyDelayTip();
        TakeDownStart();
        _dealClickEvent = false;
        StartCoroutine(StartGame());
    }

    public void Update()
    {
        _fpsFrames++;
        _fpsTime += Time.unscaledDeltaTime;
        if (_fpsTime >= 1f)
        {
            _fps = (int)(_fpsFrames / _fpsTime + 0.5f);
            _fpsFrames = 0;
            _fpsTime = 0f;
        }
    }

    /// <summary>
    /// A click handled by the UI this frame is forgotten once the frame ends.
    /// </summary>
    public void LateUpdate()
    {
        _dealClickEvent = false;
    }

    public void MarkDealClickEvent()
    {
        _dealClickEvent = true;
    }

    public bool HasDealClickEvent()
    {
        return _dealClickEvent;
    }

    /// <summary>
    /// The server time given last, advanced by the real time since it was given.
    /// </summary>
    public double GetServerTm()
    {
        return _serverTm + (Time.realtimeSinceStartup - _serverTmSetAt);
    }

    public void SetServerTm(double serverTm)
    {
        _serverTm = serverTm;
        _serverTmSetAt = Time.realtimeSinceStartup;
    }

    public string GetLocalStringData(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public void SetLocalStringData(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    public int GetFps()
    {
        return _fps;
    }

    public bool HasPlayedLogoVideo()
    {
        return _hasPlayedLogoVideo;
    }

    public void SetPlayLogoVideoEnd()
    {
        _hasPlayedLogoVideo = true;
    }

    public void SetVersionTip(string version)
    {
        if (_versionTip == null)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>(kVersionTipPrefab), transform);
            _versionTip = go.GetComponentInChildren<Text>(true);
        }
        _versionTip.text = version;
    }

    public void ShowDelayTip(string content)
    {
        if (_delayTip == null)
        {
            GameObject go = Instantiate(Resources.Load<GameObject>(kDelayTipPrefab), transform);
            _delayTip = go.GetComponent<NetWorkDelay>();
            _delayTip.InitUi();
        }
        _delayTip.ShowDelayTip(content);
    }

    public void HideDelayTip()
    {
        if (_delayTip != null)
        {
            _delayTip.HideDelayTip();
        }
    }

    public void DestroyDelayTip()
    {
        if (_delayTip != null)
        {
            Destroy(_delayTip.gameObject);
            _delayTip = null;
        }
    }

    /// <summary>
    /// Brings up a fresh Lua main state: the LuaClient on this object makes it, binds the wraps and
    /// runs the game's Main.lua.
    /// </summary>
    void StartLua()
    {
        LuaClient client = GetComponent<LuaClient>();
        if (client != null) DestroyImmediate(client);
        gameObject.AddComponent<LuaClient>();
    }

    /// <summary>
    /// Calls the global Lua function of that name with the arguments and returns its results, or
    /// null when there is no Lua state or no such function.
    /// </summary>
    public object[] CallLuaMethod(string func, params object[] args)
    {
        LuaState luaState = LuaClient.GetMainState();
        if (luaState == null) return null;
        LuaFunction function = luaState.GetFunction(func, false);
        if (function == null) return null;
        try { return function.LazyCall(args); }
        finally { function.Dispose(); }
    }

    public void ExeLuaGC()
    {
        LuaState luaState = LuaClient.GetMainState();
        if (luaState != null) luaState.LuaGC(LuaGCOptions.LUA_GCCOLLECT);
    }

    /// <summary>
    /// Opens the debug console: its DebugDraw component on this object, in builds that carry it.
    /// </summary>
    public void ActiveConsoleWindow()
    {
#if DEBUG_DRAW
        if (GetComponent<DebugDraw>() == null) gameObject.AddComponent<DebugDraw>();
#endif
    }
}
