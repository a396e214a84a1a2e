using System;
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;

namespace DalneRio{
	public sealed class SWXSellManager : MonoBehaviour {

		private const string swXSellTimeStamp = "6wXSellTimestamp";

		private static SWXSellManager _instance;

		private const string xsellManagerClass = "com.dranonex.sdk.XSellManager";
		private static AndroidJavaObject _xsellManager;
		private static AndroidJavaObject xsellManager{
			get{
				if(_xsellManager == null){
					_xsellManager = new AndroidJavaObject(xsellManagerClass);
				}
				return _xsellManager;
			}
		}

		[SerializeField]
		private string xSellServerURL = "https://mobile-xsell.example/prompt.php";

		public static SWXSellManager Instance { get { return _instance; } }

		void Awake(){
			if(_instance == null){
				_instance = this;
			}else if(_instance != this){
				Debug.LogError("ERROR: Multiple SWXSellManager Found");
				Destroy(gameObject);
			}
		}
			
		public void TrackSession(){
			string currentTimeStamp;

			string lastXSellTimeStamp = PlayerPrefs.GetString(swXSellTimeStamp);
			currentTimeStamp = LANRENOCore.GetCurrentTimeStamp().ToString();

			if(lastXSellTimeStamp == string.Empty){
				PlayerPrefs.SetString(swXSellTimeStamp, currentTimeStamp);
			}else{
				long time_lastXSellTimeStamp;
				if(long.TryParse(lastXSellTimeStamp, out time_lastXSellTimeStamp)){
					LANRENODebug.Log("SWXSellManager TrackSession currentTimeStamp: " + currentTimeStamp+ ", lastXSellTime: " + time_lastXSellTimeStamp);

					if(long.Parse(currentTimeStamp) - time_lastXSellTimeStamp > 10800){
						PlayerPrefs.SetString(swXSellTimeStamp, currentTimeStamp);
						XSellRequest();
					}

				}else{
					PlayerPrefs.SetString(swXSellTimeStamp, currentTimeStamp);
				}
			}
		}

		public void XSellRequest(){
			StartCoroutine("SendXSellRequest");
		}

		IEnumerator SendXSellRequest(){
			// set default appId
			string appId = "000";

			#if UNITY_ANDROID
			appId = LANRENOData.Instance.swAndroidAppId;
			#endif

			string xSellUrl = string.Format("{0}?client={1}&appid={2}", xSellServerURL, LANRENOCore.GetDeviceType(), appId);
			LANRENODebug.Log("SWXSellManager SendXSellRequest Target Url: " + xSellUrl);

			WWW www = new WWW(xSellUrl);
			yield return www;

			string error = www.error;

			if(!string.IsNullOrEmpty(error)){
				LANRENODebug.LogError("SWXSellManager SendXSellRequest Error: " + www.error);
			}else{
				LANRENODebug.Log("SWXSellManager SendXSellRequest Response: " + www.text);

				JSONObject json = new JSONObject(www.text);
				if(json){
					HandleXSellJson(json);
				}
			}
		}

		void HandleXSellJson(JSONObject json){
            try
            {
                // { "status":"1",
                // "name":"testTitle",
                // "message":"testMessage",
                // "url":"...",
                // "deeplink":"..." }

                int status = LANRENOCore.JsonParseInt(json, "status");
                if (status == 1)
                {
                    string name = LANRENOCore.JsonParseString(json, "name");
                    name = ConvertUnicodeToString(name);

                    string message = LANRENOCore.JsonParseString(json, "message");
                    message = ConvertUnicodeToString(message);

                    string url = LANRENOCore.JsonParseString(json, "url");
                    url = Regex.Unescape(url);

                    string deeplink = LANRENOCore.JsonParseString(json, "deeplink");
                    deeplink = Regex.Unescape(deeplink);

                    ShowXSell(name, message, url, deeplink);
                }
            }
            catch (Exception e)
            {
                LANRENODebug.LogError(e.Message);
            }
		}
			
		public void ShowXSell(string title, string message, string url, string deeplink){
			LANRENODebug.Log("SWXSellManager ShowXSell: " + title + ", " + message + ", " + url + ", " + deeplink);

			object[] args = {title, message, url, deeplink};

			#if UNITY_ANDROID
			LANRENOCore.currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => {
				xsellManager.CallStatic("showXSellDialogPopup", args);
            }));
			#endif
		}

		string ConvertUnicodeToString(string s){
			string unicodeString = s;
			// Create the regex to find \uXXXX pattern.
			Regex Utf32Regex = new Regex(@"\\[Uu]([0-9A-Fa-f]{4})");
			string convertedString = Utf32Regex.Replace(unicodeString,
				m => char.ToString((char)ushort.Parse(m.Groups[1].Value, System.Globalization.NumberStyles.AllowHexSpecifier)));

			return convertedString;
		}
	}
}
