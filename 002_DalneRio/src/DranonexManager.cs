/*
 * Adapts an account service, SWAccessManager, to the QSDKBase interface that the game calls
 * through a single shared instance. Init has to run first: it subscribes the private handlers to
 * the service's login, logout and webview events. Each login or logout result, and each
 * push-notification token, is turned into a small JSON message and passed to _QSdkCallback; the
 * event field sets its kind and the code field its outcome. Analytics calls go straight to
 * LANRENO, and the help calls parse a JSON string into user metadata for SWHelpshiftWrapper.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

namespace DalneRio
{
	public class DranonexManager : LannotroSDK.QSDKBase
	{
		private static DranonexManager _instance;

		public DranonexManager() { }

		/// <summary>
		/// Creates the instance lazily on first read, so every caller shares one object.
		/// </summary>
		public static DranonexManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new DranonexManager();
				}

				return _instance;
			}
		}

		/// <summary>
		/// Only the events subscribed here reach the game; OnReceiveTokenCallback is subscribed
		/// later, inside OnLoginSuccess.
		/// </summary>
		public override void Init()
		{
			SWAccessManager.Instance.onLoginSuccess.AddListener(OnLoginSuccess);
			SWAccessManager.Instance.onLoginError.AddListener(OnLoginError);
			SWAccessManager.Instance.onLoginCancelled.AddListener(OnLoginCancelled);
			SWAccessManager.Instance.onLogoutSuccess.AddListener(OnLogoutSuccess);
			SWAccessManager.Instance.onWebviewStarted.AddListener(OnWebviewStarted);
			SWAccessManager.Instance.onWebviewClosed.AddListener(OnWebviewClosed);
		}

		public override void Destroy() 
		{
		}

		public override void Update() 
		{
		}

		public override void SetObjectName(string ObjectName, string methodName) 
		{
		}

		public override void DoLogin() 
		{
			Debug.Log("call dranonex Login");
			SWAccessManager.Instance.StartEntrance();
		}
		/// <summary>
		/// Clears the stored player prefs and returns true in every case; it sends no event 2
		/// message itself, since that comes only through onLogoutSuccess.
		/// </summary>
		public override bool Logout() 
		{
			SWAccessManager.Instance.ClearPlayerPrefs();
			return true;
		}

		public override bool IsGuestMode() 
		{
            // Reads the static userInfo, so the answer reflects whichever user the service holds
            // now.
            return SWAccessManager.userInfo.userType == SWUserInfo.UserType.Guest;
		}

		/// <summary>
		/// The flag is not read: switching is a Logout followed by a fresh DoLogin, and it returns
		/// true before the new login result arrives.
		/// </summary>
		public override bool SwitchUser(bool flag) 
		{
			Logout();
			DoLogin();
			return true;
		}

		public override void BindUser() 
		{
			Debug.Log("Bind User");
			SWAccessManager.Instance.DranoNexButtonCommand();
		}

		public override string GetAccessToken() 
		{
            return SWAccessManager.userInfo.accessToken;
		}

		public override string GetOpenId() 
		{
			return SWAccessManager.userInfo.userId;
		}

		/// <summary>
		/// This and the next two getters supply no data and always return an empty string.
		/// </summary>
		public override string GetPf() 
		{

			return string.Empty;
		}

		public override string GetPfKey() 
		{
			return string.Empty;
		}

		public override string GetExtraInfo() 
		{
			return string.Empty;
		}

		public override void SetLifeListener() 
		{
		}

		/// <summary>
		/// Asks for a notification token and subscribes its handler, then reports the login.
		/// Example message: {"event":1,"code":0,"openId":...,"accessToken":...,"guestMode":false}.
		/// </summary>
		private void OnLoginSuccess ()
		{
			SWNotificationManager.Instance.RequestNotification();
			SWNotificationManager.Instance.onReceiveNotificationToken.AddListener (OnReceiveTokenCallback);
			JsonData data = new JsonData();
			data["event"] = 1;
			data["code"] = 0;
			data["openId"] = GetOpenId ();
			data["accessToken"] = GetAccessToken ();
			data["guestMode"] = IsGuestMode ();
			_QSdkCallback(data.ToJson ());
		}

		/// <summary>
		/// Login failure is event 1 with code -2 and carries no user fields.
		/// </summary>
		private void OnLoginError ()
		{
			JsonData data = new JsonData();
			data["event"] = 1;
			data["code"] = -2;
			_QSdkCallback(data.ToJson ());
		}

		/// <summary>
		/// Cancellation is event 1 with code 1, so the game can tell it apart from success (0) and
		/// error (-2).
		/// </summary>
		private void OnLoginCancelled ()
		{
			JsonData data = new JsonData();
			data["event"] = 1;
			data["code"] = 1;
			_QSdkCallback(data.ToJson ());
		}

		/// <summary>
		/// Logout is the only event 2 message, and it always carries code 0.
		/// </summary>
		private void OnLogoutSuccess ()
		{
			JsonData data = new JsonData();
			data["event"] = 2;
			data["code"] = 0;
			_QSdkCallback(data.ToJson ());
		}

		private void OnWebviewStarted ()
		{
			Debugger.Log ("OnWebviewStarted");
		}

		private void OnWebviewClosed ()
		{
			Debugger.Log ("OnWebviewClosed");
		}

		/// <summary>
		/// Sends the token as event 3, with the token string in the message field.
		/// </summary>
		private void OnReceiveTokenCallback (string token)
		{
			Debug.Log ("ReceiveTokenCallback, token is: " + token);
			JsonData data = new JsonData();
			data["event"] = 3;
			data["code"] = 0;
			data["message"] = token;
			_QSdkCallback(data.ToJson ());
		}

		public override void LogFtue (int step)
		{
			LANRENO.LogFtue (step);
		}

		public override void LogTutorialComplete ()
		{
			LANRENO.LogTutorialComplete ();
		}

		public override void LogLevel (int level, string levelType)
		{
			LANRENO.LogLevel (level, levelType);
		}

		public override void LogIapPurchase (string productId, float val, string currency, string receipt)
		{
			LANRENO.LogIapPurchase (productId, val, currency, receipt);
		}

		public override void LogViPurchase (string productId, float val, string currency, int qty, string tag)
		{
			LANRENO.LogViPurchase (productId, val, currency, qty, tag);
		}

		/// <summary>
		/// The input must be a JSON object whose seven keys each hold a string, since every value
		/// is read by key and cast to string.
		/// </summary>
		public override void ShowFAQs (string jsonStr)
		{
			JsonData jd = JsonMapper.ToObject(jsonStr);
			SWHelpshiftWrapper.UserMeta meta = new SWHelpshiftWrapper.UserMeta ();
			meta.serverId = (string) jd["serverId"];	//get server id from json
			meta.userId = (string) jd["userId"];		//get user id from json
			meta.userName = (string) jd["userName"];		//get user name from json
			meta.userLevel = (string) jd["userLevel"];	//get user level from json
			meta.userVIPLevel = (string) jd["userVIPLevel"];	//get user vip level from json
			meta.userCreationDate = (string) jd["userCreationDate"];	//get user creation date from json
			meta.userGuildName = (string) jd["userGuildName"];	//get user guild name from json
			SWHelpshiftWrapper.ShowFAQs (meta);
		}

		/// <summary>
		/// Builds the same metadata as ShowFAQs but opens a conversation instead.
		/// </summary>
		public override void ShowConversation (string jsonStr)
		{
			JsonData jd = JsonMapper.ToObject(jsonStr);
			SWHelpshiftWrapper.UserMeta meta = new SWHelpshiftWrapper.UserMeta ();
			meta.serverId = (string) jd["serverId"];	//get server id from json
			meta.userId = (string) jd["userId"];		//get user id from json
			meta.userName = (string) jd["userName"];		//get user name from json
			meta.userLevel = (string) jd["userLevel"];	//get user level from json
			meta.userVIPLevel = (string) jd["userVIPLevel"];	//get user vip level from json
			meta.userCreationDate = (string) jd["userCreationDate"];	//get user creation date from json
			meta.userGuildName = (string) jd["userGuildName"];	//get user guild name from json
			SWHelpshiftWrapper.ShowConversation (meta);
		}

		public override void SetLanguage (string locale)
		{
			SWHelpshiftWrapper.SetSDKLanguage (locale);
		}
	}
}
