/*
 * Reports game events to a REST tracking endpoint as URLs handed to LANRENO.SendUrlRequest.
 * BaseUrl builds the shared query string with app id, device type, timestamp, user id, device ids
 * and game version, and each public method appends an event name and its own parameters after it.
 * Every public method does nothing unless SWAccessManager.userInfo reports a logged-in user; most
 * log why they were ignored, while LogAccess and Heartbeat return silently.
 */
using UnityEngine;

namespace DalneRio {
	public sealed class SWRestApiHelper : MonoBehaviour {
		private static string restApiUrl = "https://api-rest.tracking.example/trk/rest.php";
		private static string restApiVersion = "1";
	
		/// <summary>
		/// Returns the endpoint URL with a query string already started, so callers append further
		/// parameters with &amp; and not ?.
		/// </summary>
		private static string BaseUrl() {
			var swGameIdentifier = "000";
			var swGameVersion = string.Empty;
			// Uses the Android name and code when the name is non-empty and the code is zero or
			// more, e.g. "1.4.2" and 37 give "1.4.2(37)"; otherwise falls back to
			// Application.version.
			if (!string.IsNullOrEmpty(LANRENOData.Instance.androidVersionName) && LANRENOData.Instance.androidVersionCode >= 0) {
				swGameVersion = LANRENOData.Instance.androidVersionName + "(" + LANRENOData.Instance.androidVersionCode + ")";
			}
			if (string.IsNullOrEmpty(swGameVersion)) {
				swGameVersion = Application.version;
			}
			// The identifier is taken from swAndroidAppId unconditionally, replacing the initial
			// value.
			swGameIdentifier = LANRENOData.Instance.swAndroidAppId;
			// Every string part except the timestamp goes through EscapeDataString, which throws
			// ArgumentNullException on null, so each of those values must be non-null here.
			return string.Format("{0}?v={1}&appid={2}&t={3}&ts={4}&gudid={5}&udid={6}&vid={7}&app_version={8}",
		                     restApiUrl,
		                     restApiVersion,
		                     System.Uri.EscapeDataString(swGameIdentifier),
		                     System.Uri.EscapeDataString(LANRENOCore.GetDeviceType()),
		                     LANRENOCore.GetCurrentTimeStamp(),
		                     System.Uri.EscapeDataString(SWAccessManager.userInfo.userId),
		                     System.Uri.EscapeDataString(LANRENOCore.GetUDID()),
		                     System.Uri.EscapeDataString(LANRENOCore.GetVID()),
		                     System.Uri.EscapeDataString(swGameVersion));
		}
	
		#region public api
	
		public static void LogAccess() {
			if (!SWAccessManager.userInfo.isLoggedIn()) return;

			var url = string.Format("{0}&event=access", BaseUrl());
			LANRENODebug.Log("SWRestApiHelper LogAccess: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper LogAccess");
		}
		
		public static void LogFtue(int step) {
			if (!SWAccessManager.userInfo.isLoggedIn()) {
				LANRENODebug.Log("SWRestApiHelper LogFtue called when user is not logged in, ignored.");
				return;
			}

			// step is an int and needs no escaping.
			var url = string.Format("{0}&event=ftue&step={1}", BaseUrl(), step);
			LANRENODebug.Log("SWRestApiHelper LogFtue: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper LogFtue");
		}
		
		public static void LogTutorialComplete() {
			if (!SWAccessManager.userInfo.isLoggedIn()) {
				LANRENODebug.Log("SWRestApiHelper LogTutorialComplete called when user is not logged in, ignored.");
				return;
			}

			var url = string.Format("{0}&event=tutorial&tc=c", BaseUrl());
			LANRENODebug.Log("SWRestApiHelper LogTutorialComplete: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper LogTutorialComplete");
		}
		
