/*
 * Verifies store purchases with a payment server and pulls the receipt and signature out of a
 * receipt string. Both VerifyPurchase coroutines post the same form of receipt, app id and
 * signature, then wait until the request completes and pass the product id and response to
 * LANRENOCore.VerifyPurchaseParseResult. One reports through a callback; the other writes into a
 * VerifyResult that the caller keeps. The two Get methods parse two JSON levels: the outer Payload
 * string, then that string's json or signature field.
 */
using UnityEngine;
using System.Collections;
using System;

namespace DalneRio
{
    public sealed class SWIapManager : MonoBehaviour
    {
        /// <summary>
        /// Result holder for the second VerifyPurchase. An iterator cannot take an out parameter,
        /// so the caller keeps this object and reads val after the coroutine ends; val is false
        /// until then.
        /// </summary>
        public class VerifyResult
        {
            public bool val;
            public VerifyResult() { this.val = false; }
        }

        //--------------------------------------------------
        #region Constants
        //--------------------------------------------------

        private const string paymentAuthenticationServerURL = "https://payval-mobile.game-platform.example";

        #endregion

        //--------------------------------------------------
        #region Behavior Functions
        //--------------------------------------------------

        public static IEnumerator VerifyPurchase(string productId, string receipt, string signature, Action<bool> callback)
        {
            string appId = LANRENOData.Instance.swAndroidAppId;
            string targetUrl = SWIapManager.paymentAuthenticationServerURL + "/gp_verify.php";

            LANRENODebug.Log("LANRENO Verify Purchase");

            WWWForm wf = new WWWForm();
            wf.AddField("receipt", receipt);
            wf.AddField("appid", appId);
            wf.AddField("signature", signature);
            WWW www = new WWW(targetUrl, wf);

            // Polls once per frame until the request is done, whether it succeeded or failed.
            while (!www.isDone) {
                yield return null;
            }
            // The callback is called exactly once and must not be null, since invoking a null
            // delegate throws.
            callback(LANRENOCore.VerifyPurchaseParseResult(productId, www));
            yield break;
        }

        public static IEnumerator VerifyPurchase(string productId, string receipt, string signature, VerifyResult ret)
        {
            string appId = LANRENOData.Instance.swAndroidAppId;
            string targetUrl = SWIapManager.paymentAuthenticationServerURL + "/gp_verify.php";

            LANRENODebug.Log("LANRENO Verify Purchase");

            WWWForm wf = new WWWForm();
            wf.AddField("receipt", receipt);
            wf.AddField("appid", appId);
            wf.AddField("signature", signature);
            WWW www = new WWW(targetUrl, wf);

            while (!www.isDone) {
                yield return null;
            }
            // The caller reads ret.val once the coroutine has finished.
            ret.val = LANRENOCore.VerifyPurchaseParseResult(productId, www);
            yield break;
        }

        /// <summary>
        /// Payload is itself a JSON string, so it is parsed a second time to read json. An
        /// exception at either level leaves the result empty, and the inner and outer catch blocks
        /// log which level failed.
        /// </summary>
        public static string GetTransactionReceipt(string unityProductReceipt)
        {
            string result = string.Empty;
            // Get original receipt from Payload
            try {
                JSONObject jsonReceipt = new JSONObject(unityProductReceipt, -2, false, false);
                string payload = LANRENOCore.JsonParseString(jsonReceipt, "Payload");
                try {
                    JSONObject jsonPayload = new JSONObject(payload, -2, false, false);
                    result = LANRENOCore.JsonParseString(jsonPayload, "json");
                }
                catch (Exception) {
                    LANRENODebug.LogError("LANRENO GetTransactionReceipt Error: Missing json in Payload");
                }
            }
            catch (Exception) {
                LANRENODebug.LogError("LANRENO GetTransactionReceipt Error: Missing Payload");
            }
            return result;
        }

        /// <summary>
        /// Same two-level parse as GetTransactionReceipt, but it returns the Payload's signature
        /// field.
        /// </summary>
        public static string GetTransactionSignature(string unityProductReceipt)
        {
            string result = string.Empty;
            // Get original signature from Payload
            try {
                JSONObject jsonReceipt = new JSONObject(unityProductReceipt, -2, false, false);
                string payload = LANRENOCore.JsonParseString(jsonReceipt, "Payload");
                try {
                    JSONObject jsonPayload = new JSONObject(payload, -2, false, false);
                    result = LANRENOCore.JsonParseString(jsonPayload, "signature");
                }
                catch {
                    LANRENODebug.LogError("LANRENO GetTransactionReceipt Error: Missing signature in Payload");
                }
            }
            catch (Exception) {
                LANRENODebug.LogError("LANRENO GetTransactionReceipt Error: Missing Payload");
            }
            return result;
        }

        #endregion
    }
}
