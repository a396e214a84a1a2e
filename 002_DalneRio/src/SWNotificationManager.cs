// DalneRio notification API
using UnityEngine;
using UnityEngine.Events;

using System.Collections;

namespace DalneRio
{
	/// <summary>
	/// Singleton that handles device notification tokens. RequestNotification records that a
	/// request was made and asks the native side for a token. OnReceiveNotificationToken passes a
	/// token to listeners and then to RegisterNotificationToken. The upload happens only when the
	/// token or the SWAccessManager user id differs from the last stored pair.
	/// </summary>
	public sealed class SWNotificationManager : MonoBehaviour
	{
        /// <summary>
        /// A concrete subclass is needed for a UnityEvent&lt;string&gt; field to be serialized and
        /// shown in the inspector.
        /// </summary>
        [System.Serializable]
        public class UnityStringEvent : UnityEvent<string>{}

        //--------------------------------------------------
        #region Constants
        //--------------------------------------------------

        private const string notificationManagerClass = "com.dranonex.sdk.NotificationManager";

        // PlayerPrefs
        private const string swHasRequestedNotificationToken = "6wHasRequestedNotificationToken";
        /// <summary>
        /// This key and the next hold the last user id and token sent to the server, so that
        /// RegisterNotificationToken can skip repeats.
        /// </summary>
        private const string swNotificationRegisteredUserId = "6wNotificationRegisteredUserId";
        private const string swNotificationDeviceToken = "6wNotificationDeviceToken";

        #endregion

        //--------------------------------------------------
        #region Inherited Member Variables
        //--------------------------------------------------

        private static SWNotificationManager _instance;

        #endregion

        //--------------------------------------------------
        #region Outspector (Public) Member Variables
        //--------------------------------------------------

        public UnityStringEvent onReceiveNotificationToken;

        #endregion

        //--------------------------------------------------
        #region Inspector (Private) Member Variables
        //--------------------------------------------------

        [SerializeField]
        private string notificationServerURL = "https://mb-notification.game-platform.example";

        #endregion

        //--------------------------------------------------
        #region Public Properties
        //--------------------------------------------------

        public static SWNotificationManager Instance
        {
            // Null until Awake. SWAccessManager calls this instance whenever user info is updated
            // or cleared, so this component must exist by then.
            get {
                return SWNotificationManager._instance;
            }
        }

        #endregion

        //--------------------------------------------------
        #region Auto Properties
        //--------------------------------------------------
        #endregion

        //--------------------------------------------------
        #region Unity Event Functions
        //--------------------------------------------------

        /// <summary>
        /// Called when script instance is loaded.
        /// </summary>
        /// <returns>none</returns>
        private void Awake()
        {
            // check singleton instance
            if (SWNotificationManager._instance == null) { // first instance
                // set instance
                SWNotificationManager._instance = this;
            }
            else if (SWNotificationManager._instance != this) { // other instances
                // A later copy destroys its whole GameObject.
                Debug.LogError("ERROR: Multiple SWNotificationManager Found");
                GameObject.Destroy(this.gameObject);
            }
        }

        #endregion

        //--------------------------------------------------
        #region Device Specific Functions
        //--------------------------------------------------

        static private AndroidJavaObject _notificationManager = null;
        /// <summary>
        /// Native object, created on first use and cached in a static field.
        /// </summary>
        static private AndroidJavaObject notificationManager {
            get {
                if (_notificationManager == null) {
                    _notificationManager = new AndroidJavaObject(notificationManagerClass);
                }
                return _notificationManager; 
            }
        }

