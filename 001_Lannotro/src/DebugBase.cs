/*
 * Base for debug panels: it keeps a keyed set of named buttons with callbacks, lays them out in a
 * column under OnGUI, and builds a text block on each refresh. The constructor calls the virtual
 * Init, so a subclass's Init runs during construction and is where buttons get registered.
 * GetDataStr resets mFinalStr through UpdateLogic, lets overrides fill it, then prepends a header;
 * Export writes that text to a file. A click, whether from the GUI or ClickButton, runs the
 * callback and then records the key in mCurrBtn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
/// <summary>
/// Debug UI基类
/// </summary>
public abstract class DebugBase {
   
    protected float mBtnW = 0;
    float mBtnH = 0;
    float mCurrX = 0;
    float mCurrY = 0;

    /// <summary>
    /// 搜索框 用于过滤
    /// </summary>
    protected string mSearchStr = string.Empty;
    protected string mFinalStr = string.Empty;
    protected string mModule = "DebugBase";
    protected string mCurrBtn = string.Empty;
    /// <summary>
    /// Keys are unique; the value's display name can change at runtime while the key stays fixed.
    /// </summary>
    Dictionary<string, CBtn> mBtnDict = new Dictionary<string, CBtn>();

    public DebugBase()
    {
        Init();
    }

    /// <summary>
    /// 注册按钮
    /// </summary>
    protected void RegisterButton(string key, string displayName, Action<string> callback)
    {
        // A repeated key keeps the first registration and only logs an error.
        if(!mBtnDict.ContainsKey(key))
        {
            mBtnDict.Add(key, new CBtn(key, displayName, callback));
        }else
        {
            Debugger.LogError("RegisterButton, same button name:{0}", key);
        }
    }

    protected string GetBtnName(string key)
    {
        if(mBtnDict.ContainsKey(key))
        {
            return mBtnDict[key].mName;
        }
        return string.Empty;
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    protected void ClickButton(string clickBtn)
    {
        CBtn btn = null;
        // Unknown keys are ignored; unlike a GUI click, this path does not mark DebugDraw dirty.
        if(mBtnDict.TryGetValue(clickBtn, out btn))
        {
            btn.mCallback(clickBtn);
            AfterClickButton(clickBtn);
        }
    }

    protected virtual void AfterClickButton(string clickBtn)
    {
        mCurrBtn = clickBtn;
    }

    protected void ChangeBtnName(string key, string name)
    {
        CBtn btn = null;
        if (mBtnDict.TryGetValue(key, out btn))
        {
            btn.mName = name;
        }
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public virtual void Init()
    {
        mBtnW = DebugDraw.mBtnW;
        mBtnH = DebugDraw.mBtnH;
    }

    /// <summary>
    /// 获得要显示数据
    /// </summary>
    public virtual string GetDataStr()
    {
        UpdateLogic();

        // Wraps a green rich-text header holding the current time, module and label of the last
        // clicked button around whatever UpdateLogic produced.
        mFinalStr = string.Format("<color=#00ff00ff>[{0}]_{1}_{2}</color>\n{3}"
            , DateTime.Now, mModule, GetBtnName(mCurrBtn), mFinalStr);

        return mFinalStr;
    }

    public virtual void MyOnGUI(float x, float y)
    {
        mCurrX = x;
        // The column starts three button heights below y, e.g. y = 10 and height 30 puts the first
        // button at 100 and the next at 130; buttons sit at the left edge.
        mCurrY = y + mBtnH * 3;
        foreach(var btn in mBtnDict)
        {
            if (GUI.Button(new Rect(0, mCurrY, mBtnW, mBtnH), btn.Value.mName))
            {
                btn.Value.mCallback(btn.Key);
                // The callback runs before AfterClickButton, so mCurrBtn still names the previous
                // button while it executes.
                DebugDraw.Ins.SetDirty();
                AfterClickButton(btn.Key);
            }
            mCurrY += mBtnH;
        }
    }

    public void SetSearchStr(string str)
    {
        mSearchStr = str;
    }

    protected virtual void UpdateLogic()
    {
        mFinalStr = string.Empty;
    }

    public virtual void Clean()
    {

    }

    protected string GetDir()
    {
        return DebugDraw.Ins.GetDebugDir();
    }
    /// <summary>
    /// 导出显示的数据
    /// </summary>
    public virtual string Export()
    {
        // Named from a timestamp and the module, e.g. 20240101_120000_Module.lua; File.Create
        // overwrites any existing file of that name.
        string date = string.Format("{0}_{1}.lua", DateTime.Now.ToString("yyyyMMdd_HHmmss"), mModule);

        //=========
        //保存到debug文件夹下
        //=========
        string file = GetDir() + date;
        using (FileStream fsWrite = File.Create(file))
        {
            byte[] bytes = new UTF8Encoding(true).GetBytes(mFinalStr);
            fsWrite.Write(bytes, 0, bytes.Length);
        }

        return file;
    }

}


/// <summary>
/// DebugUI的某个按钮
/// </summary>
class CBtn
{
    public string mKey;
    public string mName;
    public Action<string> mCallback;
    public string mHotkeyName = string.Empty;
    public CBtn(string key, string name, Action<string> callback)
    {
        mKey = key;
        mName = name;
        mCallback = callback;
    }
}
