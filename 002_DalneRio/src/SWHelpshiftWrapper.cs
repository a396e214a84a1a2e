/*
 * Drives a library with FAQ and conversation screens through reflection on the type stored in
 * helpshiftType; while that type is null each public method returns immediately. Every call first
 * fetches the library's singleton through the static getInstance and then invokes an instance
 * method on it. ShowFAQs and ShowConversation push a metadata dictionary with updateMetaData
 * before opening their screen, so each opening carries the current account id and any player
 * details given.
 */
using System;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
using System.Linq;

namespace DalneRio {
	public class SWHelpshiftWrapper {
		public static Type helpshiftType = null;
		public static string helpshiftAppKey = null;
		public static string helpshiftDomainName = null;
		public static string helpshiftAndroidAppId = null;
		public static string helpshiftIOSAppId = null;
		
		/// <summary>
		/// Optional player details copied field by field into the metadata dictionary under
		/// snake_case keys, e.g. userVIPLevel goes to "user_vip_level"; null fields are passed on
		/// as null values.
		/// </summary>
		public sealed class UserMeta {
			public string serverId;
			public string userId;
			public string userName;
			public string userLevel;
			public string userVIPLevel;
			public string userCreationDate;
			public string userGuildName;
		}
		
		public static void Init() {
			if (helpshiftType == null) return;
			
			MethodInfo getInstanceMethod = helpshiftType.GetMethod("getInstance");
			object helpshiftInstance = getInstanceMethod.Invoke(null, null);
			
			MethodInfo[] methods = helpshiftType.GetMethods();
			// install, like showFAQs and showConversation below, is chosen by name and zero
			// parameters so overloads with arguments are skipped and GetMethod does not hit an
			// ambiguous match.
			MethodInfo installMethod = methods.FirstOrDefault(method => (method.Name == "install" && method.GetParameters().Count() == 0));
			installMethod.Invoke(helpshiftInstance, null);
		}
		
		public static void ShowFAQs(UserMeta metaData) {
			if (helpshiftType == null) return;
			
			MethodInfo getInstanceMethod = helpshiftType.GetMethod("getInstance");
			object helpshiftInstance = getInstanceMethod.Invoke(null, null);
			
			MethodInfo updateMetaDataMethod = helpshiftType.GetMethod("updateMetaData");
			Dictionary<string, object> dict = new Dictionary<string, object>();
			// The account id is always sent, read from PlayerPrefs; Unity returns an empty string
			// when that key has never been saved.
			dict["6w_account_id"] = PlayerPrefs.GetString("6wUserId");
			// With null metaData the dictionary holds only the account id.
			if (metaData != null) {
				dict["server_id"] = metaData.serverId;
				dict["user_id"] = metaData.userId;
				dict["user_name"] = metaData.userName;
				dict["user_level"] = metaData.userLevel;
				dict["user_vip_level"] = metaData.userVIPLevel;
				dict["user_creation_date"] = metaData.userCreationDate;
				dict["user_guild_name"] = metaData.userGuildName;
			}
			object[] dictParams = { dict };
			// The whole dictionary is passed as the single argument of updateMetaData, and this
			// happens before the screen method is invoked.
			updateMetaDataMethod.Invoke(helpshiftInstance, dictParams);
			
			MethodInfo[] methods = helpshiftType.GetMethods();
			MethodInfo showFAQsMethod = methods.FirstOrDefault(method => (method.Name == "showFAQs" && method.GetParameters().Count() == 0));
			showFAQsMethod.Invoke(helpshiftInstance, null);
		}
		
		/// <summary>
		/// Same metadata steps as ShowFAQs, then opens the zero-argument showConversation instead.
		/// </summary>
		public static void ShowConversation(UserMeta metaData) {
			if (helpshiftType == null) return;
			
			MethodInfo getInstanceMethod = helpshiftType.GetMethod("getInstance");
			object helpshiftInstance = getInstanceMethod.Invoke(null, null);
			
			MethodInfo updateMetaDataMethod = helpshiftType.GetMethod("updateMetaData");
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict["6w_account_id"] = PlayerPrefs.GetString("6wUserId");
			if (metaData != null) {
				dict["server_id"] = metaData.serverId;
				dict["user_id"] = metaData.userId;
				dict["user_name"] = metaData.userName;
				dict["user_level"] = metaData.userLevel;
				dict["user_vip_level"] = metaData.userVIPLevel;
				dict["user_creation_date"] = metaData.userCreationDate;
				dict["user_guild_name"] = metaData.userGuildName;
			}
			object[] dictParams = { dict };
			updateMetaDataMethod.Invoke(helpshiftInstance, dictParams);
			
			MethodInfo[] methods = helpshiftType.GetMethods();
			MethodInfo showConversationMethod = methods.FirstOrDefault(method => (method.Name == "showConversation" && method.GetParameters().Count() == 0));
			showConversationMethod.Invoke(helpshiftInstance, null);
		}
		
		public static void SetSDKLanguage(string locale) {
			if (helpshiftType == null) return;
			
			MethodInfo getInstanceMethod = helpshiftType.GetMethod("getInstance");
			object helpshiftInstance = getInstanceMethod.Invoke(null, null);
			
			// The locale string is passed through unchanged; no validation happens here.
			MethodInfo setSDKLanguageMethod = helpshiftType.GetMethod("setSDKLanguage");
			object[] localeParams = { locale };
			setSDKLanguageMethod.Invoke(helpshiftInstance, localeParams);
		}
		
		public static void RegisterDeviceToken(string token) {
			if (helpshiftType == null) return;
			
			MethodInfo getInstanceMethod = helpshiftType.GetMethod("getInstance");
			object helpshiftInstance = getInstanceMethod.Invoke(null, null);
			
			MethodInfo registerDeviceTokenMethod = helpshiftType.GetMethod("registerDeviceToken");
			object[] tokenParams = { token };
			// The token is forwarded as is to the singleton's registerDeviceToken.
			registerDeviceTokenMethod.Invoke(helpshiftInstance, tokenParams);
		}
	}
}