        public void RequestNotification()
        {
            // The flag is stored before the native call. Later UpdateNotificationToken calls then
            // repeat the request even if this one brings no token.
            PlayerPrefs.SetInt(SWNotificationManager.swHasRequestedNotificationToken, 1);
            // The native request runs on the Android UI thread through the current activity.
            LANRENOCore.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                notificationManager.CallStatic("RequestNotification", "YOUR_GCM_SENDER_ID");
            }));
        }

        #endregion

        //--------------------------------------------------
        #region Public Utility Functions
        //--------------------------------------------------

        public void UpdateNotificationToken()
        {
            // OnTokenRefresh ignores the string argument.
            this.OnTokenRefresh(string.Empty);
        }

        #endregion

        //--------------------------------------------------
        #region Dranonex Utility Functions
        //--------------------------------------------------

        private void OnTokenRefresh(string s)
        {
            // GetInt returns 0 for a missing key, so nothing is requested until
            // RequestNotification has run once on this device.
            int hasRequestedNotificationToken = PlayerPrefs.GetInt(SWNotificationManager.swHasRequestedNotificationToken);
            if (hasRequestedNotificationToken == 1) {
                this.RequestNotification();
            }
        }

        private void OnReceiveNotificationToken(string token)
        {
            LANRENODebug.Log("SWNotificationManager OnReceiveNotificationToken: " + token);

            // Listeners get the token before registration, including tokens that registration then
            // skips as empty or unchanged.
            onReceiveNotificationToken.Invoke(token);

            this.RegisterNotificationToken(token);
        }

        public void RegisterNotificationToken(string token)
        {
            string previousNotificationToken = PlayerPrefs.GetString(SWNotificationManager.swNotificationDeviceToken);
            // The stored user id reads as null when none was ever stored, so even a first user id
            // of "" counts as changed. Example: token A is stored for user 42. After logout userId
            // is "", so A is registered again for the empty id, and a further call with A and ""
            // does nothing.
            string previousNotificationRegisteredUserId = (PlayerPrefs.HasKey(SWNotificationManager.swNotificationRegisteredUserId) ? 
                    PlayerPrefs.GetString(SWNotificationManager.swNotificationRegisteredUserId) : null);
            if (!string.Equals(previousNotificationToken, token) ||
                !string.Equals(previousNotificationRegisteredUserId, SWAccessManager.userInfo.userId)) {
                // An empty token is neither stored nor sent, even when the user id changed.
                if (!string.IsNullOrEmpty(token)) {
                    // The token is stored before the request completes. A failed upload clears it,
                    // so the same token and user are registered again on a later call.
                    PlayerPrefs.SetString(SWNotificationManager.swNotificationDeviceToken, token);
                    PlayerPrefs.SetString(SWNotificationManager.swNotificationRegisteredUserId, SWAccessManager.userInfo.userId);
                    LANRENODebug.Log("SWNotificationManager RegisterNotificationToken: " + token);
                    this.StartCoroutine(this.RegisterNotificationTokenCoroutine(token));
                    // Each wrapper enabled in LANRENOData also receives the token.
                    if (LANRENOData.Instance.enableAdjust) {
                        SWAdjustWrapper.SetDeviceToken(token);
                    }
                    if (LANRENOData.Instance.enableAppsFlyer) {
                        SWAppsFlyerWrapper.RegisterDeviceToken(token);
                    }
                    if (LANRENOData.Instance.enableHelpshift) {
                        SWHelpshiftWrapper.RegisterDeviceToken(token);
                    }
                }
                else {
                    LANRENODebug.LogError("SWNotificationManager RegisterNotificationToken: empty token (ignored)");
                }
            }
        }

        private IEnumerator RegisterNotificationTokenCoroutine(string token)
        {
            string url = string.Empty;
            string appId = LANRENOData.Instance.swAndroidAppId;
            // The user id is sent as gudid, and the GetUDID and GetVID values as udid and vid.
            // Each value is escaped, while the server URL is inserted as it is.
            url = string.Format("{0}/android_device_token.php?appid={1}&gudid={2}&udid={3}&vid={4}&token={5}",
                                this.notificationServerURL,
                                System.Uri.EscapeDataString(appId),
                                System.Uri.EscapeDataString(SWAccessManager.userInfo.userId),
                                System.Uri.EscapeDataString(LANRENOCore.GetUDID()),
                                System.Uri.EscapeDataString(LANRENOCore.GetVID()),
                                System.Uri.EscapeDataString(token));
            LANRENODebug.Log("SWNotificationManager RegisterNotificationToken Target Url: " + url);

            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                LANRENODebug.LogError("SWNotificationManager RegisterNotificationToken Error: " + www.error);
                // The stored token is removed only if it still equals this one, so a newer token
                // saved while the request ran is kept. The stored user id is left unchanged.
                if (string.Equals(PlayerPrefs.GetString(SWNotificationManager.swNotificationDeviceToken), token)) {
                    PlayerPrefs.DeleteKey(SWNotificationManager.swNotificationDeviceToken);
                }
            }
            else {
                LANRENODebug.Log("SWNotificationManager RegisterNotificationToken Response: " + www.text);
            }
        }

        private void ClearNotificationBadge()
        {
            LANRENODebug.Log("SWNotificationManager ClearNotificationBadge");
            this.StartCoroutine(this.ClearNotificationBadgeCoroutine());
        }
        
        private IEnumerator ClearNotificationBadgeCoroutine()
        {
            string url = string.Empty;
            string appId = LANRENOData.Instance.swAndroidAppId;
            url = string.Format("{0}/reset_badge.php?appid={1}&gudid={2}&udid={3}&vid={4}",
                                this.notificationServerURL,
                                System.Uri.EscapeDataString(appId),
                                System.Uri.EscapeDataString(SWAccessManager.userInfo.userId),
                                System.Uri.EscapeDataString(LANRENOCore.GetUDID()),
                                System.Uri.EscapeDataString(LANRENOCore.GetVID()));
            LANRENODebug.Log("SWNotificationManager ClearNotificationBadge Target Url: " + url);

            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                LANRENODebug.LogError("SWNotificationManager ClearNotificationBadge Error: " + www.error);
            }
            else {
                LANRENODebug.Log("SWNotificationManager ClearNotificationBadge Response: " + www.text);
            }
        }

        #endregion
    }
}
