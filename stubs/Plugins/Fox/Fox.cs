// Stand-in for the F.O.X attribution SDK (reached by reflection from SWFoxWrapper): keeps what it would send in Sent;
// tracking before activate is dropped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cyz
{
    public class FoxConfig
    {
        public int iOSAppId;
        public string iOSAppKey, iOSAppSalt;
        public int androidAppId;
        public string androidAppKey, androidAppSalt;
        public bool isDebug;
    }

    public class FoxEvent
    {
        public readonly string eventName;
        public Dictionary<string, string> eventParams;
        public double price;
        public string sku, currency;
        public int quantity;
        public FoxEvent(string eventName) { this.eventName = eventName; }
    }

    public class Fox
    {
        public static readonly List<string> Sent = new List<string>();
        static FoxConfig s_config;
        static Fox() { Player.ResetHooks += () => { Sent.Clear(); s_config = null; }; }

        public static void activate(FoxConfig config) { s_config = config; }
        public static void trackInstall() { Track("install"); }
        public static void trackInstall(string redirectUrl) { Track("install " + redirectUrl); }
        public static void trackSession() { Track("session"); }
        public static void trackEvent(FoxEvent e)
        {
            string p = e.eventParams == null ? "" : " " + string.Join(",", e.eventParams.Select(v => v.Key + "=" + v.Value));
            string buy = e.sku == null ? "" : " " + e.sku + " " + e.price.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + e.currency + " x" + e.quantity;
            Track("event " + e.eventName + p + buy);
        }

        static void Track(string what)
        {
            if (s_config == null) { Debug.LogWarning("F.O.X: " + what + " before activate, dropped"); return; }
            Sent.Add(what);
        }
    }
}
