/*
 * Initialises the Facebook SDK and logs game events through reflection on fbType, which is
 * assigned elsewhere; each method does nothing while fbType is null. Init passes FBInitCallback as
 * the SDK's InitDelegate, and the callback calls ActivateApp when the SDK invokes it. Event
 * methods build a string-to-object parameter dictionary and call LogAppEvent, or LogPurchase for
 * purchases.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace DalneRio {
	public class SWFacebookWrapper {

		public SWFacebookWrapper(){}

		public static Type fbType;

		public static string fbAppName;
		public static string fbAppId;
		public static string fbClientToken;

		public static void FBInitCallback(){
			if(fbType != null){
				MethodInfo activateAppMethod = fbType.GetMethod("ActivateApp");
				activateAppMethod.Invoke(null, null);
			}
		}

		public static void Init(){
			if(fbType != null){
				// multiple mathched specify signature
				MethodInfo[] methods = fbType.GetMethods();
				// Chosen by parameter count because Init is overloaded; the three-parameter form
				// takes the init callback first, and the other two arguments are passed as null.
				MethodInfo methodInit =
					methods.FirstOrDefault(method => method.Name == "Init"
						&& method.GetParameters().Count() == 3);
				
				// Resolved by assembly-qualified name, so the type is found in the Facebook.Unity
				// assembly. The delegate is bound to the static FBInitCallback by name, so
				// renaming that method breaks Init.
				Type delegateType = Type.GetType("Facebook.Unity.InitDelegate,Facebook.Unity");
				Type wrapperType = typeof(SWFacebookWrapper);
				Delegate custom = Delegate.CreateDelegate(delegateType, wrapperType, "FBInitCallback");

				var initParams = new object[]{
					custom, null, null
				};
				methodInit.Invoke(null, initParams);
			}
		}

		public static void LogFtue(int step){
			if(fbType != null){
				Dictionary<string, object> parameters = new Dictionary<string, object>(){
					{"fb_content_id", "" + step},
					{"fb_success", "1"}
				};

				var logEventObj = new object[]{
					"fb_ftue", null, parameters
				};

				MethodInfo logEventMethod = fbType.GetMethod("LogAppEvent");
				logEventMethod.Invoke(null, logEventObj);
			}
		}

		public static void LogTutorialComplete(){
			if(fbType != null){
				Dictionary<string, object> parameters = new Dictionary<string, object>(){
					{"fb_content_type", "tc"},
					{"fb_success", "1"}
				};

				var logEventObj = new object[]{
					"fb_mobile_tutorial_completion", null, parameters
				};

				MethodInfo logEventMethod = fbType.GetMethod("LogAppEvent");
				logEventMethod.Invoke(null, logEventObj);
			}
		}

		public static void LogLevel(int level, string levelType){
			if(fbType != null){
				Dictionary<string, object> parameters = new Dictionary<string, object>(){
					{"fb_content_type", levelType},
					{"fb_level", "" + level},
					{"fb_success", "1"}
				};

				var logEventObj = new object[]{
					"fb_mobile_level_achieved", null, parameters
				};

				MethodInfo logEventMethod = fbType.GetMethod("LogAppEvent");
				logEventMethod.Invoke(null, logEventObj);

			}
		}

		public static void LogIapPurchase(string productId, float val, string currency){
			if(fbType != null){
				Dictionary<string, object> parameters = new Dictionary<string, object>(){
					{"fb_content_type", productId},
					{"fb_success", "1"}
				};

				// LogPurchase takes the amount first and receives the float without conversion;
				// the product id travels only as fb_content_type in the parameters.
				var logEventObj = new object[]{
					val, currency, parameters
				};

				MethodInfo logEventMethod = fbType.GetMethod("LogPurchase");
				logEventMethod.Invoke(null, logEventObj);
			}
		}
	}
}
