/*
 * Sends attribution setup and game events to the AppsFlyer SDK through reflection on
 * appsFlyerType, which is assigned elsewhere; every method does nothing while it is null. Init
 * sets debug mode from LANRENOData, the app id from Application.identifier, the dev key and a
 * project number. Each Log method fills a string-to-string dictionary and calls the static
 * trackRichEvent with an event name and that dictionary.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace DalneRio {
	public class SWAppsFlyerWrapper {

		private const string swAppsFlyerDeviceToken = "6wAppsFlyerDeviceToken";

		public SWAppsFlyerWrapper(){}

		public static Type appsFlyerType;

		public static void Init(){
			if(appsFlyerType != null){
				var setIsDebugObj = new object[]{
					LANRENOData.Instance.debugOn
				};
				MethodInfo setIsDebugMethod = appsFlyerType.GetMethod("setIsDebug");
				setIsDebugMethod.Invoke(null, setIsDebugObj);

				string packageId = Application.identifier;
				var setAppIdObj = new object[]{
					packageId
				};
				MethodInfo setAppIdMethod = appsFlyerType.GetMethod("setAppID");
				setAppIdMethod.Invoke(null, setAppIdObj);

				var setAppsFlyerDevKeyObj = new object[]{
					LANRENOData.Instance.appsFlyerDevKey
				};
				// multiple mathched specify signature
				MethodInfo[] methods = appsFlyerType.GetMethods();
				// GetMethod("init") throws AmbiguousMatchException when init is overloaded, so
				// this picks the first public init that takes exactly one parameter.
				MethodInfo methodAppsFlyerDevKey =
					methods.FirstOrDefault(method => method.Name == "init"
						&& method.GetParameters().Count() == 1);
				
           		methodAppsFlyerDevKey.Invoke(null, setAppsFlyerDevKeyObj);

				// Android projectNumber
				string projectNumber = "YOUR_GCM_PROJECT_NUMBER";
				var setGCMProjectNumberObj = new object[]{
					projectNumber
				};
				MethodInfo setGCMProjectNumberMethod = appsFlyerType.GetMethod("setGCMProjectNumber");
				setGCMProjectNumberMethod.Invoke(null, setGCMProjectNumberObj);
			}
		}

		public static void LogFtue(int step){
			if(appsFlyerType != null){
				Dictionary<string, string> eventValues = new Dictionary<string, string>();
				// The step is turned into text by concatenation, so step -1 is sent as "-1";
				// af_success is always "true".
				eventValues.Add("af_content_id", "" + step);
				eventValues.Add("af_success", "true");

				var logEventObj = new object[]{
					"af_ftue", eventValues
				};

				MethodInfo logEventMethod = appsFlyerType.GetMethod("trackRichEvent");
				logEventMethod.Invoke(null, logEventObj);
			}
		}

		public static void LogTutorialComplete(){
			if(appsFlyerType != null){
				Dictionary<string, string> eventValues = new Dictionary<string, string>();
				// Carries only af_success; no step, level or id is sent with this event.
				eventValues.Add("af_success", "true");

				var logEventObj = new object[]{
					"af_tutorial_completion", eventValues
				};

				MethodInfo logEventMethod = appsFlyerType.GetMethod("trackRichEvent");
				logEventMethod.Invoke(null, logEventObj);
			}
		}

		public static void LogLevel(int level, string levelType){
			if(appsFlyerType != null){
				Dictionary<string, string> eventValues = new Dictionary<string, string>();
				// Level and its type go in separate keys, so LogLevel(3, "boss") sends af_level
				// "3" and af_content_type "boss" under af_level_achieved.
				eventValues.Add("af_level", "" + level);
				eventValues.Add("af_content_type", levelType);

				var logEventObj = new object[]{
					"af_level_achieved", eventValues
				};

				MethodInfo logEventMethod = appsFlyerType.GetMethod("trackRichEvent");
				logEventMethod.Invoke(null, logEventObj);

			}
		}

		public static void LogIapPurchase(string productId, float val, string currency){
			if(appsFlyerType != null){
				Dictionary<string, string> eventValues = new Dictionary<string, string>();
				// Dictionary.Add throws on a duplicate key, but each key here is added once; a
				// null productId is stored as a null value.
				eventValues.Add("af_content_id", productId);
				// The revenue is formatted to two decimals with the invariant culture, so 4.999
				// becomes "5.00", always with a dot decimal separator.
				eventValues.Add("af_revenue", String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0.00}", val));
				eventValues.Add("af_currency", currency);
				// Quantity is always "1", one unit per recorded purchase.
				eventValues.Add("af_quantity", "1");

				var logEventObj = new object[]{
					"af_purchase", eventValues
				};

				MethodInfo logEventMethod = appsFlyerType.GetMethod("trackRichEvent");
				logEventMethod.Invoke(null, logEventObj);
			}
		}
			
		public static void RegisterDeviceToken(string token){
		}
	}
}
