/*
 * Sends start-up and analytics events to a tracking library that is reached only through
 * reflection. The static foxType is the switch: while it is null every public method returns at
 * once. Init fills a Cyz.FoxConfig from LANRENOData.Instance, passes it to the static activate
 * method and then calls trackInstall. The Log methods each build a Cyz.FoxEvent with a fixed event
 * name, set its fields or its eventParams dictionary where the event type declares them, and hand
 * it to the static trackEvent method.
 */
using System;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace DalneRio {
	public class SWFoxWrapper {
		/// <summary>
		/// Type that supplies the static activate, trackInstall, trackSession and trackEvent
		/// methods; leaving it null turns every call in this class into a no-op.
		/// </summary>
		public static Type foxType = null;
		
		public static void Init() {
			if (foxType == null) return;
			
			Type foxConfigType = Type.GetType("Cyz.FoxConfig");
			object configObject = null;
			// A config type that is missing or cannot be constructed is swallowed here and ends
			// Init below, so activate is never called without a config object.
			try {
				configObject = Activator.CreateInstance(foxConfigType);
			}
			catch (Exception) {
			}
			if (configObject == null) return;
			
			FieldInfo iOSAppIdField = foxConfigType.GetField("iOSAppId");
			int iOSAppId = 0;
			// TryParse leaves 0 on failure, so an empty or non-numeric id such as "abc" is sent as
			// 0 instead of throwing.
			Int32.TryParse(LANRENOData.Instance.foxIOSAppId, out iOSAppId);
			// Each field is written only if the config type declares it, so a config type lacking
			// a field still activates with that field's default.
			if (iOSAppIdField != null) {
				iOSAppIdField.SetValue(configObject, iOSAppId);
			}
			FieldInfo iOSAppKeyField = foxConfigType.GetField("iOSAppKey");
			string iOSAppKey = LANRENOData.Instance.foxIOSAppKey;
			if (iOSAppKeyField != null) {
				iOSAppKeyField.SetValue(configObject, iOSAppKey);
			}
			FieldInfo iOSAppSaltField = foxConfigType.GetField("iOSAppSalt");
			string iOSAppSalt = LANRENOData.Instance.foxIOSAppSalt;
			if (iOSAppSaltField != null) {
				iOSAppSaltField.SetValue(configObject, iOSAppSalt);
			}
			
			FieldInfo androidAppIdField = foxConfigType.GetField("androidAppId");
			int androidAppId = 0;
			Int32.TryParse(LANRENOData.Instance.foxAndroidAppId, out androidAppId);
			if (androidAppIdField != null) {
				androidAppIdField.SetValue(configObject, androidAppId);
			}
			FieldInfo androidAppKeyField = foxConfigType.GetField("androidAppKey");
			string androidAppKey = LANRENOData.Instance.foxAndroidAppKey;
			if (androidAppKeyField != null) {
				androidAppKeyField.SetValue(configObject, androidAppKey);
			}
			FieldInfo androidAppSaltField = foxConfigType.GetField("androidAppSalt");
			string androidAppSalt = LANRENOData.Instance.foxAndroidAppSalt;
			if (androidAppSaltField != null) {
				androidAppSaltField.SetValue(configObject, androidAppSalt);
			}
		
			FieldInfo isDebugField = foxConfigType.GetField("isDebug");
			bool isDebug = LANRENOData.Instance.debugOn;
			if (isDebugField != null) {
				isDebugField.SetValue(configObject, isDebug);
			}
			
			object[] activateParams = { configObject };
			MethodInfo activateMethod = foxType.GetMethod("activate");
			activateMethod.Invoke(null, activateParams);
			
			MethodInfo[] methods = foxType.GetMethods();
			// trackInstall is picked from all public methods by name and zero parameters, because
			// GetMethod by name alone throws AmbiguousMatchException when the name is overloaded.
			MethodInfo trackInstallMethod = methods.FirstOrDefault(method => (method.Name == "trackInstall" && method.GetParameters().Count() == 0));
			trackInstallMethod.Invoke(null, null);
		}
		
		public static void TrackSession() {
			if (foxType == null) return;
			
			MethodInfo method = foxType.GetMethod("trackSession");
			method.Invoke(null, null);
		}
		
		/// <summary>
		/// Sends a "Ftue" event whose only parameter is the step, stored as text.
		/// </summary>
		public static void LogFtue(int step) {
			if (foxType == null) return;
			
			Type foxEventType = Type.GetType("Cyz.FoxEvent");
			object foxEventObject = Activator.CreateInstance(foxEventType, new object[]{ "Ftue" });
			FieldInfo eventParamsField = foxEventType.GetField("eventParams");
			if (eventParamsField != null) {
				Dictionary<string,string> eventParams = new Dictionary<string, string>();
				// Concatenating with string.Empty turns the int into its decimal text, e.g. step 3
				// becomes "3", as the dictionary holds only strings.
				eventParams.Add("Step", string.Empty + step);
				eventParamsField.SetValue(foxEventObject, eventParams);
			}
			
			object[] parameterValues = { foxEventObject };
			MethodInfo method = foxType.GetMethod("trackEvent");
			method.Invoke(null, parameterValues);
		}
		
		public static void LogTutorialComplete() {
			if (foxType == null) return;
			
			Type foxEventType = Type.GetType("Cyz.FoxEvent");
			object foxEventObject = Activator.CreateInstance(foxEventType, new object[]{ "TutorialComplete" });
			
			object[] parameterValues = { foxEventObject };
			MethodInfo method = foxType.GetMethod("trackEvent");
			method.Invoke(null, parameterValues);
		}
		
		/// <summary>
		/// Sends a "Level" event with both values as text, e.g. (12, "boss") gives LevelType="boss"
		/// and Level="12".
		/// </summary>
		public static void LogLevel(int level, string levelType) {
			if (foxType == null) return;
			
			Type foxEventType = Type.GetType("Cyz.FoxEvent");
			object foxEventObject = Activator.CreateInstance(foxEventType, new object[]{ "Level" });
			FieldInfo eventParamsField = foxEventType.GetField("eventParams");
			if (eventParamsField != null) {
				Dictionary<string,string> eventParams = new Dictionary<string, string>();
				eventParams.Add("LevelType", levelType);
				eventParams.Add("Level", string.Empty + level);
				eventParamsField.SetValue(foxEventObject, eventParams);
			}
			
			object[] parameterValues = { foxEventObject };
			MethodInfo method = foxType.GetMethod("trackEvent");
			method.Invoke(null, parameterValues);
		}
		
		/// <summary>
		/// Sends a "Purchase" event with price, sku and currency, and a quantity that is always 1.
		/// </summary>
		public static void LogIapPurchase(string productId, float val, string currency) {
			if (foxType == null) return;
			
			Type foxEventType = Type.GetType("Cyz.FoxEvent");
			object foxEventObject = Activator.CreateInstance(foxEventType, new object[]{ "Purchase" });
			FieldInfo priceField = foxEventType.GetField("price");
			if (priceField != null) {
				// The float is widened to double, so 0.99f arrives as about 0.9900000095 instead
				// of exactly 0.99.
				priceField.SetValue(foxEventObject, (double)val);
			}
			FieldInfo skuField = foxEventType.GetField("sku");
			if (skuField != null) {
				skuField.SetValue(foxEventObject, productId);
			}
			FieldInfo currencyField = foxEventType.GetField("currency");
			if (currencyField != null) {
				currencyField.SetValue(foxEventObject, currency);
			}
			FieldInfo quantityField = foxEventType.GetField("quantity");
			int quantity = 1;
			if (quantityField != null) {
				quantityField.SetValue(foxEventObject, quantity);
			}
			
			object[] parameterValues = { foxEventObject };
			MethodInfo method = foxType.GetMethod("trackEvent");
			method.Invoke(null, parameterValues);
		}
	}
}
