// DalneRio access framework API
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Collections;

namespace DalneRio
{
    /// <summary>
    /// Singleton component that runs the account entrance flow. StartEntrance or
    /// StartEntranceSilent sends a request to the server, and HandleEntranceJson then completes the
    /// login, fails it, or opens a URL. OnHandleWebview, OnWebViewFinished and WaitLoginTimeout
    /// finish the flows that went through the webview. The loginFlowDone and webviewOpened flags
    /// are the state shared by these steps, and results are reported through the UnityEvent fields
    /// or, on the silent path, through a callback.
    /// </summary>
    public sealed class SWAccessManager : MonoBehaviour
    {
        //--------------------------------------------------
        #region Constants
        //--------------------------------------------------

        public enum LanguageCode {
            /// <summary>
            /// The ordinal of each member indexes languageCodeToString in SendEntrance: ZH_TW is 0
            /// and maps to zh-tw, and JA_JP is 2 and maps to ja-jp. Adding or reordering members
            /// needs the same change to that array.
            /// </summary>
            ZH_TW,
            EN_US,
            JA_JP
        }

        #endregion

        //--------------------------------------------------
        #region Inherited Member Variables
        //--------------------------------------------------

        private static SWAccessManager _instance;

        #endregion

        //--------------------------------------------------
        #region Outspector (Public) Member Variables
        //--------------------------------------------------

        [LabelOverride("Server Url [?]")]
        [Tooltip("The authentication server url. Make sure it is not using the test server in release build.")]
        [SerializeField]
        private string serverURL = "account-api.game-platform.example/v1";
        /// <summary>
        /// Chosen in the inspector and sent as the lang query parameter of the entrance request.
        /// </summary>
        [LabelOverride("Language Code [?]")]
        [Tooltip("The language used in authentication server.")]
        public LanguageCode languageCode;
        /// <summary>
        /// Passed unchanged to the native start call in DisplayChromeCustomTabs, together with the
        /// URL.
        /// </summary>
        [LabelOverride("Use Chrome Custom Tabs [?]")]
        [Tooltip("If enabled, the application will try to use Chrome Custom Tabs instead of webview in android if it is available.")]
        [SerializeField]
        private bool useChromeCustomTabs = true;
        /// <summary>
        /// Interactive flows report through these events. StartEntranceSilent reports through its
        /// callback instead, so SendEntrance and HandleEntranceJson raise neither onLoginSuccess
        /// nor onLoginError on that path. OnHandleWebview raises them however the flow began.
        /// </summary>
        public UnityEvent onLoginSuccess;
        public UnityEvent onLoginError;
        /// <summary>
        /// Raised only by WaitLoginTimeout, when a webview flow gets no token or close message in
        /// time.
        /// </summary>
        public UnityEvent onLoginCancelled;
        public UnityEvent onLogoutSuccess;
        /// <summary>
        /// onWebviewStarted is raised by LoadWebView after the page is requested. onWebviewClosed
        /// is raised by a close message once the flow is done, by OnWebViewFinished and by
        /// WaitLoginTimeout.
        /// </summary>
        public UnityEvent onWebviewStarted;
        public UnityEvent onWebviewClosed;

        #endregion

        //--------------------------------------------------
        #region Inspector (Private) Member Variables
        //--------------------------------------------------
        #endregion

        //--------------------------------------------------
        #region Public Member Variables
        //--------------------------------------------------

        [NonSerialized]
        public static SWUserInfo userInfo;

        #endregion

        //--------------------------------------------------
        #region Private Member Variables
        //--------------------------------------------------

        private string[] languageCodeToString = new string[] { "zh-tw", "en-us", "ja-jp" };  

        /// <summary>
        /// True while no login flow is in progress, and the two Start methods refuse to begin while
        /// it is false. The success and failure branches set it back to true. The redirect branches
        /// leave it false until OnHandleWebview or WaitLoginTimeout ends the flow.
        /// </summary>
        private bool loginFlowDone = true;
        /// <summary>
        /// Set when LoadWebView opens a page, so that a second call is rejected. It is cleared by
        /// OnWebViewFinished once the flow is done, or by WaitLoginTimeout.
        /// </summary>
        private bool webviewOpened = false;

