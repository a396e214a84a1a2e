using System;
using System.Linq;
using UnityEngine;

namespace DalneRio
{
    /// <summary>
    /// Shared helpers of the SDK: device identifiers, time stamps, JSON field reads, the Android
    /// activity and the purchase verification answer.
    /// </summary>
    public static class LANRENOCore
    {
        private const string swGUDID = "6wGUDID";

        /// <summary>
        /// Seconds since the last heartbeat; LANRENO sends one every 120 seconds of a login.
        /// </summary>
        public static float heartbeatTimer = 0f;

        public static AndroidJavaObject currentActivity
        {
            get
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }

        public static Type[] GetAllSubTypes()
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
            }).ToArray();
        }

        public static string GetDeviceType()
        {
            return "android";
        }

        /// <summary>
        /// This install's own id, made once and kept in PlayerPrefs.
        /// </summary>
        public static string GetGUDID()
        {
            string gudid = PlayerPrefs.GetString(swGUDID);
            if (string.IsNullOrEmpty(gudid))
            {
                gudid = Guid.NewGuid().ToString();
                PlayerPrefs.SetString(swGUDID, gudid);
            }
            return gudid;
        }

        public static string GetUDID()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        /// <summary>
        /// The Android id, read from the device's settings.
        /// </summary>
        public static string GetVID()
        {
            AndroidJavaObject resolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
            return secure.CallStatic<string>("getString", resolver, "android_id") ?? string.Empty;
        }

        /// <summary>
        /// The advertising id from Google Play services; empty when it cannot be read.
        /// </summary>
        public static string GetADID()
        {
            AndroidJavaClass client = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient");
            AndroidJavaObject info = client.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", currentActivity);
            if (info == null)
            {
                return string.Empty;
            }
            return info.Call<string>("getId") ?? string.Empty;
        }

        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static long GetCurrentTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        /// <summary>
        /// A required field that is missing throws; an optional one gives null. A number is
        /// returned as its text.
        /// </summary>
        public static string JsonParseString(JSONObject json, string key, bool required = true)
        {
            JSONObject field = json[key];
            if (field == null || field.IsNull)
            {
                if (required)
                {
                    throw new Exception("JsonParseString: missing " + key);
                }
                return null;
            }
            if (field.IsNumber)
            {
                return field.i.ToString();
            }
            return field.str;
        }

        /// <summary>
        /// Reads a number, or a string holding one. A missing optional field gives 0.
        /// </summary>
        public static ulong JsonParseUlong(JSONObject json, string key, bool required = true)
        {
            string s = JsonParseString(json, key, required);
            if (s == null)
            {
                return 0;
            }
            return ulong.Parse(s);
        }

        public static int JsonParseInt(JSONObject json, string key, bool required = true)
        {
            string s = JsonParseString(json, key, required);
            if (s == null)
            {
                return 0;
            }
            return int.Parse(s);
        }

        /// <summary>
        /// The payment server answers {"status": 1, "product_id": ...} for a valid receipt. Any
        /// error, other status or other product is a failed verification.
        /// </summary>
        public static bool VerifyPurchaseParseResult(string productId, WWW www)
        {
            if (!string.IsNullOrEmpty(www.error))
            {
                LANRENODebug.LogError("LANRENO Verify Purchase Error: " + www.error);
                return false;
            }
            LANRENODebug.Log("LANRENO Verify Purchase Response: " + www.text);
            try
            {
                JSONObject json = new JSONObject(www.text, -2, false, false);
                return JsonParseInt(json, "status") == 1 && JsonParseString(json, "product_id") == productId;
            }
            catch (Exception e)
            {
                LANRENODebug.LogError("LANRENO Verify Purchase Error: " + e.Message);
                return false;
            }
        }
    }
}
