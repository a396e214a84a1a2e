using UnityEngine;

namespace DalneRio
{
    /// <summary>
    /// The SDK's settings, set in the inspector on the SDK object: the app's keys for the access
    /// framework and each attribution SDK, which SDKs are on, and the debug switch.
    /// </summary>
    public sealed class LANRENOData : MonoBehaviour
    {
        private static LANRENOData _instance;

        public static LANRENOData Instance
        {
            get { return _instance; }
        }

        public bool debugOn = true;

        public string swAppKey = "YOUR_SW_APP_KEY";
        public string swAndroidAppId = "YOUR_SW_ANDROID_APP_ID";
        // An empty name or a negative code makes the SDK report Application.version instead.
        public string androidVersionName = string.Empty;
        public int androidVersionCode = -1;

        public bool enableAdjust = true;
        public string adjustAppToken = "YOUR_ADJUST_APP_TOKEN";
        public bool adjustSandboxMode = true;
        public string adjustTutorialToken = "YOUR_ADJUST_TUTORIAL_TOKEN";
        public string adjustPurchaseToken = "YOUR_ADJUST_PURCHASE_TOKEN";

        public bool enableAppsFlyer = true;
        public string appsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";

        public bool enableFacebook = true;

        public bool enableFox = true;
        public string foxIOSAppId = string.Empty;
        public string foxIOSAppKey = string.Empty;
        public string foxIOSAppSalt = string.Empty;
        public string foxAndroidAppId = "0";
        public string foxAndroidAppKey = "YOUR_FOX_ANDROID_APP_KEY";
        public string foxAndroidAppSalt = "YOUR_FOX_ANDROID_APP_SALT";

        public bool enablePartyTrack = true;
        public string partytrackAndroidAppId = "0";
        public string partytrackAndroidAppKey = "YOUR_PARTYTRACK_ANDROID_APP_KEY";

        public bool enableHelpshift = true;

        void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
            else if (_instance != this)
            {
                Debug.LogError("ERROR: Multiple LANRENOData Found");
            }
        }
    }
}