        /// <summary>
        /// Handle of the running WaitLoginTimeout coroutine, or null when none runs.
        /// OnWebViewFinished checks it so that at most one timeout runs at a time, and the
        /// coroutine clears it when it exits.
        /// </summary>
        private Coroutine loginTimeoutCorout = null;

        #endregion

        //--------------------------------------------------
        #region Public Properties
        //--------------------------------------------------

        public static SWAccessManager Instance
        {
            // Returns the first instance that ran Awake; it is null until then.
            get {
                return SWAccessManager._instance;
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
            if (SWAccessManager._instance == null) { // first instance
                // set instance
                SWAccessManager._instance = this;

                // initialize
                userInfo = new SWUserInfo();
                // A fresh SWUserInfo is blanked here, so userId, accessToken and ingameUrl start
                // as empty strings and userType as Anonymous before any login. userInfo is static
                // and is also read by SWNotificationManager.
                this.ClearUserInfo();
            }
            else if (SWAccessManager._instance != this) { // other instances
                // A later copy removes its whole GameObject, so any other component on that object
                // is destroyed with it.
                Debug.LogError("ERROR: Multiple SWAccessManager Found");
                GameObject.Destroy(this.gameObject);
            }
        }

        #endregion

        //--------------------------------------------------
        #region Dranonex Utility Functions
        //--------------------------------------------------

        /// <summary>
        /// Update the user information.
        /// </summary>
        /// <param name="userId">User ID.</param>
        /// <param name="inGameUrl">URL that should load in webview.</param>
        /// <param name="accessToken">Access token.</param>
        /// <param name="isVerified">flag to determin if the user has registered.</param>
        /// <returns>none</returns>
        private void UpdateUserInfo(string userId, string accessToken, string inGameUrl, bool isVerified)
        {
            // Persisted first so that a later StartEntrance can send the stored access token;
            // ClearPlayerPrefs deletes the same three keys.
            PlayerPrefs.SetString("6wUserId", userId);
            PlayerPrefs.SetString("6wAccessToken", accessToken);
            PlayerPrefs.SetString("6wInGameUrl", inGameUrl);
			
            userInfo.userId = userId;
            userInfo.accessToken = accessToken;
            userInfo.ingameUrl = inGameUrl;
            // true gives Verified and false gives Guest; Anonymous is set only by ClearUserInfo.
            userInfo.userType = isVerified ? SWUserInfo.UserType.Verified : SWUserInfo.UserType.Guest;
            SWRestApiHelper.LogAccess();

            // Asks SWNotificationManager to request a device token again. It does so only if a
            // token was requested before, so the new user id can be registered with it.
            SWNotificationManager.Instance.UpdateNotificationToken();
        }

        /// <summary>
        /// Clear user information.
        /// </summary>
        /// <returns>none</returns>
        private void ClearUserInfo()
        {
            // Blanks the in-memory user without touching PlayerPrefs; ClearPlayerPrefs calls this
            // and then deletes the stored keys.
            userInfo.userId = string.Empty;
            userInfo.accessToken = string.Empty;
            userInfo.ingameUrl = string.Empty;
            userInfo.userType = SWUserInfo.UserType.Anonymous;
            // Also resets the heartbeat timer in LANRENOCore to zero.
            LANRENOCore.heartbeatTimer = 0f;
        }

        #endregion

        //--------------------------------------------------
        #region Sixwavs Core Functions
        //--------------------------------------------------

        /// <summary>
        /// A method to get the returning user event. If access token exists, entrance request with access token. Otherwise, entrance request without access token.
        /// </summary>
        /// <returns>none</returns>
        public void StartEntrance()
        {
            // The flag is cleared before the coroutine starts, so a second call is rejected until
            // the flow ends. A missing PlayerPrefs key reads as an empty string, so the first
            // launch sends access_token with an empty value.
            if (this.loginFlowDone) {
                this.loginFlowDone = false;
                this.StartCoroutine(this.SendEntrance(PlayerPrefs.GetString("6wAccessToken"), null));
            }
            else {
                // A rejected call only logs and raises no event.
                LANRENODebug.LogError("SWAccessManager StartEntrance Error: (loginFlowDone == false)");
            }
        }

        /// <summary>
        /// A method to check if the previous login records are valid. If access token exists, entrance request with access token. Otherwise, invoke callback with false.
        /// </summary>
        /// <param name="callback">Process result callback (true: loggend in, false: login failed).</param>
        /// <returns>none</returns>
        public void StartEntranceSilent(Action<bool> callback)
        {
            // A null callback is rejected before loginFlowDone is touched. The flag stays true, so
            // a later call can still start a flow.
            if (callback == null) {
                LANRENODebug.LogError("SWAccessManager StartEntranceSilent Error: (callback == null)");
            }
            else if (this.loginFlowDone) {
                this.loginFlowDone = false;
                // This is the same request as StartEntrance. Passing a callback sends each result
                // to the callback instead of the events and keeps a redirect from opening the
                // webview.
                this.StartCoroutine(this.SendEntrance(PlayerPrefs.GetString("6wAccessToken"), callback));
            }
            else {
                LANRENODebug.LogError("SWAccessManager StartEntranceSilent Error: (loginFlowDone == false)");
            }
        }

        /// <summary>
        /// A coroutine to send entrance api.
        /// </summary>
        /// <param name="accessToken">Access token.</param>
        /// <param name="silentCallback">the callback if this method is called for StartEntranceSilent</param>
        /// <returns>Unity coroutine requirement.</returns>
        private IEnumerator SendEntrance(string accessToken, Action<bool> silentCallback = null)
		{

			// Example: languageCode EN_US has ordinal 1 and gives "en-us".
			string language = languageCodeToString[(int)this.languageCode];
			// The device identifier, model and OS name become the u, d and o query parameters
			// below.
			string deviceIdentifier = LANRENOCore.GetGUDID();
			string deviceModel = SystemInfo.deviceModel;
			string deviceOperatingSystem = SystemInfo.operatingSystem;
			string platform = string.Empty;
            // The platform value is fixed and is sent as pf.
            platform = "gp";

            string appVersion = string.Empty;
            // Example: name 1.4.0 and code 12 give "1.4.0(12)". If the name is empty or the code
            // is negative, Application.version is used instead.
            if (!string.IsNullOrEmpty(LANRENOData.Instance.androidVersionName) &&
                LANRENOData.Instance.androidVersionCode >= 0) {
                appVersion = string.Format("{0}({1})",
                                           LANRENOData.Instance.androidVersionName,
                                           LANRENOData.Instance.androidVersionCode);
            }
            if (string.IsNullOrEmpty(appVersion)) {
                appVersion = Application.version;
            }

            string matchPattern = "^(?:http(?:s?)://)?(.*)(?:/)?$";
            Match match = Regex.Match(this.serverURL, matchPattern);
            string sURL = string.Empty;
            if (match.Success) {
                sURL = match.Groups[1].Value;
            }

			// The request always uses https, whatever scheme serverURL had. The app key goes into
			// the path as it is, while each query value is escaped with Uri.EscapeDataString.
			string entrance = string.Format("https://" + sURL + "/{0}/entrance?lang={1}&access_token={2}&u={3}&d={4}&o={5}&pf={6}&v={7}",
											  LANRENOData.Instance.swAppKey,
											  Uri.EscapeDataString(language),
											  Uri.EscapeDataString(accessToken),
											  Uri.EscapeDataString(deviceIdentifier),
											  Uri.EscapeDataString(deviceModel),
											  Uri.EscapeDataString(deviceOperatingSystem),
											  Uri.EscapeDataString(platform),
                                                  Uri.EscapeDataString(appVersion));

			// Only the logged copy hides the token, by replacing its escaped text with ***; the
			// request itself still uses entrance.
			string loggedEntrance = string.IsNullOrEmpty(accessToken) ? entrance : entrance.Replace(Uri.EscapeDataString(accessToken), "***");
			LANRENODebug.Log("SWAccessManager SendEntrance Target Url: " + loggedEntrance);

			// Yielding the WWW suspends the coroutine until the request finishes, whether it
			// succeeds or fails.
			WWW www = new WWW(entrance);
			yield return www;

			string error = www.error;
			// A transport or HTTP error fails the flow at once: onLoginError or callback(false),
			// then the flag reset.
			if (!string.IsNullOrEmpty(error)) {
				LANRENODebug.LogError("SWAccessManager SendEntrance WWW Error: " + error);
                if (silentCallback == null) {
                    LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                    this.onLoginError.Invoke();
                }
                else {
                    silentCallback(false);
                }
                this.loginFlowDone = true;
			}
			else {
				// The body must parse into a non-null JSON object; otherwise it is treated as a
				// failure, the same way as a transport error.
				JSONObject json = new JSONObject(www.text, -2, false, false);
				if ((bool)json && !json.IsNull) {
					// The logged copy masks the access_token value; HandleEntranceJson reads the
					// unmasked json.
					LANRENODebug.Log("SWAccessManager SendEntrance Response: " + Regex.Replace(www.text, "\"access_token\"\\s*:\\s*\"[^\"]*\"", "\"access_token\":\"***\""));
					this.HandleEntranceJson(json, silentCallback);
				}
				else {
					LANRENODebug.LogError("SWAccessManager SendEntrance Create Json Error: " + www.text);
                    if (silentCallback == null) {
                        LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                        this.onLoginError.Invoke();
                    }
                    else {
                        silentCallback(false);
                    }
                    this.loginFlowDone = true;
				}
			}

		}

        /// <summary>
        /// Handles the entrance json.
        /// </summary>
        /// <param name="json">response json data.</param>
        /// <param name="silentCallback">the callback if this method is called for StartEntranceSilent</param>
        /// <returns>none</returns>
        private void HandleEntranceJson(JSONObject json, Action<bool> silentCallback = null)
        {
            // The outcome depends on result, compared without regard to case. "empty" redirects a
            // new user to target, "verified" and "guest" either log in directly or redirect, and
            // any other value fails.
            try {
                string result = LANRENOCore.JsonParseString(json, "result");
                string action = LANRENOCore.JsonParseString(json, "action");
                string target = null;
                // A missing or empty result or action fails the flow before the result is
                // examined.
                if (string.IsNullOrEmpty(result)) {
                    LANRENODebug.LogError("SWAccessManager HandleEntranceJson Error: missing result");
                    if (silentCallback == null) {
                        LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                        this.onLoginError.Invoke();
                    }
                    else {
                        silentCallback(false);
                    }
                    this.loginFlowDone = true;
                    return;
                }
                if (string.IsNullOrEmpty(action)) {
                    LANRENODebug.LogError("SWAccessManager HandleEntranceJson Error: missing action");
                    if (silentCallback == null) {
                        LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                        this.onLoginError.Invoke();
                    }
                    else {
                        silentCallback(false);
                    }
                    this.loginFlowDone = true;
                    return;
                }
                LANRENODebug.Log("SWAccessManager HandleEntranceJson result: " + result + ", action: " + action);

                // A silent call never opens a webview here; an empty result just reports false. An
                // interactive call needs action redirect and a non-null target. LoadURL then opens
                // the page, and the flag stays false until OnHandleWebview or WaitLoginTimeout
                // ends the flow.
                if (result.ToLower().Equals("empty")) { // login or register
                    target = LANRENOCore.JsonParseString(json, "target", false);
                    if (silentCallback == null) {
                        if (action.ToLower().Equals("redirect") && target != null) {
                            this.LoadURL(target);
                            LANRENODebug.Log("SWAccessManager HandleEntranceJson Redirecting (new user): " + target);
                        }
                        else {
                            LANRENODebug.LogError("SWAccessManager HandleEntranceJson Error: no redirect target");
                            LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                            this.onLoginError.Invoke();
                            this.loginFlowDone = true;
                        }
                    }
                    else {
                        silentCallback(false);
                        this.loginFlowDone = true;
                    }
                }
                else if (result.ToLower().Equals("verified")) { // login
                    // The uid is stored as text through ToString, so 1234 becomes "1234".
                    ulong userId = LANRENOCore.JsonParseUlong(json, "uid");
                    string accessToken = LANRENOCore.JsonParseString(json, "access_token", false);
                    string inGameUrl = LANRENOCore.JsonParseString(json, "ingameurl", false);
                    target = LANRENOCore.JsonParseString(json, "target", false);
                    LANRENODebug.Log("SWAccessManager HandleEntranceJson (verified user) " +
                        "userId: " + userId + ", hasAccessToken: " + (accessToken != null) +
                        ", inGameUrl: " + inGameUrl + ", target: " + target);
                    if (silentCallback == null) {
                        // An interactive direct login needs action none plus both access_token and
                        // ingameurl. With action redirect and a target, the page opens instead,
                        // and any other combination is an error.
                        if (action.ToLower().Equals("none") &&
                            accessToken != null && inGameUrl != null) {
                            this.UpdateUserInfo(userId.ToString(), accessToken, inGameUrl, isVerified: true);
                            LANRENODebug.Log("SWAccessManager Invoke onLoginSuccess");
                            this.onLoginSuccess.Invoke();
                            this.loginFlowDone = true;
                        }
                        else if (action.ToLower().Equals("redirect") && target != null) { // redirect to ad page
                            LANRENODebug.Log("SWAccessManager HandleEntranceJson Redirecting (verified user): " + target);
                            LoadURL(target);
                            // loginFlowDone will be set after webview finished loading
                        }
                        else {
                            LANRENODebug.LogError("SWAccessManager HandleEntranceJson Error: invalid response (verified user)");
                            LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                            this.onLoginError.Invoke();
                            this.loginFlowDone = true;
                        }
                    }
                    else {
                        // The silent path ignores action: having access_token and ingameurl is
                        // enough. A response that would redirect an interactive call can still
                        // succeed here.
                        if (accessToken != null && inGameUrl != null) {
                            this.UpdateUserInfo(userId.ToString(), accessToken, inGameUrl, isVerified: true);
                            silentCallback(true);
                        }
                        else {
                            silentCallback(false);
                        }
                        this.loginFlowDone = true;
                    }
                }
                else if (result.ToLower().Equals("guest")) { // login
                    // Handled the same way as the verified branch, except that UpdateUserInfo is
                    // told the user is a guest.
                    ulong userId = LANRENOCore.JsonParseUlong(json, "uid", false);
                    string accessToken = LANRENOCore.JsonParseString(json, "access_token", false);
                    string inGameUrl = LANRENOCore.JsonParseString(json, "ingameurl", false);
                    target = LANRENOCore.JsonParseString(json, "target", false);
                    LANRENODebug.Log("SWAccessManager HandleEntranceJson (guest) " +
                        "userId: " + userId + ", hasAccessToken: " + (accessToken != null) +
                        ", inGameUrl: " + inGameUrl + ", target: " + target);
                    if (silentCallback == null) {
                        if (action.ToLower().Equals("none") &&
                            accessToken != null && inGameUrl != null) {
                            this.UpdateUserInfo(userId.ToString(), accessToken, inGameUrl, isVerified: false);
                            LANRENODebug.Log("SWAccessManager Invoke onLoginSuccess");
                            this.onLoginSuccess.Invoke();
                            this.loginFlowDone = true;
                        }
                        else if (action.ToLower().Equals("redirect") && target != null) { // redirect to ad page
                            LANRENODebug.Log("SWAccessManager HandleEntranceJson Redirecting (guest): " + target);
                            LoadURL(target);
                            // loginFlowDone will be set after webview finished loading
                        }
                        else {
                            // Any other action, or missing data, is reported as a login error
                            // and ends the flow.
                            LANRENODebug.LogError("SWAccessManager HandleEntranceJson Error: invalid response (guest)");
                            LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                            this.onLoginError.Invoke();
                            this.loginFlowDone = true;
                        }
                    }
                    else {
                        if (accessToken != null && inGameUrl != null) {
                            this.UpdateUserInfo(userId.ToString(), accessToken, inGameUrl, isVerified: false);
                            silentCallback(true);
                        }
                        else {
                            silentCallback(false);
                        }
                        this.loginFlowDone = true;
                    }
                }
                else {
                    // An unknown result value is reported as a failure and ends the flow.
                    LANRENODebug.LogError("SWAccessManager HandleEntranceJson Error: unknown result: " + result);
                    if (silentCallback == null) {
                        LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                        this.onLoginError.Invoke();
                    }
                    else {
                        silentCallback(false);
                    }
                    this.loginFlowDone = true;
                }
            }
            catch (Exception e) {
                LANRENODebug.LogError(e.Message);
                if (silentCallback == null) {
                    LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                    this.onLoginError.Invoke();
                }
                else {
                    silentCallback(false);
                }
                this.loginFlowDone = true;
            }
        }

        /// <summary>
        /// Handles webview response.
        /// </summary>
        /// <param name="webviewResponse">Webview response.</param>
        /// <returns>none</returns>
        private void OnHandleWebview(string webviewResponse)
        {
            // Only the logged copy masks access_token values, up to the next &.
            LANRENODebug.Log("SWAccessManager OnHandleWebview response: " + Regex.Replace(webviewResponse, "access_token=[^&]*", "access_token=***"));

            int positionSep = webviewResponse.IndexOf('#');
            // If :// is missing, IndexOf returns -1 and this value is 2. The >= 3 checks below
            // therefore mean ":// was found"; without it the key stays null and the message is
            // rejected.
            int positionKeyStart = webviewResponse.IndexOf("://") + 3;
            string key = null;
            if (positionSep >= 0) {
                if (positionKeyStart >= (0 + 3)) {
                    key = webviewResponse.Substring(positionKeyStart, (positionSep - positionKeyStart));
                }
                webviewResponse = webviewResponse.Substring(positionSep + 1);
            } else if (positionKeyStart >= (0 + 3)) {
                key = webviewResponse.Substring(positionKeyStart);
                webviewResponse = string.Empty;
            }

            // Each pair must contain exactly one =; pairs with none or with several, and empty
            // segments, are skipped.
            string[] keyValues = webviewResponse.Split('&');
            Dictionary<string, string> dictKeyValues = new Dictionary<string, string>();
            foreach (string kv in keyValues) {
                string[] oneKeyValue = kv.Split('=');
                if (oneKeyValue.Length == 2) {
                    dictKeyValues.Add(oneKeyValue[0],
                                      oneKeyValue[1]);
                }
            }
            if (key != null) {
                switch (key) {
                    // A token message counts only while a login flow is pending; otherwise it is
                    // logged and ignored.
                    case "token": // login/registration process finished
                        if (!this.loginFlowDone) {
                            string userId = null, accessToken = null, inGameUrl = null, registerType = null;
                            if (dictKeyValues.TryGetValue("access_token", out accessToken)) {
                                LANRENODebug.Log("SWAccessManager OnHandleWebview accessToken received");
                            }
                            else {
                                LANRENODebug.LogError("SWAccessManager OnHandleWebview Error: cannot get accessToken");
                            }
                            if (dictKeyValues.TryGetValue("uid", out userId)) {
                                ulong uid = 0;
                                // A uid that is not a valid unsigned 64-bit number, such as "abc"
                                // or "-1", is treated as missing.
                                if (ulong.TryParse(userId, out uid)) {
                                    LANRENODebug.Log("SWAccessManager OnHandleWebview userId: " + userId);
                                }
                                else {
                                    LANRENODebug.LogError("SWAccessManager OnHandleWebview Error: cannot get userId");
                                    userId = null;
                                }
                            }
                            else {
                                LANRENODebug.LogError("SWAccessManager OnHandleWebview Error: cannot get userId");
                            }
                            if (dictKeyValues.TryGetValue("ingameurl", out inGameUrl)) {
                                // Only ingameurl is unescaped; access_token and uid are used as
                                // received.
                                inGameUrl = WWW.UnEscapeURL(inGameUrl);
                                LANRENODebug.Log("SWAccessManager OnHandleWebview ingameUrl: " + inGameUrl);
                            }
                            else {
                                LANRENODebug.LogError("SWAccessManager OnHandleWebview Error: cannot get ingameurl");
                            }
                            if (dictKeyValues.TryGetValue("type", out registerType)) {
                                LANRENODebug.Log("SWAccessManager OnHandleWebview type: " + registerType);
                            }
                            else {
                                LANRENODebug.LogError("SWAccessManager OnHandleWebview Error: cannot get type");
                            }
                            // Login succeeds only when uid, access_token and ingameurl are all
                            // present. type only chooses the user type: "verified" in any case
                            // gives Verified, and any other or missing type gives Guest.
                            if (!string.IsNullOrEmpty(userId) && !string.IsNullOrEmpty(accessToken) && !string.IsNullOrEmpty(inGameUrl)) {
                                this.UpdateUserInfo(userId, accessToken, inGameUrl, isVerified: (registerType != null && registerType.ToLower().Equals("verified")));
                                LANRENODebug.Log("SWAccessManager Invoke onLoginSuccess");
                                this.onLoginSuccess.Invoke();
                            }
                            else {
                                LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                                this.onLoginError.Invoke();
                            }
                            this.loginFlowDone = true;
                        }
                        else {
                            LANRENODebug.LogError("SWAccessManager OnHandleWebview received token while not logging in");
                        }
                        break;
                    // Closing while a flow is pending counts as a login error; closing afterwards
                    // only raises onWebviewClosed. webviewOpened is not changed here.
                    case "close": // webview close
                        if (!this.loginFlowDone) {
                            LANRENODebug.Log("SWAccessManager Invoke onLoginError");
                            this.onLoginError.Invoke();
                            this.loginFlowDone = true;
                        }
                        else {
                            LANRENODebug.Log("SWAccessManager Invoke onWebviewClosed");
                            this.onWebviewClosed.Invoke();
                            this.loginFlowDone = true;
                        }
                        break;
                    // Logout is carried out whatever the flow state, clearing both the in-memory
                    // user and the stored keys.
                    case "logout": // logout
                        this.ClearPlayerPrefs();
                        LANRENODebug.Log("SWAccessManager Invoke onLogoutSuccess");
                        this.onLogoutSuccess.Invoke();
                        this.loginFlowDone = true;
                        break;
                    // Unknown keys, and messages without ://, only log an error and leave both
                    // flags as they were.
                    default:
                        LANRENODebug.LogError("SWAccessManager OnHandleWebview invalid response");
                        break;
                }
            }
            else {
                LANRENODebug.LogError("SWAccessManager OnHandleWebview invalid response");
            }
        }

        #endregion

        //--------------------------------------------------
        #region Dranonex Chain Functions
        //--------------------------------------------------

        /// <summary>
        /// A method to start webview.
        /// </summary>
        /// <param name="webViewUrl">Url that should load in webview.</param>
        /// <returns>none</returns>
        private void LoadWebView(string webViewUrl)
        {
            LANRENODebug.Log("SWAccessManager LoadWebView: " + webViewUrl);
            // Only one page can be open at a time. The flag is set before the native call, and any
            // further URL is rejected until OnWebViewFinished or WaitLoginTimeout clears it.
            if (!this.webviewOpened) {
                this.webviewOpened = true;
                this.DisplayChromeCustomTabs(webViewUrl);
                LANRENODebug.Log("SWAccessManager Invoke onWebviewStarted");
                this.onWebviewStarted.Invoke();
            }
            else {
                LANRENODebug.LogError("SWAccessManager LoadWebView error: webview already started");
            }
        }

        /// <summary>
        /// Process after url loading process is finished.
        /// </summary>
        /// <returns>none</returns>
        private void OnWebViewFinished()
        {
            LANRENODebug.Log("SWAccessManager OnWebViewFinished");
            // Ignored if no page was opened. While a login flow is still pending, one
            // WaitLoginTimeout is started so that a late token or close message can still arrive.
            // With no flow pending, as for a page opened by DranoNexButtonCommand, the page state
            // is cleared and onWebviewClosed is raised at once.
            if (this.webviewOpened) {
                if (!this.loginFlowDone) {
                    if (this.loginTimeoutCorout == null) {
                        this.loginTimeoutCorout = this.StartCoroutine(WaitLoginTimeout());
                    }
                }
                else {
                    this.webviewOpened = false;
                    LANRENODebug.Log("SWAccessManager Invoke onWebviewClosed");
                    this.onWebviewClosed.Invoke();
                }
            }
        }

        /// <summary>
        /// Wait for login response. If timeout, invoke *onLoginCancelled*
        /// </summary>
        /// <returns>Unity coroutine requirement.</returns>
        private IEnumerator WaitLoginTimeout()
        {
            float totalTime = 0.0f;
            // Waits about one second of frame time: deltaTime is added after each end-of-frame
            // yield, so at 60 frames per second the loop runs about 60 times. It ends early as
            // soon as loginFlowDone becomes true.
            float timeOut = 1.0f;
            LANRENODebug.Log("SWAccessManager WaitLoginTimeout");
            while (totalTime < timeOut) {
                if (this.loginFlowDone) {
                    break;
                }
                yield return new WaitForEndOfFrame();
                totalTime += Time.deltaTime;
            }
            // If the flow is still pending after the wait, no token or close message came, so the
            // flow ends as cancelled rather than as an error.
            if (!this.loginFlowDone) {
                LANRENODebug.Log("SWAccessManager WaitLoginTimeout no response, assume login cancelled");
                LANRENODebug.Log("SWAccessManager Invoke onLoginCancelled");
                this.onLoginCancelled.Invoke();
                this.loginFlowDone = true;
            }
            // Clears the page state whether the flow ended by timeout or by a message during the
            // wait.
            if (this.webviewOpened) {
                this.webviewOpened = false;
                LANRENODebug.Log("SWAccessManager Invoke onWebviewClosed");
                this.onWebviewClosed.Invoke();
            }
            // Cleared last so that the next OnWebViewFinished can start a new timeout.
            this.loginTimeoutCorout = null;
            yield break;
        }

        #endregion

        //--------------------------------------------------
        #region Device Specific Functions
        //--------------------------------------------------

        static private AndroidJavaClass _customTabsActivity = null;
        /// <summary>
        /// Java class handle, created on first use and cached in a static field.
        /// </summary>
        static private AndroidJavaClass customTabsActivity {
            get {
                if (SWAccessManager._customTabsActivity == null) {
                    SWAccessManager._customTabsActivity = new AndroidJavaClass("com.dranonex.sdk.CustomTabsActivity");
                }
                return SWAccessManager._customTabsActivity;
            }
        }

        /// <summary>
        /// The native start call runs on the Android UI thread through the current activity, with
        /// the URL and the useChromeCustomTabs setting.
        /// </summary>
        private void DisplayChromeCustomTabs(string url)
        {
            LANRENOCore.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                customTabsActivity.CallStatic("startActivityWithUrl", url, useChromeCustomTabs);
            }));
        }

        private void DismissChromeCustomTabs()
        {
            LANRENOCore.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
                customTabsActivity.CallStatic("stopActivity");
            }));
        }

        #endregion

        //--------------------------------------------------
        #region Public Utility Functions
        //--------------------------------------------------

        /// <summary>
        /// A method to clear playerprefs record.
        /// </summary>
        /// <returns>none</returns>
        public void ClearPlayerPrefs()
        {
            // Memory is cleared before the keys are deleted, so userId is already empty when the
            // notification manager is asked to refresh. Any later RegisterNotificationToken call
            // compares against that empty id.
            this.ClearUserInfo();
            PlayerPrefs.DeleteKey("6wUserId");
            PlayerPrefs.DeleteKey("6wAccessToken");
            PlayerPrefs.DeleteKey("6wInGameUrl");
            SWNotificationManager.Instance.UpdateNotificationToken();
        }

        /// <summary>
        /// A method to handle login button press in gui.
        /// </summary>
        /// <returns>none</returns>
        public void DranoNexButtonCommand()
        {
            // ingameUrl is empty until a login stores one and again after ClearUserInfo, so before
            // login this only logs an error. A page opened here starts with loginFlowDone true, so
            // OnWebViewFinished closes it directly without a timeout.
            string swInGameUrl = userInfo.ingameUrl;
            if (string.IsNullOrEmpty(swInGameUrl)) {
                LANRENODebug.LogError("SWAccessManager DranoNexButtonCommand: swInGameUrl null");
            }
            else {
                LANRENODebug.Log("SWAccessManager DranoNexButtonCommand: " + swInGameUrl);
                LoadURL(swInGameUrl);
            }
        }

        /// <summary>
        /// Loads URL in webview.
        /// </summary>
        /// <param name="url">Url that should load in webview.</param>
        /// <returns>none</returns>
        public void LoadURL(string url)
        {
            // A null or empty URL is ignored without a log or an event.
            if (!string.IsNullOrEmpty(url)) {
                this.LoadWebView(url);
            }
        }

        #endregion

    }
}
