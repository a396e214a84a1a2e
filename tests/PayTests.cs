using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// Purchases through PaySDKManager and the billing plug-in stand-in, driven from the debug console's SDK tab as
/// the code wires it; and the sign-in manager's permission request answered by the Java side.
/// </summary>
public class PayTests
{
    [Fact]
    public void PurchaseComesBackUnpaidUnlessTheStoreTakesThePayment()
    {
        Game.Boot();
        Assert.True(Player.RunUntil(() => PaySDKManager.Instance != null, 10));
        var answers = new List<JsonData>();
        PaySDKManager.Instance._payCallback = json => answers.Add(JsonMapper.ToObject(json));
        // Before the store is set up a purchase goes nowhere.
        PaySDKManager.Instance.Purchase("com.dranonex.dkk.gp.600zs", "1");
        Assert.Empty(answers);

        ConsoleTests.Press("Show|Esc");
        ConsoleTests.Press("SDK_Tool|");
        ConsoleTests.Press("IAP初始化");
        ConsoleTests.Press("IAP支付");
        Assert.Equal(2, (int)answers.Single()["code"]);
        Assert.Equal("com.dranonex.dkk.gp.600zs", (string)answers[0]["productId"]);
        PaySDKManager.Instance.Purchase("com.other.item", "2");
        Assert.Equal(2, (int)answers[1]["code"]);

        // The test's own call: the store takes the payment; the manager confirms the pending order.
        GooglePlayBilling.AnswerPaid(true);
        ConsoleTests.Press("IAP支付");
        Assert.Equal(1, (int)answers[2]["code"]);
        string order = (string)JsonMapper.ToObject((string)answers[2]["message"])["TransactionID"];
        Assert.Equal(3, (int)answers[3]["code"]);
        Assert.Equal(order, (string)answers[3]["message"]);
        // Nothing is pending any more: confirming again is refused.
        ConsoleTests.Press("IAP确认");
        Assert.Equal(2, (int)answers[4]["code"]);
    }

    [Fact]
    public void PermissionRequestIsAnsweredThroughTheObjectName()
    {
        Game.Boot();
        Assert.True(Player.RunUntil(() => QSDKManager.Instance != null, 10));
        QSDKManager sdk = QSDKManager.Instance;
        int answered = 0;
        sdk._QSdkPermissionCallback = () => answered++;
        sdk.SetObjectName(sdk.gameObject.name);
        sdk.RequestPermission("1#2#3");
        Assert.Contains("android.app.Activity.requestPermission(1#2#3, GameManager, QSdkPermissionCallback)", AndroidJavaObject.CallLog);
        JavaUnityPlayer.UnitySendMessage("GameManager", "QSdkPermissionCallback", "{\"1\":true}");
        Assert.Equal(1, answered);
        Assert.False(sdk.CheckRecordPermission());
    }
}
