using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The console's SDK tab: the SDK managers register their test buttons here and report what they did
/// with SetMsg; the tab shows those messages, filtered by the search string.
/// </summary>
public class DebugSDK : DebugBase {

    static DebugSDK instance = null;
    public static DebugSDK Ins
    {
        get
        {
            if (instance == null)
            {
                instance = new DebugSDK();
            }
            return instance;
        }
        set { instance = value; }
    }

    List<string> mMsgs = new List<string>();

    public override void Init()
    {
        base.Init();
        mModule = "SDK_Tool";
    }

    public void RegisterButtonAdapt(string key, string displayName, Action<string> callback)
    {
        RegisterButton(key, displayName, callback);
    }

    public void SetMsg(string msg)
    {
        mMsgs.Add(string.Format("[{0}] {1}", DateTime.Now.ToString("HH:mm:ss"), msg));
        if (DebugDraw.Ins != null)
        {
            DebugDraw.Ins.SetDirty();
        }
    }

    protected override void UpdateLogic()
    {
        base.UpdateLogic();

        StringBuilder sb = new StringBuilder();
        foreach (var msg in mMsgs)
        {
            if (mSearchStr.Length == 0 || msg.ToLower().Contains(mSearchStr.ToLower()))
            {
                sb.AppendLine(msg);
            }
        }
        mFinalStr = sb.ToString();
    }

    public override void Clean()
    {
        mMsgs.Clear();
    }
}
