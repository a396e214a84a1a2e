using System;

namespace LannotroSDK
{
    /// <summary>
    /// The common face of a payment SDK, as PaySDKManager drives it. Results come back as JSON
    /// strings {"code", "productId", "message"} through _payCallback.
    /// </summary>
    public abstract class PaySDKBase
    {
        public Action<string> _payCallback = null;

        public abstract void Init(string initStr);
        public abstract void Destroy();
        public abstract void Update();
        public abstract void SetObjectName(string objectName, string methodName);
        public abstract void Purchase(string productId, string devPayload);
        public abstract void RestorePurchases();
        public abstract void ConfirmPendingPurchase(string productId, string orderId);
    }
}
