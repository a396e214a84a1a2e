// Stand-in for the Facebook SDK (reached by reflection from SWFacebookWrapper): Init answers through its delegate
// once initialised; app events and purchases it would send are kept in Sent, and dropped before Init.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static readonly List<string> Sent = new List<string>();
        public static bool IsInitialized { get; private set; }
        static FB() { Player.ResetHooks += () => { Sent.Clear(); IsInitialized = false; }; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            // The stub marks itself initialised, calls onInitComplete at once and never calls
            // onHideUnity, while the real FB.Init completes asynchronously and calls
            // onInitComplete only when it has finished.
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }
        /// <summary>
        /// appId is ignored in this stub, while the real FB.Init uses it in place of the app id
        /// from the Facebook settings.
        /// </summary>
        public static void Init(string appId, InitDelegate onInitComplete) { Init(onInitComplete, null, null); }

        public static void ActivateApp() { Send("activate_app", null); }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            Send(logEvent + (valueToSum.HasValue ? " " + valueToSum.Value : ""), parameters);
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            Send("purchase " + logPurchase.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + currency, parameters);
        }

        static void Send(string what, Dictionary<string, object> parameters)
        {
            if (!IsInitialized) { Debug.LogWarning("Facebook: " + what + " before Init, dropped"); return; }
            Sent.Add(what + (parameters == null ? "" : " " + string.Join(",", parameters.Select(p => p.Key + "=" + p.Value))));
        }
    }
}
