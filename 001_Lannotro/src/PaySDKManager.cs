/*
 * Wraps a billing backend in a MonoBehaviour singleton: Awake publishes Instance and, only when
 * DEBUG_DRAW is defined, registers test buttons. The backend exists only after the private Init,
 * which here is reached from the init test button, so Purchase, RestorePurchases,
 * ConfirmPendingPurchase, Update and OnDestroy do nothing before then. SDK results arrive as JSON
 * in OnPaySdkCallback, which hands them to _payCallback and then confirms code 1 purchases.
 */
using UnityEngine;
using System;
using LitJson;
using System.Diagnostics;

public class PaySDKManager : MonoBehaviour
{
    private LannotroSDK.PaySDKBase _paySdk;
    private static PaySDKManager _instance = null;

    private static string _objectName;

    public static PaySDKManager Instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
        InitDebug();
    }

    void OnDestroy()
    {
        if (_paySdk != null)
        {
            _paySdk.Destroy();
        }
    }
    void Update()
    {
        if (_paySdk != null)
        {
            _paySdk.Update();
        }
    }

    /// <summary>
    /// Before Init the name is only kept in _objectName, and Init does not forward it to the SDK.
    /// </summary>
    public void SetObjectName(string objectName)
    {
        _objectName = objectName;
        if(_paySdk != null)
        {
            _paySdk.SetObjectName(objectName, "OnPaySdkCallback");
        }
    }

    /// <summary>
    /// Creates the Google Play billing backend only on the first call, but runs Init and subscribes
    /// OnPaySdkCallback on every call, so after a second call each SDK callback runs the handler
    /// twice.
    /// </summary>
    private void Init(string initStr)
    {
        if (_paySdk == null)
        {
            _paySdk = new GooglePlayBilling();
        }
        if (_paySdk != null)
        {
            _paySdk.Init(initStr);
			_paySdk._payCallback += OnPaySdkCallback;
        }
    }

    public void Purchase(string productId, string devPayload)
    {
        if (_paySdk != null)
        {
            _paySdk.Purchase(productId, devPayload);
        }
    }

    public void RestorePurchases()
    {
        if (_paySdk != null)
        {
            _paySdk.RestorePurchases();
        }
    }

    public void ConfirmPendingPurchase(string productId, string orderId)
    {
        if (_paySdk != null)
        {
            _paySdk.ConfirmPendingPurchase(productId, orderId);
        }
    }

    public Action<string> _payCallback = null;

    public void OnPaySdkCallback(string jsonstr)
    {        
        SetDebugMsg("OnPaySdkCallback: jsonstr is (" + jsonstr +")");
        if (_payCallback != null)
        {
            _payCallback(jsonstr);
        }
		// Parsing happens after _payCallback has run, so subscribers still get the raw JSON even
		// when it is malformed and throws here.
		JsonData jsonObj = JsonMapper.ToObject(jsonstr);
		int code = (int)jsonObj["code"];
		string productId = (string)jsonObj["productId"];
		string message = (string)jsonObj["message"];

		switch(code)
		{
			case 1:
				{
					// For code 1 the message field is itself JSON text; for example, message
					// {"TransactionID":"t9"} with productId p leads to ConfirmPendingPurchase(p,
					// "t9").
					JsonData msgJsonObj = JsonMapper.ToObject(message);
					string transactionId = (string)msgJsonObj["TransactionID"];
					ConfirmPendingPurchase(productId, transactionId);
				}
				break;
			case 2:
			case 3:				
			default:
				break;
		}
    }

	#region Debug
	private const string kBtn_init = "kBtn_init";
	private const string kBtn_purchase = "kBtn_purchase";
	private const string kBtn_confirm = "kBtn_confirm";

	/// <summary>
	/// With DEBUG_DRAW undefined, the compiler drops every call to this method, including
	/// evaluation of its argument, such as the concatenation in OnPaySdkCallback.
	/// </summary>
	[Conditional("DEBUG_DRAW")]
	public void SetDebugMsg(string msg){
        DebugSDK.Ins.SetMsg(msg);
	}


	[Conditional("DEBUG_DRAW")]
	private void InitDebug(){
		DebugSDK.Ins.RegisterButtonAdapt(kBtn_init, "IAP初始化", (key) =>{
            PaySDKManager.Instance.SetDebugMsg("IAP初始化");
            JsonData productIds = new JsonData();
            productIds.Add("com.dranonex.dkk.gp.600zs");
            productIds.Add("com.dranonex.dkk.gp.300zs");
            Init(productIds.ToJson());
		});
		
		DebugSDK.Ins.RegisterButtonAdapt(kBtn_purchase, "IAP支付", (key) =>{
			PaySDKManager.Instance.SetDebugMsg("IAP支付");

			string productId = null;
			string devPayload = null;
			productId = "com.dranonex.dkk.gp.600zs";
			devPayload = "123456";
			Purchase(productId, devPayload);
		});

		DebugSDK.Ins.RegisterButtonAdapt(kBtn_confirm, "IAP确认", (key) =>{
            PaySDKManager.Instance.SetDebugMsg("IAP确认");
            ConfirmPendingPurchase("com.dranonex.dkk.gp.600zs", "123456");
		});
		
	}
	#endregion
}
