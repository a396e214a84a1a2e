// Stand-in for the game's Android billing plug-in (its C# side, a LannotroSDK.PaySDKBase): a store of the products
// given at Init. It answers every purchase unpaid (code 2) unless a test's own call to AnswerPaid says otherwise;
// then the purchase is pending (code 1, message {"TransactionID", "Payload"}) until confirmed (code 3).
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;

public class GooglePlayBilling : LannotroSDK.PaySDKBase
{
    static bool s_answerPaid;
    static int s_nextOrder;
    static GooglePlayBilling() { Player.ResetHooks += () => s_answerPaid = false; }

    /// <summary>For tests only: whether the store takes the payment.</summary>
    public static void AnswerPaid(bool paid) { s_answerPaid = paid; }

    readonly HashSet<string> _products = new HashSet<string>();
    readonly Dictionary<string, string> _pending = new Dictionary<string, string>();
    string _objectName, _methodName;

    public override void Init(string initStr)
    {
        foreach (JsonData id in JsonMapper.ToObject(initStr)) _products.Add((string)id);
    }

    public override void Destroy() { }
    public override void Update() { }
    public override void SetObjectName(string objectName, string methodName) { _objectName = objectName; _methodName = methodName; }

    public override void Purchase(string productId, string devPayload)
    {
        if (!_products.Contains(productId)) { Answer(2, productId, "item unavailable"); return; }
        if (!s_answerPaid) { Answer(2, productId, "payment declined"); return; }
        string orderId = "GPA." + (++s_nextOrder).ToString("0000");
        JsonData msg = new JsonData();
        msg["TransactionID"] = orderId;
        msg["Payload"] = devPayload;
        _pending[orderId] = productId;
        Answer(1, productId, msg.ToJson());
    }

    public override void RestorePurchases()
    {
        foreach (var p in _pending.ToArray())
        {
            JsonData msg = new JsonData();
            msg["TransactionID"] = p.Key;
            Answer(1, p.Value, msg.ToJson());
        }
    }

    public override void ConfirmPendingPurchase(string productId, string orderId)
    {
        if (orderId != null && _pending.TryGetValue(orderId, out var pid) && pid == productId)
        {
            _pending.Remove(orderId);
            Answer(3, productId, orderId);
        }
        else Answer(2, productId, "no pending purchase " + orderId);
    }

    void Answer(int code, string productId, string message)
    {
        JsonData data = new JsonData();
        data["code"] = code;
        data["productId"] = productId;
        data["message"] = message;
        if (_payCallback != null) _payCallback(data.ToJson());
    }
}
