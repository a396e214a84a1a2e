/*
 * Drives the Adjust SDK only through reflection: adjustType is assigned elsewhere, and while it is
 * null, Init, LogEvent, LogRevenue and SetDeviceToken do nothing. Init builds an AdjustConfig from
 * LANRENOData settings, applies four setters and passes the config to the static start method. The
 * logging methods create an AdjustEvent from a token and hand it to trackEvent. If building the
 * config or the event throws, the exception is discarded and the call ends without reaching the
 * SDK.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace DalneRio {
	public sealed class SWAdjustWrapper {

		public SWAdjustWrapper(){}

		public static Type adjustType;
		public static Type editorType;

		public static void SetEditorType(){
			// Keeps the first type whose simple name is AdjustEditor; if none matches, editorType
			// keeps its previous value.
			Type[] types = LANRENOCore.GetAllSubTypes();
			foreach(Type type in types){
				if(type.Name == "AdjustEditor"){
					editorType = type;
					break;
				}
			}
		}

		public static void DisableAdjustEditor(){
		}

		public static void ResetAdjustEditor(){
		}

		public static void Init(){
			if(adjustType != null){
				// The name has no assembly part, so Type.GetType looks only in the calling
				// assembly and mscorlib.
				var configType = Type.GetType("com.adjust.sdk.AdjustConfig");
				object config = null;
				try{
					// The arguments are the app token, then 0 in sandbox mode or 1 otherwise, then
					// false.
					config = Activator.CreateInstance(configType, new object[]{
						LANRENOData.Instance.adjustAppToken, LANRENOData.Instance.adjustSandboxMode ? 0 : 1, false});
				}catch(Exception e){}

				if(config != null){
					// LogLevel
					int logLevel = LANRENOData.Instance.debugOn ? 3 : 4;
					var setLogLevelObj = new object[]{
						logLevel
					};
					MethodInfo setLogLevelMethod = configType.GetMethod("setLogLevel");
					setLogLevelMethod.Invoke(config, setLogLevelObj);

					// SetSendInBackground 
					var setSendInBackgroundObj = new object[]{
						false
					};
					MethodInfo setSendInBackgroundMethod = configType.GetMethod("setSendInBackground");
					setSendInBackgroundMethod.Invoke(config, setSendInBackgroundObj);

					// SetEventBufferingEnabled
					var setEventBufferingEnabledObj = new object[]{
						false
					};
					MethodInfo setEventBufferingEnabledMethod = configType.GetMethod("setEventBufferingEnabled");
					setEventBufferingEnabledMethod.Invoke(config, setEventBufferingEnabledObj);

					// SetLaunchDeferredDeeplink
					var setLaunchDeferredDeeplinkObj = new object[]{
						true
					};
					MethodInfo setLaunchDeferredDeeplinkMethod = configType.GetMethod("setLaunchDeferredDeeplink");
					setLaunchDeferredDeeplinkMethod.Invoke(config, setLaunchDeferredDeeplinkObj);

					var startObject = new object[]{
						config
					};
					// Invoked with a null target because start is static, and only after the
					// setters above, so it receives the fully configured object.
					MethodInfo startMethod = adjustType.GetMethod("start");
					startMethod.Invoke(null, startObject);
				}
			}
		}

		public static void LogEvent(string token){
			if(adjustType != null){
				LANRENODebug.Log("SWAdjustWrapper LogEvent: " + token);
				var adjustEventType = Type.GetType("com.adjust.sdk.AdjustEvent");
				object adjustEvent = null;
				try{
					adjustEvent = Activator.CreateInstance(adjustEventType, new object[]{ token });	
				}catch(Exception e){}

				if(adjustEvent != null){
					var trackEventObj = new object[]{ adjustEvent };
					MethodInfo trackEventMethod = adjustType.GetMethod("trackEvent");
					trackEventMethod.Invoke(null, trackEventObj);
				}
			}
		}

		public static void LogRevenue(string token, float val, string currency){
			if(adjustType != null){
				LANRENODebug.Log("SWAdjustWrapper LogRevenue: " + token + ", " + val + ", " + currency);
				var adjustEventType = Type.GetType("com.adjust.sdk.AdjustEvent");
				object adjustEvent = null;
				try{
					adjustEvent = Activator.CreateInstance(adjustEventType, new object[]{ token });	
				}catch(Exception e){}

				if(adjustEvent != null){
					// The float is widened to double before the call; 4.99f, for example, arrives
					// as 4.989999771118164.
					var setRevenueObj = new object[]{
						(double)val, currency
					};
					MethodInfo setRevenueMethod = adjustEventType.GetMethod("setRevenue");
					setRevenueMethod.Invoke(adjustEvent, setRevenueObj);

					var trackEventObj = new object[]{ adjustEvent };
					MethodInfo trackEventMethod = adjustType.GetMethod("trackEvent");
					trackEventMethod.Invoke(null, trackEventObj);
				}
			}
		}

		public static void SetDeviceToken(string token){
			if(adjustType != null){
				var setPushTokenObj = new object[]{
					token
				};
				// Forwards the token unchanged to the static setDeviceToken.
				MethodInfo setPushTokenMethod = adjustType.GetMethod("setDeviceToken");
				setPushTokenMethod.Invoke(null, setPushTokenObj);
			}
		}
	}
}
