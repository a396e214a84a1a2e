using UnityEngine;
using System;
using System.Diagnostics;
using LitJson;

using DalneRio;
using LannotroSDK;

public class QSDKManager : MonoBehaviour
{
    private QSDKBase _lannotroSdk;
    private EPartnerCorp _partnerCorp;
    private static QSDKManager _instance = null;

    private static string _objectName;

    public static QSDKManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public int PartnerCorp
    {
        get
        {
            return (int)_partnerCorp;
        }
    }

    void Awake()
    {
        _instance = this;
        Init();
    }

    void OnDestroy()
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.Destroy();
        }

        _QSdkPermissionCallback = null;
        _QSdkCallback = null;

		_instance = null;
    }
    void Update()
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.Update();
        }
    }

    public void SetObjectName(string objectName)
    {
        _objectName = objectName;
        if(_lannotroSdk != null)
        {
            _lannotroSdk.SetObjectName(objectName, "OnQSdkCallback");
        }
    }

    private void Init()
    {
#if DEBUG_DRAW
        InitDebug();
#endif
        if (_lannotroSdk == null)
        {
            _lannotroSdk = DranonexManager.Instance;
            _partnerCorp = EPartnerCorp.Dranonex;
        }
        if (_lannotroSdk != null)
        {
            _lannotroSdk.Init();
            _lannotroSdk._QSdkCallback += OnQSdkCallback;
        }
    }
    public void DoLogin()
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.DoLogin();
        }
        else
        {
			_partnerCorp = EPartnerCorp.None;
        }
    }

    public void Logout()
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.Logout();
        }
    }

    public bool IsGuestMode()
    {
        if (_lannotroSdk != null)
        {
            return _lannotroSdk.IsGuestMode();
        }
        return false;
    }

    public bool SwitchUser(bool flag)
    {
        if (_lannotroSdk != null)
        {
            return _lannotroSdk.SwitchUser(flag);
        }
        return false;
    }

    public void BindUser()
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.BindUser();
        }
    }

    public string GetAccessToken()
    {
        if (_lannotroSdk != null)
        {
            return _lannotroSdk.GetAccessToken();
        }

        return string.Empty;
    }

    public string GetOpenId()
    {
        if (_lannotroSdk != null)
        {
            return _lannotroSdk.GetOpenId();
        }

        return string.Empty;
    }

    public string GetPf()
    {
        if (_lannotroSdk != null)
        {
            return _lannotroSdk.GetPf();
        }

        return string.Empty;
    }

    public string GetPfKey()
    {
        if (_lannotroSdk != null)
        {
            return _lannotroSdk.GetPfKey();
        }

        return string.Empty;
    }

    public string GetExtraInfo()
    {
        if (_lannotroSdk != null)
        {
            return _lannotroSdk.GetExtraInfo();
        }

        return string.Empty;
    }

    public void RequestPermission(string code)
    {
        AndroidJavaClass jcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject javaObj = jcUnity.GetStatic<AndroidJavaObject>("currentActivity");
        javaObj.Call("requestPermission", code, _objectName, "QSdkPermissionCallback");
        Debugger.Log("requestPermission in Q5MainActivity");
    }

    public bool CheckRecordPermission()
    {
        AndroidJavaClass jcUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject javaObj = jcUnity.GetStatic<AndroidJavaObject>("currentActivity");
        return javaObj.Call<bool>("checkRecordPermission");
    }

    /////// 数据统计 接口 start
    public void LogFtue(int step)
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.LogFtue(step);
        }
    }

    public void LogTutorialComplete()
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.LogTutorialComplete();
        }
    }

    public void LogLevel(int level, string levelType)
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.LogLevel(level, levelType);
        }
    }

    public void LogIapPurchase(string productId, float val, string currency, string receipt)
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.LogIapPurchase(productId, val, currency, receipt);
        }
    }

    public void LogViPurchase(string productId, float val, string currency, int qty, string tag)
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.LogViPurchase(productId, val, currency, qty, tag);
        }
    }
    /////// 数据统计 接口 end

    public void ShowFAQs(string jsonStr)
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.ShowFAQs(jsonStr);
        }
    }

    public void ShowConversation(string jsonStr)
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.ShowConversation(jsonStr);
        }
    }

    public void SetLanguage(string locale)
    {
        if (_lannotroSdk != null)
        {
            _lannotroSdk.SetLanguage(locale);
        }
    }

    public Action<string> _QSdkCallback = null;

    public void OnQSdkCallback(string jsonstr)
    {
        Debugger.Log("QSDKManager OnQSdkCallback jsonstr: " + jsonstr);
        SetDebugMsg("QSDKManager OnQSdkCallback jsonstr: " + jsonstr);
        if (_QSdkCallback != null)
        {
            _QSdkCallback(jsonstr);
        }
    }

    public Action _QSdkPermissionCallback = null;

    public void QSdkPermissionCallback(string jsonstr)
    {
        Debugger.Log("QSDKManager QSdkPermissionCallback jsonstr: " + jsonstr);
        SetDebugMsg("QSDKManager QSdkPermissionCallback jsonstr: " + jsonstr);
        if (_QSdkPermissionCallback != null)
        {
            _QSdkPermissionCallback();
        }
    }

    #region Debug
    private const string kBtn_login = "kBtn_login";
    private const string kBtn_bindUser = "kBtn_bindUser";
	private const string kBtn_permission = "kBtn_permission";
	private const string kBtn_checkRecordPermission = "kBtn_checkRecordPermission";

    [Conditional("DEBUG_DRAW")]
    public void SetDebugMsg(string msg)
    {
        DebugSDK.Ins.SetMsg(msg);
    }

    [Conditional("DEBUG_DRAW")]
    private void InitDebug()
    {
        DebugSDK.Ins.RegisterButtonAdapt(kBtn_login, "Dranonex登陆", (key) =>
            {
                SetDebugMsg("Dranonex登陆");
                DoLogin();
            });
        DebugSDK.Ins.RegisterButtonAdapt(kBtn_bindUser, "Dranonex用户", (key) =>
            {
                SetDebugMsg("Dranonex用户");
                BindUser();
            });
		DebugSDK.Ins.RegisterButtonAdapt(kBtn_permission, "动态权限", (key) =>
            {
                SetDebugMsg("动态权限申请");
				RequestPermission("1#2#3");
            });
		DebugSDK.Ins.RegisterButtonAdapt(kBtn_checkRecordPermission, "检查录音权限", (key) =>
            {
				SetDebugMsg("检查录音权限: " + CheckRecordPermission());
            });
    }
    #endregion
}
