using System;
using System.Collections;
using UnityEngine;

namespace DalneRio
{
    /// <summary>
    /// The SDK's front: it finds the attribution, analytics and help-desk SDKs that are switched on
    /// in LANRENOData, starts them, keeps the session (cross-promotion, heartbeat) and sends each
    /// game event to the tracking server and to every SDK that takes it.
    /// </summary>
    public sealed class LANRENO : MonoBehaviour
    {
        private static LANRENO _instance;

        /// <summary>
        /// Seconds between two heartbeats while a user is logged in.
        /// </summary>
        private const float heartbeatInterval = 120.0f;

        private float lastLevelTime = 0f;

        public static LANRENO Instance
        {
            get { return _instance; }
        }

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
                DontDestroyOnLoad(gameObject);
                FindSDKTypes();
            }
            else if (_instance != this)
            {
                Debug.LogError("ERROR: Multiple LANRENO Found");
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// An SDK that is off, or not linked into the game, keeps a null type, which makes every
        /// call of its wrapper a no-op.
        /// </summary>
        private static void FindSDKTypes()
        {
            LANRENOData data = LANRENOData.Instance;
            SWAdjustWrapper.adjustType = data.enableAdjust ? Type.GetType("com.adjust.sdk.Adjust") : null;
            SWAdjustWrapper.SetEditorType();
            SWAppsFlyerWrapper.appsFlyerType = data.enableAppsFlyer ? Type.GetType("AppsFlyer") : null;
            SWFacebookWrapper.fbType = data.enableFacebook ? Type.GetType("Facebook.Unity.FB,Facebook.Unity") : null;
            SWFoxWrapper.foxType = data.enableFox ? Type.GetType("Cyz.Fox") : null;
            SWPartyTrackWrapper.partytrackType = data.enablePartyTrack ? Type.GetType("Partytrack") : null;
            SWHelpshiftWrapper.helpshiftType = data.enableHelpshift ? Type.GetType("Helpshift.HelpshiftSdk") : null;
        }

        void Start()
        {
            SWAdjustWrapper.Init();
            SWAppsFlyerWrapper.Init();
            SWFacebookWrapper.Init();
            SWFoxWrapper.Init();
            SWPartyTrackWrapper.Init();
            SWHelpshiftWrapper.Init();
            TrackSession();
        }

        /// <summary>
        /// A session starts at launch and at each return from the background.
        /// </summary>
        void OnApplicationPause(bool pause)
        {
            if (!pause)
            {
                TrackSession();
            }
        }

        private void TrackSession()
        {
            SWFoxWrapper.TrackSession();
            SWXSellManager.Instance.TrackSession();
        }

        void Update()
        {
            if (!SWAccessManager.userInfo.isLoggedIn())
            {
                return;
            }
            LANRENOCore.heartbeatTimer += Time.unscaledDeltaTime;
            if (LANRENOCore.heartbeatTimer >= heartbeatInterval)
            {
                LANRENOCore.heartbeatTimer = 0f;
                SWRestApiHelper.Heartbeat();
            }
        }

        public static void LogFtue(int step)
        {
            SWRestApiHelper.LogFtue(step);
            SWAppsFlyerWrapper.LogFtue(step);
            SWFacebookWrapper.LogFtue(step);
            SWFoxWrapper.LogFtue(step);
        }

        public static void LogTutorialComplete()
        {
            SWRestApiHelper.LogTutorialComplete();
            SWAdjustWrapper.LogEvent(LANRENOData.Instance.adjustTutorialToken);
            SWAppsFlyerWrapper.LogTutorialComplete();
            SWFacebookWrapper.LogTutorialComplete();
            SWFoxWrapper.LogTutorialComplete();
        }

        /// <summary>
        /// The duration sent to the tracking server is the seconds since the previous level
        /// (or since the start for the first one).
        /// </summary>
        public static void LogLevel(int level, string levelType)
        {
            int duration = 0;
            if (_instance != null)
            {
                duration = (int)(Time.time - _instance.lastLevelTime);
                _instance.lastLevelTime = Time.time;
            }
            SWRestApiHelper.LogLevel(level, levelType, duration);
            SWAppsFlyerWrapper.LogLevel(level, levelType);
            SWFacebookWrapper.LogLevel(level, levelType);
            SWFoxWrapper.LogLevel(level, levelType);
        }

        public static void LogIapPurchase(string productId, float val, string currency, string receipt)
        {
            SWRestApiHelper.LogIapPurchase(productId, val, currency, receipt);
            SWAdjustWrapper.LogRevenue(LANRENOData.Instance.adjustPurchaseToken, val, currency);
            SWAppsFlyerWrapper.LogIapPurchase(productId, val, currency);
            SWFacebookWrapper.LogIapPurchase(productId, val, currency);
            SWFoxWrapper.LogIapPurchase(productId, val, currency);
            SWPartyTrackWrapper.LogIapPurchase(productId, val, currency);
        }

        /// <summary>
        /// Purchases of virtual items go to the tracking server only.
        /// </summary>
        public static void LogViPurchase(string productId, float val, string currency, int qty, string tag)
        {
            SWRestApiHelper.LogViPurchase(productId, val, currency, qty, tag);
        }

        public static void LogFacebookId(string fbId)
        {
            SWRestApiHelper.LogFacebookId(fbId);
        }

        /// <summary>
        /// Sends a GET and logs the answer under the given tag; nothing else waits for it.
        /// </summary>
        public static void SendUrlRequest(string url, string tag)
        {
            if (_instance == null)
            {
                LANRENODebug.LogError(tag + " Error: LANRENO Instance NULL");
                return;
            }
            _instance.StartCoroutine(_instance.SendUrlRequestCoroutine(url, tag));
        }

        private IEnumerator SendUrlRequestCoroutine(string url, string tag)
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                LANRENODebug.LogError(tag + " Error: " + www.error);
            }
            else
            {
                LANRENODebug.Log(tag + " Response: " + www.text);
            }
        }
    }
}
