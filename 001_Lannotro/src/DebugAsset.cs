/*
 * Shows an on-screen status line with frame rate, version, debug flag, memory figures and ping,
 * switched on and off by one registered toggle button. Init registers the toggle, and the first
 * UpdateLogic pass presses it when nothing is selected yet. MyOnGUIExt, called during an OnGUI
 * pass, recomputes the line at most every two seconds and draws it.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
public class DebugAsset : DebugBase {

    const string kBtn_Fps = "kBtn_Fps";
    

    static DebugAsset instance = null;
    /// <summary>
    /// Created lazily on first access; the module label is reassigned on every get, replacing the
    /// base default.
    /// </summary>
    public static DebugAsset Ins 
    {
        get 
        {
            if(instance == null)
            {
                instance = new DebugAsset();
            }

            instance.mModule = "资源统计";
            return instance;
        }
        set { instance = value; }
    }

    /// <summary>
    /// Flipped by the toggle callback; while false, MyOnGUIExt draws and recalculates nothing.
    /// </summary>
    bool mIsShowFps;

    public override void Init()
    {
        base.Init();

        InitStyle();

        // The callback flips the flag and swaps the button label so it always offers the opposite
        // action.
        RegisterButton(kBtn_Fps, "显示fps", (key) =>
        {
            mIsShowFps = !mIsShowFps;
            if (mIsShowFps)
            {
                ChangeBtnName(kBtn_Fps, "隐藏fps");
            }
            else
            {
                ChangeBtnName(kBtn_Fps, "显示fps");
            }
        });
    }

    string mFpsMsg = string.Empty;
    GUIStyle _versionGUIStyle;
    public void InitStyle()
    {
        _versionGUIStyle = new GUIStyle();
        _versionGUIStyle.normal.background = null;    //设置背景填充  
        _versionGUIStyle.normal.textColor = Color.red;   //设置字体颜色  
        _versionGUIStyle.fontSize = 15;       //字体大小  
    }

    int _fps = 0;
    private int _lastFrameNum = 0;  // 帧刷新的次数标记  
    private float _lastRecordTime;   //上一次记录帧率的时间  
    public int GetFps()
    {
        return _fps;
    }

    protected override void UpdateLogic()
    {
        base.UpdateLogic();

        // With no button chosen yet, the first data pass clicks the toggle, turning the line on;
        // AfterClickButton then stores its key, so later passes do not click again.
        if (mCurrBtn == string.Empty)
            ClickButton(kBtn_Fps);
    }

    /// <summary>
    /// 导出显示的数据
    /// </summary>
    public override string Export()
    {
        return base.Export();
    }

    void CalcFPS()
    {
        // Averages over the whole window since the last record, e.g. 120 frames in 2.0 s gives 60;
        // after a long hidden stretch the window is correspondingly longer.
        if (Time.time - _lastRecordTime >= 2.0f)  // 两秒记录一次帧率  
        {
            float elapsed = Time.time - _lastRecordTime;
            _fps = Convert.ToInt32((Time.frameCount - _lastFrameNum) / elapsed);    // 用帧刷新的次数直接除以时间就可以转换为帧/秒了。  
            _lastFrameNum = Time.frameCount;
            _lastRecordTime = Time.time;

            // Byte counts are divided twice by 1024 to give whole megabytes, e.g. 52428800 bytes
            // becomes 50.
            mFpsMsg = string.Format("版本 : {0}; fps : {1}; Debug : {2}; " +
                        "Total Mem : {3}; Mono: {4}; MonoHeap : {5}; Ping : {6}ms",
            Util.GetVersion(),_fps, Const.DebugMode,
            UnityEngine.Profiling.Profiler.usedHeapSizeLong/1024L/1024L,
            UnityEngine.Profiling.Profiler.GetMonoUsedSizeLong() / 1024L / 1024L,
            UnityEngine.Profiling.Profiler.GetMonoHeapSizeLong()/ 1024L / 1024L, Util.pingValue);
        }
    }
   
    public void MyOnGUIExt()
    {
        if (!mIsShowFps)
            return;

        CalcFPS();
        // Drawn in a fixed 100 by 15 rectangle at the top-left corner.
        GUI.Label(new Rect(0, 0, 100, 15), mFpsMsg, _versionGUIStyle);
       
    }
}
