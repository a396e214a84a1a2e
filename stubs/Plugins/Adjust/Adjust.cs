// Stand-in for the Adjust attribution SDK (reached by reflection from SWAdjustWrapper): keeps what it would send to
// its service in Sent; events before start are dropped, as the SDK does.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public class AdjustConfig
    {
        public readonly string appToken;
        public readonly int environment;
        public int logLevel;
        public bool sendInBackground, eventBufferingEnabled, launchDeferredDeeplink;
        /// <summary>
        /// allowSuppressLogLevel is ignored in this stub, while the real AdjustConfig uses it to
        /// allow the suppress log level.
        /// </summary>
        public AdjustConfig(string appToken, int environment, bool allowSuppressLogLevel) { this.appToken = appToken; this.environment = environment; }
        public void setLogLevel(int logLevel) { this.logLevel = logLevel; }
        public void setSendInBackground(bool v) { sendInBackground = v; }
        public void setEventBufferingEnabled(bool v) { eventBufferingEnabled = v; }
        public void setLaunchDeferredDeeplink(bool v) { launchDeferredDeeplink = v; }
    }

    public class AdjustEvent
    {
        public readonly string eventToken;
        public double? revenue;
        public string currency;
        public AdjustEvent(string eventToken) { this.eventToken = eventToken; }
        public void setRevenue(double amount, string currency) { revenue = amount; this.currency = currency; }
    }

    public class Adjust
    {
        public static readonly List<string> Sent = new List<string>();
        static AdjustConfig s_config;
        static Adjust() { Player.ResetHooks += () => { Sent.Clear(); s_config = null; }; }

        public static void start(AdjustConfig config)
        {
            s_config = config;
            // Here start only records a session line at once, while the real start hands the
            // config to the native SDK, which then sends the session itself.
            Sent.Add("session app=" + config.appToken + " env=" + (config.environment == 0 ? "sandbox" : "production"));
        }

        public static void trackEvent(AdjustEvent e)
        {
            if (s_config == null) { Debug.LogWarning("Adjust: event " + e.eventToken + " before start, dropped"); return; }
            Sent.Add("event " + e.eventToken + (e.revenue.HasValue ? " revenue=" + e.revenue.Value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + e.currency : ""));
        }

        public static void setDeviceToken(string token) { Sent.Add("push_token " + token); }
    }
}
