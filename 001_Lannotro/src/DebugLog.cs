/*
 * Keeps every message handed to HandleLog in a list that only Clean empties. Each UpdateLogic
 * rebuilds the whole display text from that list. A message is shown when its type is in the set
 * chosen by the last pressed button and its text matches the search string. The button callbacks
 * only swap the type set, so a change shows on the next rebuild.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The console's log tab: keeps every log message it is handed, and shows them filtered by type (its
/// buttons) and by the search string. ShowError switches to the errors.
/// </summary>
public class DebugLog : DebugBase {

    const string kBtn_All = "kBtn_All";
    const string kBtn_Log = "kBtn_Log";
    const string kBtn_Warning = "kBtn_Warning";
    const string kBtn_Error = "kBtn_Error";

    static DebugLog instance = null;
    /// <summary>
    /// The instance is created on first access; the setter lets another instance replace it.
    /// </summary>
    public static DebugLog Ins
    {
        get
        {
            if (instance == null)
            {
                instance = new DebugLog();
            }
            return instance;
        }
        set { instance = value; }
    }

    class LogEntry
    {
        public DateTime mTime;
        public string mCondition;
        public string mStackTrace;
        public LogType mType;
    }

    List<LogEntry> mLogs = new List<LogEntry>();
    // Which log types the current button shows; null shows all.
    LogType[] mShowTypes = null;

    public override void Init()
    {
        base.Init();
        mModule = "Log";

        RegisterButton(kBtn_All, "全部", (key) => { mShowTypes = null; });
        RegisterButton(kBtn_Log, "Log", (key) => { mShowTypes = new LogType[] { LogType.Log }; });
        RegisterButton(kBtn_Warning, "Warning", (key) => { mShowTypes = new LogType[] { LogType.Warning }; });
        RegisterButton(kBtn_Error, "Error", (key) =>
        {
            // Exception and Assert entries count as errors, so they appear under this button and
            // are drawn in red with their stack trace.
            mShowTypes = new LogType[] { LogType.Error, LogType.Exception, LogType.Assert };
        });
    }

    public void HandleLog(string condition, string stackTrace, LogType type)
    {
        // Entries are stamped with the local time of arrival, not the time the message was logged.
        mLogs.Add(new LogEntry() { mTime = DateTime.Now, mCondition = condition, mStackTrace = stackTrace, mType = type });
    }

    /// <summary>
    /// 弹出错误时只显示错误
    /// </summary>
    public void ShowError()
    {
        ClickButton(kBtn_Error);
    }

    bool IsShown(LogEntry log)
    {
        if (mShowTypes != null && Array.IndexOf(mShowTypes, log.mType) < 0)
        {
            return false;
        }
        // The search is a case-insensitive substring match on the message only; stack traces are
        // not searched. An empty search shows everything.
        return mSearchStr.Length == 0 || log.mCondition.ToLower().Contains(mSearchStr.ToLower());
    }

    protected override void UpdateLogic()
    {
        base.UpdateLogic();

        StringBuilder sb = new StringBuilder();
        foreach (var log in mLogs)
        {
            if (!IsShown(log))
            {
                continue;
            }

            string color = "#ffffffff";
            bool isError = false;
            // Plain logs are white and warnings yellow; every other type is red and gets its stack
            // trace appended.
            if (log.mType == LogType.Warning)
            {
                color = "#ffff00ff";
            }
            else if (log.mType != LogType.Log)
            {
                color = "#ff0000ff";
                isError = true;
            }

            sb.AppendFormat("<color={0}>[{1}][{2}] {3}</color>\n", color, log.mTime.ToString("HH:mm:ss"), log.mType, log.mCondition);
            // Errors carry their stack trace.
            if (isError && !string.IsNullOrEmpty(log.mStackTrace))
            {
                // Trailing newlines are trimmed so exactly one newline ends each stack trace.
                sb.Append(log.mStackTrace.TrimEnd('\n'));
                sb.Append('\n');
            }
        }
        mFinalStr = sb.ToString();
    }

    public override void Clean()
    {
        // Only the stored entries are dropped; the shown text changes at the next UpdateLogic.
        mLogs.Clear();
    }
}
