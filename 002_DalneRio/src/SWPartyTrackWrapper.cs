/*
 * Starts a tracking library through reflection on partytrackType and reports purchases to it; a
 * null partytrackType makes both methods return at once. Init starts it with the Android id and
 * key from LANRENOData.Instance.
 */
using System;
using UnityEngine;
using System.Reflection;

namespace DalneRio {
	public class SWPartyTrackWrapper : MonoBehaviour {
		public static Type partytrackType = null;

		public static void Init() {
			if (partytrackType == null) return;
			
			int partytrackAppId = 0;
			string partytrackAppKey = "0";
			// An id that does not parse becomes 0.
			Int32.TryParse(LANRENOData.Instance.partytrackAndroidAppId, out partytrackAppId);
			partytrackAppKey = LANRENOData.Instance.partytrackAndroidAppKey;

			object[] parameters = { partytrackAppId, partytrackAppKey };
			MethodInfo method = partytrackType.GetMethod("start");
			method.Invoke(null, parameters);
			
			if (LANRENOData.Instance.debugOn) {
				MethodInfo openDebugInfoMethod = partytrackType.GetMethod("openDebugInfo");
				openDebugInfoMethod.Invoke(null, null);
			}
		}
		
		public static void LogIapPurchase(string productId, float val, string currency) {
			if (partytrackType == null) return;
			
			// Arguments are positional for sendPayment: product id, a fixed quantity of 1,
			// currency, then the price widened to double.
			object[] parameters = { productId, 1, currency, (double)val };
			MethodInfo method = partytrackType.GetMethod("sendPayment");
			method.Invoke(null, parameters);
		}
	}
}