		public static void LogLevel(int level, string levelType, int duration) {
			if (!SWAccessManager.userInfo.isLoggedIn()) {
				LANRENODebug.Log("SWRestApiHelper LogLevel called when user is not logged in, ignored.");
				return;
			}

			// levelType is free text and is escaped; level and duration are ints written as plain
			// digits, e.g. (5, "main", 30) appends &event=lvl&typ=main&val=5&dur=30.
			var url = string.Format("{0}&event=lvl&typ={1}&val={2}&dur={3}",
			                        BaseUrl(),
			                        System.Uri.EscapeDataString(levelType),
			                        level,
			                        duration);
			LANRENODebug.Log("SWRestApiHelper LogLevel: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper LogLevel");
		}
		
		/// <summary>
		/// The receipt, like the other strings, is escaped in full, so characters such as +, / and
		/// = in it become percent codes.
		/// </summary>
		public static void LogIapPurchase(string productId, float val, string currency, string receipt) {
			if (!SWAccessManager.userInfo.isLoggedIn()) {
				LANRENODebug.Log("SWRestApiHelper LogIapPurchase called when user is not logged in, ignored.");
				return;
			}

			// val is formatted with the invariant culture, so it always has a dot decimal, e.g. "0.99".
			var url = string.Format("{0}&event=purchase&item={1}&val={2}&currency={3}&receipt={4}",
			                        BaseUrl(),
			                        System.Uri.EscapeDataString(productId),
			                        val.ToString(System.Globalization.CultureInfo.InvariantCulture),
			                        System.Uri.EscapeDataString(currency),
			                        System.Uri.EscapeDataString(receipt));
			LANRENODebug.Log("SWRestApiHelper LogIapPurchase: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper LogIapPurchase");
		}
		
		/// <summary>
		/// Like LogIapPurchase but with a quantity and tag and no receipt; val again uses the
		/// invariant culture, so 2.5f is sent as "2.5" in any locale.
		/// </summary>
		public static void LogViPurchase(string productId, float val, string currency, int qty, string tag) {
			if (!SWAccessManager.userInfo.isLoggedIn()) {
				LANRENODebug.Log("SWRestApiHelper LogViPurchase called when user is not logged in, ignored.");
				return;
			}

			var url = string.Format("{0}&event=vi&item={1}&val={2}&currency={3}&qty={4}&tag={5}",
			                        BaseUrl(),
			                        System.Uri.EscapeDataString(productId),
			                        val.ToString(System.Globalization.CultureInfo.InvariantCulture),
			                        System.Uri.EscapeDataString(currency),
			                        qty,
			                        System.Uri.EscapeDataString(tag));
			LANRENODebug.Log("SWRestApiHelper LogViPurchase: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper LogViPurchase");
		}
		
		public static void LogFacebookId(string fbId) {
			if (!SWAccessManager.userInfo.isLoggedIn()) {
				LANRENODebug.Log("SWRestApiHelper LogFacebookId called when user is not logged in, ignored.");
				return;
			}

			var url = string.Format("{0}&event=fbconnect&fbid={1}",
			                        BaseUrl(),
			                        System.Uri.EscapeDataString(fbId));
			LANRENODebug.Log("SWRestApiHelper LogFacebookId: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper LogFacebookId");
		}
		
		public static void Heartbeat() {
			if (!SWAccessManager.userInfo.isLoggedIn()) return;

			// Hour, minute and second come from UTC, not local time, e.g. 21:05:09 local at UTC+2
			// sends hh=19&mm=5&ss=9 with no zero padding.
			System.DateTime now = System.DateTime.UtcNow;

			int hour = now.Hour;
			int min = now.Minute;
			int sec = now.Second;

			// The float literal 120.0f is written through string.Format and appears in the URL as
			// int=120.
			var url = string.Format("{0}&event=heartbeat&int={1}&hh={2}&mm={3}&ss={4}",
			                        BaseUrl(),
			                        120.0f,
			                        hour,
			                        min,
			                        sec);
			LANRENODebug.Log("LANRENO Heartbeat: " + url);
			LANRENO.SendUrlRequest(url, "SWRestApiHelper Heartbeat");
		}
		#endregion public api
	}
}
