// Stand-in for the AppsFlyer attribution SDK (reached by reflection from SWAppsFlyerWrapper): keeps the events it
// would send in Sent; events before init are dropped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AppsFlyer
{
    public static readonly List<string> Sent = new List<string>();
    static string s_appId, s_devKey;
    static bool s_debug;
    static AppsFlyer() { Player.ResetHooks += () => { Sent.Clear(); s_devKey = null; }; }

    public static void setIsDebug(bool debug) { s_debug = debug; }
    public static void setAppID(string appId) { s_appId = appId; }
    public static void init(string devKey) { s_devKey = devKey; Sent.Add("install app=" + s_appId); }
    public static void init(string devKey, string gameObjectName) { init(devKey); }
    public static void setGCMProjectNumber(string projectNumber) { }

    public static void trackRichEvent(string eventName, Dictionary<string, string> values)
    {
        if (s_devKey == null) { Debug.LogWarning("AppsFlyer: " + eventName + " before init, dropped"); return; }
        Sent.Add(eventName + " " + string.Join(",", values.Select(v => v.Key + "=" + v.Value)));
    }
}
