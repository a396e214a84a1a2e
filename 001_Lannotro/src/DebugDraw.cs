/*
 * An in-game debug console drawn with Unity's immediate-mode GUI. It hooks
 * Application.logMessageReceived, passes each message to DebugLog, and draws a row of buttons, a
 * command box, a search box and a scrolling list of messages. Buttons are registered once in Init
 * into a dictionary keyed by constant strings. A click from GUI.Button, a hotkey or code runs the
 * stored callback and then AfterClickButton. The active view is one DebugBase object, mCurrDebug:
 * its text is fetched, split into lines and measured in Update only while mIsDirty is set, and
 * OnGUI only draws those cached lines. Many actions call Lua functions by name through
 * CallLuaAdapter, and the font size and the log-receive flag are kept in PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DebugDraw : MonoBehaviour, IDragHandler
{

    /// <summary>
    /// Set in Awake, so Ins is null until a DebugDraw has awoken; the static IsShow* helpers
    /// dereference it without a check.
    /// </summary>
    private static DebugDraw instance = null;
    public static DebugDraw Ins
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Not fed by the event system: Update reuses it to track mouse drags, and a position of
    /// Vector2.zero means there is no previous sample yet.
    /// </summary>
    private PointerEventData mPrePointerEventData = null;

    /// <summary>
    /// These keys index mBtnDict, and AfterClickButton and Hotkey compare against the same
    /// constants, so a new button must also be listed there if it needs that handling or a hotkey.
    /// </summary>
    const string kBtn_Close = "kBtn_Close";
    const string kBtn_ReciveLog = "kBtn_ReciveLog";
    const string kBtn_ExecLua = "kBtn_ExecLua";
    const string kBtn_AutoShowErr = "kBtn_AutoShowErr";
    const string kBtn_DebugLog = "kBtn_DebugLog";
	const string kBtn_CleanLog = "kBtn_CleanLog";
    const string kBtn_LuaGc = "kBtn_LuaGc";
    const string kBtn_LuaObj = "kBtn_LuaObj";
	const string kBtn_CharUp = "kBtn_CharUp";
	const string kBtn_CharDown = "kBtn_CharDown";
    const string kBtn_FuncProfile = "kBtn_FuncProfile";
    const string kBtn_AssetCount = "kBtn_AssetCount";
    const string kBtn_CSharpGc = "kBtn_CSharpGc";
    const string kBtn_UnloadAb = "kBtn_UnloadAb";
    const string kBtn_UnloadAb222 = "kBtn_UnloadAb222";
    const string kBtn_SceneObject = "kBtn_SceneObject";
    const string kBtn_Swallow = "kBtn_Swallow";
    const string kBtn_SceneStop = "kBtn_SceneStop";
    const string kBtn_Export = "kBtn_Export";
    const string kBtn_DumpLua = "kBtn_DumpLua";
    const string kBtn_Sdktool = "kBtn_Sdktool";
    const string kBtn_LuaCmd = "kBtn_LuaCmd";
    const string PrefKey_IsRecvLog = "IsReceiveLog";
    const string PrefKey_CharSize = "DebugCharSize";

    public string mDebugDir = "a_DebugDraw/";
    public bool isShow = true;
    bool mIsShowLog = false;
    bool mIsSceneStop = false;
    bool mIsSwallow = false;
    bool mIsStopLog = false;
    bool mIsPressMouse = false;
    bool mIsAutoShowErr = true;
    bool mIsShowBg = true;
    float mCurrX; //当前的x坐标
    float mCurrY; //当前的y坐标
    /// <summary>
    /// Set once in Init with integer division of the screen size; for example 1366x768 gives
    /// 136x38, because 1366/10 truncates to 136.
    /// </summary>
    public static float mBtnW;
    public static float mBtnH;
    float mMsgXOffset = 20;
    /// <summary>
    /// Acts as both the font size and the row height in pixels; InitCharSize replaces it with the
    /// stored value when that value is above zero.
    /// </summary>
    float mCharH = 17f;
    public ELogType mCurrLogType = ELogType.DebugLog;
    public string mCurrBtn = string.Empty; //被点击的按钮
    string mSearchStr = string.Empty; //搜索的关键字
    string mCmdStr = string.Empty; //发送的命令
    /// <summary>
    /// Starts true so the first frame the panel is shown builds the line cache.
    /// </summary>
    bool mIsDirty = true;
    float mMsgHeight = 0; //显示信息的高度
    public Color mBgColor = Color.black;
    public Vector2 mScrollPos = Vector2.zero; //滚动位置
    GUIStyle mNormalStyle;
    Texture2D mBgTex = null;
    List<string> mAllStr = new List<string>(500);
    DebugBase mCurrDebug; //当前的Debug类型
    /// <summary>
    /// DrawButtons lays the buttons out in this dictionary's enumeration order.
    /// </summary>
    Dictionary<string, CBtn> mBtnDict = new Dictionary<string, CBtn>();

    void Awake()
    {
        // A later DebugDraw that awakes replaces this reference.
        instance = this;
        Init();
    }

    public static object[] CallLuaAdapter(string func, params System.Object[] arg)
    {
        // Passes the call straight to the game manager's Lua bridge and returns whatever it
        // returns.
        return ioo.gameManager.CallLuaMethod(func, arg);
    }

    void Init()
    {
        mPrePointerEventData = new PointerEventData(FindObjectOfType<EventSystem>());

        mBtnW = Screen.width / 10;
        mBtnH = Screen.height / 20;
        // Message lines are indented by one button width.
        mMsgXOffset = mBtnW;

        InitBg();
        InitStyle();
        // The stored preference is overwritten with 1 here, so log receiving starts again each
        // time the component awakes, whatever the toggle was set to before.
        ReceivedLog(true);

        RegisterButton(kBtn_Close, "关闭", "Esc", delegate(string key)
        {
            // mCurrDebug is kept, so Show reopens the same view.
            mIsShowLog = false;
            CallLuaAdapter("Debug_OpenDebugBg", false);
            CallLuaAdapter("Debug_OpenDebugTopBg", false);
        });

        RegisterButton(kBtn_ReciveLog, "是否接收Log", string.Empty, delegate(string key)
        {
            // IsReceivedLog reads the preference, and ReceivedLog keeps it in step with the event
            // subscription.
            ReceivedLog(!IsReceivedLog());
        });

        RegisterButton(kBtn_CharUp, "字体 ↑", "+", delegate (string key) {
            // There is no range check here; SetCharSize stores the new size each time. A size of
            // zero or less that gets stored is ignored on the next start, and the default of 17 is
            // used.
            mCharH += 1;
            SetCharSize(mCharH);
            SetDirty();
        });

        RegisterButton(kBtn_CharDown, "字体 ↓", "-", delegate(string key) {
            mCharH -= 1;
            SetCharSize(mCharH);
            SetDirty();
        });

        RegisterButton(kBtn_ExecLua, "执行lua", "E", delegate(string key)
        {
            // GetDebugDir creates the folder if it is missing, so the path is
            // persistentDataPath/a_DebugDraw/debug.lua.
            string debugpath = GetDebugDir() + "debug.lua";
            if (File.Exists(debugpath))
            {
                CallLuaAdapter("Debug_ExecLua", debugpath);
            }
            else
            {
                Debugger.LogError("不存在文件：{0}\n请先建立此文件进行lua调试", debugpath);
            }
        });

        RegisterButton(kBtn_AutoShowErr, "不弹窗", string.Empty, delegate(string key)
        {
            // The label names what the next click switches to rather than the current state; the
            // SceneStop and Swallow buttons follow the same pattern.
            mIsAutoShowErr = !mIsAutoShowErr;
            if (mIsAutoShowErr)
            {
                ChangeBtnName(kBtn_AutoShowErr, "不弹窗");
            }
            else
            {
                ChangeBtnName(kBtn_AutoShowErr, "弹窗");
            }
        });
        RegisterButton(kBtn_CleanLog, "清除", "Q", delegate(string key)
        {
            // With no view selected, the click does nothing.
            if (mCurrDebug != null)
            {
                mCurrDebug.Clean();
                SetDirty();
            }
        });
        RegisterButton(kBtn_LuaGc, "Lua GC", "L", delegate(string key)
        {
            Util.LuaGC();
        });
        RegisterButton(kBtn_SceneStop, "场景暂停", "P", delegate(string key)
        {
            // Other code reads this flag only through IsSceneStop.
            mIsSceneStop = !mIsSceneStop;
            if (mIsSceneStop)
            {
                ChangeBtnName(kBtn_SceneStop, "场景继续");
                CallLuaAdapter("OpenDebugTips", "场景在切换到空场景时会暂停");
            }
            else
            {
                ChangeBtnName(kBtn_SceneStop, "场景暂停");
            }
        });

        RegisterButton(kBtn_Swallow, "不穿透", string.Empty, delegate(string key)
        {
            mIsSwallow = !mIsSwallow;

            if (mIsSwallow)
            {
                ChangeBtnName(kBtn_Swallow, "穿透");
            }
            else
            {
                ChangeBtnName(kBtn_Swallow, "不穿透");
            }

            // The Lua background gets the swallow flag; Show sends the same flag and Close sends
            // false.
            CallLuaAdapter("Debug_OpenDebugBg", mIsSwallow);
        });

        RegisterButton(kBtn_Export, "导出", "O", delegate(string key)
        {
            string str = string.Empty;
            if (mCurrDebug != null)
            {
                // The return value of Export is shown to the user as the exported file's name.
                str = mCurrDebug.Export();
                CallLuaAdapter("OpenDebugTips", "成功导出文件:" + str);
                Debugger.Log("成功导出文件:" + str);
            }
        });

        RegisterButton(kBtn_CSharpGc, "C# GC", "C", delegate(string key)
        {
            Debugger.Log("Memory used before collection:       {0:N0}", GC.GetTotalMemory(false));

            GC.Collect();
            // Passing true makes GetTotalMemory run another collection before it measures, so this
            // figure comes after two collections.
            Debugger.Log("Memory used after full collection:   {0:N0}", GC.GetTotalMemory(true));
        });

        RegisterButton(kBtn_UnloadAb, "卸载资源", "R", delegate(string key)
        {
            Debugger.Log("--- wolegequ");
        });

        RegisterButton(kBtn_UnloadAb222, "卸载AB", "U", delegate (string key) {
            Debugger.LogError("--- 报错报错");
        });

        RegisterButton(kBtn_DebugLog, "Log", "1", delegate(string key)
        {
            // The Log, LuaObj and AssetCount buttons clear the search through SetSearchStr, which
            // also marks the cache dirty; the SceneObject and SDK buttons keep the current search
            // and only mark dirty.
            mCurrLogType = ELogType.DebugLog;
            mCurrDebug = DebugLog.Ins;
            SetSearchStr(string.Empty);
        });

        RegisterButton(kBtn_LuaObj, "Lua对象", "2", delegate(string key)
        {
            // Views filled from Lua switch the Lua refresh timer on; AfterClickButton switches it
            // off again for the other view buttons.
            CallLuaAdapter("Debug_OpenDirtyTimer", true);
            mCurrDebug = DebugLuaObj.Ins;
            mCurrLogType = ELogType.LuaObjCount;
            SetSearchStr(string.Empty);
        });

        RegisterButton(kBtn_AssetCount, "资源统计", "4", delegate(string key)
        {
            CallLuaAdapter("Debug_OpenDirtyTimer", true);
            mCurrLogType = ELogType.AssetCount;
            mCurrDebug = DebugAsset.Ins;
            SetSearchStr(string.Empty);
        });

        RegisterButton(kBtn_SceneObject, "c#对象", "5", delegate(string key)
        {
            CallLuaAdapter("Debug_OpenDirtyTimer", true);
            mCurrLogType = ELogType.SceneObj;
            mCurrDebug = DebugTracker.Ins;
            SetDirty();
        });

        RegisterButton(kBtn_Sdktool, "SDK_Tool", string.Empty, delegate(string key)
        {
            CallLuaAdapter("Debug_OpenDirtyTimer", true);
            mCurrLogType = ELogType.Sdk;
            mCurrDebug = DebugSDK.Ins;
            SetDirty();
        });
    }

    void ClickButton(string clickBtn)
    {
        CBtn btn = null;
        // A key that was never registered is ignored, and AfterClickButton is not run for it.
        if (mBtnDict.TryGetValue(clickBtn, out btn))
        {
            btn.mCallback(clickBtn);
            AfterClickButton(clickBtn);
        }
    }

    void ChangeBtnName(string key, string name)
    {
        CBtn btn = null;
        if (mBtnDict.TryGetValue(key, out btn))
        {
            // Only the label changes; the key and callback stay the same.
            btn.mName = name;
        }
    }

    //在按钮被点击之后的处理
    void AfterClickButton(string clickBtn)
    {
        //不需要执行lua的按钮，包括手动lua调用
        if (clickBtn == kBtn_Export || clickBtn == kBtn_LuaGc || clickBtn == kBtn_CleanLog || clickBtn == kBtn_Swallow
            || clickBtn == kBtn_CharUp || clickBtn == kBtn_CharDown || clickBtn == kBtn_CSharpGc || clickBtn == kBtn_SceneStop 
            || clickBtn == kBtn_UnloadAb || clickBtn == kBtn_ExecLua || clickBtn == kBtn_AutoShowErr || clickBtn == kBtn_UnloadAb222)
        {
            // Action buttons return here, so they neither touch the Lua timer nor become mCurrBtn,
            // and the "*" marker stays on the current view.
            return;
        }

        //不执行lua
        if (clickBtn != kBtn_AssetCount && clickBtn != kBtn_LuaObj && clickBtn != kBtn_SceneObject && clickBtn != kBtn_FuncProfile)
        {
            // The Log, SDK, Close and log-toggle buttons reach this point; each one turns the Lua
            // timer off and becomes mCurrBtn.
            CallLuaAdapter("Debug_OpenDirtyTimer", false);
        }

        // DrawButtons prefixes this button's label with "*".
        mCurrBtn = clickBtn;
    }

    public void SetSearchStr(string str)
    {
        // Stored as given; only text typed in DrawSearch is lowercased.
        mSearchStr = str;
        SetDirty();
    }

    //暂停或继续Log
    public bool ToggleLog()
    {
        // HandleLog drops messages while this is set; they are not queued for later.
        mIsStopLog = !mIsStopLog;
        return mIsStopLog;
    }

    public string GetDebugDir()
    {
        // mDebugDir already ends in a slash, so callers can append a file name directly.
        string dir = string.Format("{0}/{1}", Application.persistentDataPath, mDebugDir);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
        return dir;
    }

    void InitBg()
    {
        mBgTex = (Texture2D)Resources.Load("Textures/logo", typeof(Texture2D));
        // Black at 0.7 alpha: DrawBackground uses it to tint the logo texture into a dim backdrop
        // that stays partly see-through.
        mBgColor = new Color(0, 0, 0, 0.7f);
    }

    void InitStyle()
    {
        mNormalStyle = new GUIStyle();
        mNormalStyle.normal.background = null;
        mNormalStyle.normal.textColor = new Color(1, 1, 1);
        mNormalStyle.fontSize = (int)mCharH;
        // Must run after mNormalStyle exists, because SetCharSize writes to it.
        InitCharSize();
    }

    void InitCharSize()
    {
        // GetInt returns 0 for a missing key, so on the first run the default of 17 is kept.
        int size = PlayerPrefs.GetInt(PrefKey_CharSize);
        mCharH = size > 0 ? size : mCharH;
        SetCharSize(mCharH);
    }

    void SetCharSize(float size)
    {
        mNormalStyle.fontSize = (int)size;
        PlayerPrefs.SetInt(PrefKey_CharSize, (int)size);
    }

    void RegisterButton(string key, string displayName, string hotkeyName, Action<string> callback)
    {
        // The first registration of a key wins, and later duplicates are only logged.
        if (!mBtnDict.ContainsKey(key))
        {
            CBtn btn = new CBtn(key, displayName, callback);
            btn.mHotkeyName = hotkeyName;
            mBtnDict.Add(key, btn);
        }
        else
        {
            Debugger.LogError("RegisterButton, same button name:{0}", key);
        }
    }

    public void SetDirty()
    {
        mIsDirty = true;
    }

    void UpdateMsgLogic()
    {
        // The cache is rebuilt only when it is dirty, the panel is open and a view is selected;
        // otherwise the dirty flag stays set until those conditions hold.
        if (!mIsDirty || !mIsShowLog || mCurrDebug == null)
        {
            return;
        }

        mCurrDebug.SetSearchStr(mSearchStr);
        string msgStr = mCurrDebug.GetDataStr();
        mAllStr.Clear();
        mAllStr.AddRange(msgStr.Split('\n'));

        //显示信息的高度
        int lineCount = mAllStr.Count + 5;
        // Five extra rows are added as padding; for example 100 lines at 17 px give 105*17 = 1785
        // px of content height.
        mMsgHeight = mCharH * lineCount;

        if (mCurrLogType == ELogType.DebugLog)
        {
            // Only the log view jumps to the newest line on a rebuild; the other views keep their
            // scroll position.
            UpdateSVToBottom();
        }

        mIsDirty = false;
    }

    //把ScrollView移动到最下面
    void UpdateSVToBottom() {
        // Uses the same top edge as DrawScrollView and the mCurrY left by the last OnGUI pass, so
        // the end of the content lines up with the bottom of the screen.
        float y = mCurrY + mBtnH * 2;
        mScrollPos.y = mMsgHeight - (Screen.height - y);
    }

    void DrawButtons()
    {
        foreach (var pair in mBtnDict)
        {
            // Wraps to a new row when the next button would pass the right edge; each wrap moves
            // mCurrY down one button height.
            if (mCurrX + mBtnW > Screen.width)
            {
                mCurrX = 0;
                mCurrY += mBtnH;
            }

            if (pair.Key == mCurrBtn)
            {
                if (GUI.Button(new Rect(mCurrX, mCurrY, mBtnW, mBtnH), string.Format("*{0}|{1}", pair.Value.mName, pair.Value.mHotkeyName)))
                {
                    // Does the same as ClickButton, but with the pair already in hand.
                    pair.Value.mCallback(pair.Key);
                    AfterClickButton(pair.Key);
                }
            }
            else
            {
                if (GUI.Button(new Rect(mCurrX, mCurrY, mBtnW, mBtnH), string.Format("{0}|{1}", pair.Value.mName, pair.Value.mHotkeyName)))
                {
                    pair.Value.mCallback(pair.Key);
                    AfterClickButton(pair.Key);
                }
            }

            mCurrX += mBtnW;
        }
    }

    void DrawCmd()
    {
        if (GUI.Button(new Rect(0f, mCurrY + mBtnH, mBtnW, mBtnH), "执行命令 :"))
        {
            //直接执行本地命令，请确保自己做了安全防护
            string str = mCmdStr.Replace("\\", "\\\\").Replace("\"", "\\\"");
            str = string.Format("Import(\"logic/common/local_command\").Execute(\"{0}\")", str);
            // The built call runs in the main Lua state.
            LuaClient.GetMainState().DoString(str);
        }
        mCmdStr = GUI.TextField(new Rect(mBtnW, mCurrY + mBtnH, mBtnW * 2, mBtnH), mCmdStr);
		if (RemoteDebugServer.Instance != null && RemoteDebugServer.Instance.curEndPoint != null) {
			GUI.Label (new Rect(mBtnW + mBtnW * 2, mCurrY + mBtnH, mBtnW * 2, mBtnH), RemoteDebugServer.Instance.curEndPoint.ToString());
		}
		// The command row sits one row below mCurrY; this advance moves the search row below it.
		mCurrY += mBtnH;
	}

    void DrawSearch()
    {
        if (GUI.Button(new Rect(0f, mCurrY + mBtnH, mBtnW, mBtnH), "关键字 :"))
        {
            // The button clears the search only when there is text to clear.
            if (mSearchStr.Length > 0)
            {
                mSearchStr = string.Empty;
                SetDirty();
            }
        }
        string searchStr = GUI.TextField(new Rect(mBtnW, mCurrY + mBtnH, mBtnW * 2, mBtnH), mSearchStr);
        if (searchStr.Length != mSearchStr.Length)
        {
            // Typed text is stored lowercased, so the field shows it in lowercase from the next
            // frame on.
            mSearchStr = searchStr.ToLower();
            SetDirty();
        }
    }

    void DrawToTop()
    {
        // Pinned to the bottom-right corner with a 15 px margin, drawn after the scroll view.
        if (GUI.Button(new Rect((Screen.width - mBtnW - 15), (Screen.height - mBtnH - 15), mBtnW, mBtnH), "ToTop"))
        {
            mScrollPos.y = 0;
        }
    }

    void DrawBackground() {
        if (mIsShowBg)
        {
            Color old = GUI.color;
            GUI.color = mBgColor;
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), mBgTex, ScaleMode.StretchToFill);
            // Restores the colour so later controls are not tinted.
            GUI.color = old;
        }
    }

    void DrawScrollView()
    {
        // The view starts two rows below mCurrY, under the search row, which does not advance
        // mCurrY. The content is twice the screen width so long lines can scroll sideways.
        float y = mCurrY + mBtnH * 2;
        mScrollPos = GUI.BeginScrollView(new Rect(0, y, Screen.width, Screen.height - y), mScrollPos, new Rect(0, 0, Screen.width * 2, mMsgHeight));
        DrawMsg();
        GUI.EndScrollView();
    }

    void DrawMsg()
    {
        for (int i = 0; i < mAllStr.Count; ++i)
        {
            // Each line sits at i*mCharH in scroll-content coordinates, so the row height must
            // match the height used in UpdateMsgLogic.
            GUI.Label(new Rect(mMsgXOffset, i * mCharH, Screen.width * 2 + mMsgXOffset, mCharH), mAllStr[i], mNormalStyle);
        }
    }

    IEnumerator MyReleaseAsset()
    {
        // Goes through ClickButton, whose AfterClickButton returns early for LuaGc, so the current
        // view and the Lua timer stay as they are.
        ClickButton(kBtn_LuaGc);
        Resources.UnloadUnusedAssets();
        yield return new WaitForSeconds(0.1f);
        GC.Collect();
        GC.Collect();
    }

    void Hotkey()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Esc opens or closes the panel only on non-mobile platforms.
            if (!Application.isMobilePlatform)
            {
                if (mIsShowLog)
                {
                    ClickButton(kBtn_Close);
                }
                else
                {
                    Show();
                }
            }
        }

        // Every other hotkey needs the panel to be open.
        if (!mIsShowLog)
        {
            return;
        }

        // In this else-if chain at most one hotkey is handled per frame, and the first match wins.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            ClickButton(kBtn_DebugLog);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            ClickButton(kBtn_LuaObj);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            ClickButton(kBtn_FuncProfile);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            ClickButton(kBtn_AssetCount);
        }
        else if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            ClickButton(kBtn_SceneObject);
        }
        else if (Input.GetKeyDown(KeyCode.Equals))
        {
            ClickButton(kBtn_CharUp);
        }
        else if (Input.GetKeyDown(KeyCode.Minus))
        {
            ClickButton(kBtn_CharDown);
        }
        else if (Input.GetKeyDown(KeyCode.E))
        {
            ClickButton(kBtn_ExecLua);
        }
        else if (Input.GetKeyDown(KeyCode.R))
        {
            ClickButton(kBtn_UnloadAb);
        }
        else if (Input.GetKeyDown(KeyCode.C))
        {
            ClickButton(kBtn_CSharpGc);
        }
        else if (Input.GetKeyDown(KeyCode.L))
        {
            ClickButton(kBtn_LuaGc);
        }
        else if (Input.GetKeyDown(KeyCode.O))
        {
            ClickButton(kBtn_Export);
        }
        else if (Input.GetKeyDown(KeyCode.P))
        {
            ClickButton(kBtn_SceneStop);
        }
        else if (Input.GetKeyDown(KeyCode.Q))
        {
            ClickButton(kBtn_CleanLog);
        } else if (Input.GetKeyDown(KeyCode.U))
        {
            ClickButton(kBtn_UnloadAb222);
        }

        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Held arrow keys scroll 20 px per frame, so the speed depends on the frame rate.
            mScrollPos.y -= 20;
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            mScrollPos.y += 20;
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            mScrollPos.x -= 20;
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            mScrollPos.x += 20;
        }
    }

    void Update()
    {
        Hotkey();

        if (mIsShowLog)
        {
            UpdateMsgLogic();

            if (Input.GetMouseButtonDown(0))
            {
                // Press arms the drag and release disarms it; release also resets the position to
                // the zero sentinel.
                mIsPressMouse = true;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                mIsPressMouse = false;
                mPrePointerEventData.position = Vector2.zero;
            }
            //拖动
            else if (Input.GetMouseButton(0) && mIsPressMouse)
            {
                // On the first held frame only the position is recorded; after that, delta is the
                // movement since the previous frame.
                if (mPrePointerEventData.position != Vector2.zero)
                {
                    mPrePointerEventData.delta = (Vector2)Input.mousePosition - mPrePointerEventData.position;
                }
                mPrePointerEventData.position = Input.mousePosition;

                if (mPrePointerEventData.delta != Vector2.zero)
                {
                    OnDrag(mPrePointerEventData);
                }
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 delta = eventData.delta;
        // Only vertical movement is used. Input.mousePosition grows upward, so dragging up raises
        // the scroll offset and the content follows the pointer.
        mScrollPos.y += delta.y;
    }

    void Show()
    {
        mIsShowLog = true;
        // The Lua backdrop follows the swallow flag, as in the Swallow button.
        CallLuaAdapter("Debug_OpenDebugBg", mIsSwallow);
        CallLuaAdapter("Debug_OpenDebugTopBg", true);

        if (mCurrDebug == null)
        {
            // The first time the panel opens, the Log view is selected.
            ClickButton(kBtn_DebugLog); //缺省显示LOG
        }

        if (mCurrLogType != ELogType.DebugLog)
        {
            // Reopening on a Lua-backed view restarts the Lua refresh timer that Close or a view
            // switch turned off.
            CallLuaAdapter("Debug_OpenDirtyTimer", true); //重新打开lua的刷新面板
        }
    }

    //显示GUI
    void OnGUI()
    {
        // Layout restarts on each GUI pass; the Draw helpers move mCurrX and mCurrY forward, so
        // their call order sets the layout, and the view gets the final position.
        mCurrX = 0;
        mCurrY = 0;

        if (isShow)
        {
            if (!mIsShowLog)
            {
                if (GUI.Button(new Rect(mCurrX, mCurrY, mBtnW, mBtnH), "Show|Esc"))
                {
                    Show();
                }
            }
            else
            {
                DrawBackground();
                DrawButtons();
                DrawCmd();
                DrawSearch();
                DrawScrollView();
                DrawToTop();
                if (mCurrDebug != null)
                {
                    mCurrDebug.MyOnGUI(mCurrX, mCurrY);
                }
            }
        }

        //资源统计画上去之后，无法交互这里面的按钮，应该有Button优先级问题
        DebugAsset.Ins.MyOnGUIExt();
    }

    //C++执行Lua函数回调的统计
    public void SetLuaFuncMsg(string funcName, float dtTime, float dtSize, int priority)
    {
    }

    public void CleanLuaObjMsg()
    {
    }

    public static bool IsShowLuaObjectCounter()
    {
        // Needs Ins to be set, which happens in Awake.
        return Ins.mCurrLogType == ELogType.LuaObjCount;
    }

    public static bool IsShowLuaPerfTime()
    {
        return Ins.mCurrLogType == ELogType.LuaPerfTime;
    }

    public static bool IsShowLuaDebugLog()
    {
        return IsShowLuaObjectCounter() || IsShowLuaPerfTime();
    }

    public bool IsSceneStop()
    {
        return mIsSceneStop;
    }

    public void HandleLog(string condition, string stackTrace, LogType type)
    {
        // Messages that contain "String too long" are dropped before anything else.
        if (condition.IndexOf("String too long") >= 0)
        {
            return;
        }

        if (mIsStopLog)
        {
            return;
        }

        // Messages are stored even while the panel is hidden, so the log is complete when the
        // panel opens.
        DebugLog.Ins.HandleLog(condition, stackTrace, type);

        // 首次加载和runtime崩溃弹出DebugDraw
        if (type == LogType.Exception || type == LogType.Assert || type == LogType.Error)
        {
            // Opens the panel on the Log view without calling Show, so the Lua backdrop functions
            // are not called here.
            if (mIsAutoShowErr && isShow)
            {
                mIsShowLog = true;
                ClickButton(kBtn_DebugLog);
                DebugLog.Ins.ShowError();
            }
        }

        // Other views are not marked dirty by new logs.
        if (mCurrLogType == ELogType.DebugLog)
        {
            SetDirty();
        }
    }

    private bool IsReceivedLog()
    {
        // A stored 1 means receiving, and any other value, including a missing key, means off.
        return PlayerPrefs.GetInt(PrefKey_IsRecvLog) == 1 ? true : false;
    }

    public bool IsShowLog()
    {
        return mIsShowLog;
    }

    void ReceivedLog(bool isRecv)
    {
        if (isRecv)
        {
            Debugger.useLog = true;
            PlayerPrefs.SetInt(PrefKey_IsRecvLog, 1);
            Application.logMessageReceived += HandleLog;
        }
        else
        {
            Debugger.useLog = false;
            PlayerPrefs.SetInt(PrefKey_IsRecvLog, 0);
            // Turning off also disables Debugger output and stores the choice.
            Application.logMessageReceived -= HandleLog;
        }
    }

    void OnDisable()
    {

        // The subscription is added only through ReceivedLog, so enabling the component again does
        // not resubscribe on its own.
        Application.logMessageReceived -= HandleLog;
    }

    void OnDestroy()
    {
        // Clears each view's data and then drops its singleton.
        DebugLog.Ins.Clean();
        DebugLog.Ins = null;

        DebugLuaObj.Ins.Clean();
        DebugLuaObj.Ins = null;

        DebugAsset.Ins.Clean();
        DebugAsset.Ins = null;

        DebugTracker.Ins.Clean();
        DebugTracker.Ins = null;

        DebugSDK.Ins.Clean();
        DebugSDK.Ins = null;
    }
}
