/*
 * Gates Unity console logging behind LANRENOData.Instance.debugOn and adds TestSDK, a one-shot
 * smoke test for debug mode. TestSDK reports missing singletons, logs each device identifier from
 * LANRENOCore, and fires every LANRENO analytics call with fixed debug arguments. It then starts a
 * cross-sell request and a notification-token request, and the token reply is logged once by a
 * listener that detaches itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace DalneRio{
	/// <summary>
	/// Debug helpers. Every method here checks LANRENOData.Instance.debugOn first, so that instance
	/// must exist before any call.
	/// </summary>
	public sealed class LANRENODebug {

		public static void TestSDK(){
			if(LANRENOData.Instance.debugOn){
				// These checks only log, and execution continues; the cross-sell and notification
				// calls below use their Instance properties directly, so both objects must exist.
				if(LANRENO.Instance == null){
					Debug.LogError("LANRENO Instance NULL");
				}

				if(SWAccessManager.Instance == null){
					Debug.LogError("SWAccessManager Instance NULL");
				}

				if(SWXSellManager.Instance == null){
					Debug.LogError("SWXSellManager Instance NULL");
				}

				if(SWNotificationManager.Instance == null){
					Debug.LogError("SWNotificationManager Instance NULL");
				}

				// test code for all sdk
				string deviceType = LANRENOCore.GetDeviceType();
				Debug.Log("LANRENOCore.GetDeviceType(): " + deviceType);

				string gudid = LANRENOCore.GetGUDID();
				Debug.Log("LANRENOCore.GetGUDID(): " + gudid);

				string adid = LANRENOCore.GetADID();
				Debug.Log("LANRENOCore.GetADID(): " + adid);

				string udid = LANRENOCore.GetUDID();
				Debug.Log("LANRENOCore.GetUDID(): " + udid);

				string vid = LANRENOCore.GetVID();
				Debug.Log("LANRENOCore.GetVID(): " + vid);

				// Each analytics call gets fixed debug arguments, for example step -1, level -1
				// and a price of 0.0 in USD.
				LANRENO.LogFtue(-1);

				LANRENO.LogTutorialComplete();

				LANRENO.LogLevel(-1, "DEBUG_TYPE");

				LANRENO.LogIapPurchase("DEBUG_SKU", 0.0f, "USD", "DEBUG_RECEIPT");

				LANRENO.LogViPurchase("DEBUG_SKU", 0.0f, "USD", 1, "DEBUG_TAG");

				LANRENO.LogFacebookId("DEBUG_FBID");


				// SWXSellManager XSellRequest
				SWXSellManager.Instance.XSellRequest();

                // join OnReceiveNotificationToken register event
                SWNotificationManager.Instance.RequestNotification();
                SWNotificationManager.Instance.onReceiveNotificationToken.AddListener(DebugOnReceiveNotificationToken);
            }else{
				Debug.LogError("LANRENODebug TestSDK Error: debug mode is off");
			}
		}

        /// <summary>
        /// Removes itself after the first token, so each registration made by TestSDK logs at most
        /// one token.
        /// </summary>
        static void DebugOnReceiveNotificationToken(string token)
        {
            Debug.Log("LANRENODebug OnReceiveNotificationToken: " + token);

            // debug done
            SWNotificationManager.Instance.onReceiveNotificationToken.RemoveListener(DebugOnReceiveNotificationToken);
        }

		public LANRENODebug(){}

		/// <summary>
		/// Like the three overloads below, this forwards to Debug only while debugOn is true, and
		/// it reads LANRENOData.Instance on every call.
		/// </summary>
		public static void Log(object message){
			if(LANRENOData.Instance.debugOn){
				Debug.Log(message);
			}
		}

		public static void Log(object message, Object context){
			if(LANRENOData.Instance.debugOn){
				Debug.Log(message, context);
			}
		}

		public static void LogError(object message){
			if(LANRENOData.Instance.debugOn){
				Debug.LogError(message);
			}
		}

		public static void LogError(object message, Object context){
			if(LANRENOData.Instance.debugOn){
				Debug.LogError(message, context);
			}
		}
	}
}
