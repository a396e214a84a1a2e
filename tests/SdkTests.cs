/*
 * Checks the SDK layer against the local servers owned by a SignInTests instance. Each test starts
 * the game with chosen prefs and triggers SDK calls. It then waits for the requests the servers
 * recorded or the calls logged by the vendor SDK classes. SignedIn is the shared step: it adds a
 * guest account, stores its token before start, logs in, and waits for the login event and the
 * first tracking request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalneRio;
using UnityEngine;
using Xunit;

/// <summary>
/// The SDK layer's other jobs: cross-promotion, REST tracking, analytics fan-out to the vendor SDK stand-ins,
/// receipt verification and the help desk.
/// </summary>
public class SdkTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new test class instance per test, so each test gets its own SignInTests with
    /// fresh servers and event list.
    /// </summary>
    readonly SignInTests _s = new SignInTests();
    public void Dispose() { _s.Dispose(); }

    void SignedIn()
    {
        var account = _s.Servers.AddAccount("guest");
        // The token is stored through Start's callback, so the login that follows finds the
        // account the server issued.
        _s.Start(() => PlayerPrefs.SetString("6wAccessToken", account.token));
        QSDKManager.Instance.DoLogin();
        SignInTests.Wait(() => _s.Events.Count == 1);
        // Waiting for exactly one tracking request gives the later counts a known baseline.
        SignInTests.Wait(() => _s.Servers.RequestsTo("/trk/rest.php").Count == 1);
    }

    [Fact]
    public void CrossPromotionIsAskedForAfterThreeHoursAndShown()
    {
        // The JSON carries escaped sequences for a character and for slashes, and the dialog call
        // is expected with them resolved.
        _s.Servers.Promotion = "{\"status\":\"1\",\"name\":\"\\\\u65b0 Quest\",\"message\":\"Try it\",\"url\":\"https:\\\\/\\\\/store.example\\\\/app\",\"deeplink\":\"quest:\\\\/\\\\/open\"}";
        // The last prompt is set four hours back, past the three-hour gap, so a request is made.
        _s.Start(() => PlayerPrefs.SetString("6wXSellTimestamp", (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 4 * 3600).ToString()));
        SignInTests.Wait(() => AndroidJavaObject.CallLog.Any(c => c.Contains("showXSellDialogPopup")));
        Assert.Contains("com.dranonex.sdk.XSellManager.showXSellDialogPopup(\u65b0 Quest, Try it, https://store.example/app, quest://open)", AndroidJavaObject.CallLog);
        Assert.Equal("/prompt.php?client=android&appid=YOUR_SW_ANDROID_APP_ID", _s.Servers.RequestsTo("/prompt.php").Single());

        // Within three hours of the last prompt, or on the first session, nothing is asked.
        foreach (string last in new[] { (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 3600).ToString(), null })
        {
            // Earlier requests are cleared so that only this start's requests are counted.
            _s.Servers.Requests.Clear();
            _s.Start(() => { if (last != null) PlayerPrefs.SetString("6wXSellTimestamp", last); });
            Player.RunFrames(30);
            Assert.Empty(_s.Servers.RequestsTo("/prompt.php"));
            Assert.NotEqual("", PlayerPrefs.GetString("6wXSellTimestamp"));
        }
    }

    [Fact]
    public void TrackingUrlsAreSentOnlyWhenLoggedIn()
    {
        _s.Start();
        // Before login a tracking call sends nothing, even after ten frames.
        LANRENO.LogFtue(1);
        Player.RunFrames(10);
        Assert.Empty(_s.Servers.RequestsTo("/trk/rest.php"));

        SignedIn();
        string uid = QSDKManager.Instance.GetOpenId();
        string access = _s.Servers.RequestsTo("/trk/rest.php")[0];
        // The access event carries the signed-in open id as gudid and an empty vid.
        Assert.Matches("^/trk/rest.php\\?v=1&appid=YOUR_SW_ANDROID_APP_ID&t=android&ts=\\d+&gudid=" + uid + "&udid=[^&]+&vid=&app_version=1.0.0&event=access$", access);
        QSDKManager.Instance.LogFtue(3);
        QSDKManager.Instance.LogLevel(5, "castle town");
        QSDKManager.Instance.LogViPurchase("sword", 100f, "gem", 2, "shop");
        LANRENO.LogFacebookId("fb1");
        // Five requests: the access event from sign-in plus the four events logged since.
        SignInTests.Wait(() => _s.Servers.RequestsTo("/trk/rest.php").Count == 5);
        // Each URL is cut at &event=, so the checks skip the shared prefix with its timestamp.
        var sent = _s.Servers.RequestsTo("/trk/rest.php").Select(u => u.Substring(u.IndexOf("&event="))).ToList();
        Assert.Contains("&event=ftue&step=3", sent);
        // The level event's dur value varies, so only its prefix is compared; the space in the
        // type is percent-encoded.
        Assert.Contains(sent, u => u.StartsWith("&event=lvl&typ=castle%20town&val=5&dur="));
        Assert.Contains("&event=vi&item=sword&val=100&currency=gem&qty=2&tag=shop", sent);
        Assert.Contains("&event=fbconnect&fbid=fb1", sent);

        // A heartbeat every 120 seconds of a login.
        Player.RunFrames(121 * 60);
        SignInTests.Wait(() => _s.Servers.RequestsTo("event=heartbeat").Count == 1);
        Assert.Contains("&event=heartbeat&int=120&hh=", _s.Servers.RequestsTo("event=heartbeat")[0]);
    }

    [Fact]
    public void EventsFanOutToEveryAttributionSdk()
    {
        SignedIn();
        // Login alone must already have sent each attribution SDK its session or install events.
        Assert.Contains("session app=YOUR_ADJUST_APP_TOKEN env=sandbox", com.adjust.sdk.Adjust.Sent);
        Assert.Contains("install app=" + Application.identifier, AppsFlyer.Sent);
        Assert.Contains("activate_app", Facebook.Unity.FB.Sent);
        Assert.Equal(new[] { "install", "session" }, Cyz.Fox.Sent);

        QSDKManager.Instance.LogIapPurchase("gem_600", 4.99f, "USD", "r1");
        QSDKManager.Instance.LogTutorialComplete();
        QSDKManager.Instance.LogFtue(2);
        Assert.Contains("event YOUR_ADJUST_PURCHASE_TOKEN revenue=4.99 USD", com.adjust.sdk.Adjust.Sent);
        Assert.Contains("event YOUR_ADJUST_TUTORIAL_TOKEN", com.adjust.sdk.Adjust.Sent);
        Assert.Contains("af_purchase af_content_id=gem_600,af_revenue=4.99,af_currency=USD,af_quantity=1", AppsFlyer.Sent);
        Assert.Contains("af_ftue af_content_id=2,af_success=true", AppsFlyer.Sent);
        Assert.Contains("purchase 4.99 USD fb_content_type=gem_600,fb_success=1", Facebook.Unity.FB.Sent);
        Assert.Contains("fb_mobile_tutorial_completion fb_content_type=tc,fb_success=1", Facebook.Unity.FB.Sent);
        // Only the start and end of the line are fixed, leaving its middle free.
        Assert.Contains(Cyz.Fox.Sent, e => e.StartsWith("event Purchase gem_600 4.98") && e.EndsWith(" USD x1"));
        Assert.Contains("event Ftue Step=2", Cyz.Fox.Sent);
        Assert.Contains(Partytrack.Sent, e => e.StartsWith("payment gem_600 x1 4.98") && e.EndsWith(" USD"));
        // The purchase also reaches the tracking server, together with its receipt.
        SignInTests.Wait(() => _s.Servers.RequestsTo("&event=purchase&item=gem_600&val=4.99&currency=USD&receipt=r1").Count == 1);
    }

    [Fact]
    public void ReceiptsAreVerifiedByThePaymentServer()
    {
        _s.Start();
        string json = "{\"orderId\":\"GPA.1\",\"productId\":\"gem_600\"}";
        // The receipt nests JSON as strings twice: Payload is a string holding json and signature,
        // and json is itself a string. GetTransactionReceipt must unwrap both layers.
        string unityReceipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"GPA.1\",\"Payload\":" +
            System.Text.Json.JsonSerializer.Serialize("{\"json\":" + System.Text.Json.JsonSerializer.Serialize(json) + ",\"signature\":\"c2ln\"}") + "}";
        string receipt = SWIapManager.GetTransactionReceipt(unityReceipt);
        Assert.Equal(json, receipt);
        Assert.Equal("c2ln", SWIapManager.GetTransactionSignature(unityReceipt));
        // A receipt without Payload yields an empty string instead of throwing.
        Assert.Equal("", SWIapManager.GetTransactionReceipt("{\"Store\":\"GooglePlay\"}"));

        var results = new List<bool>();
        // VerifyPurchase runs as a coroutine and reports through a callback. The receipt is not
        // yet paid, so the result is false.
        LANRENO.Instance.StartCoroutine(SWIapManager.VerifyPurchase("gem_600", receipt, "c2ln", results.Add));
        SignInTests.Wait(() => results.Count == 1);
        Assert.False(results[0]);

        _s.Servers.PaidReceipts.Add(receipt);
        // A VerifyResult object is the other way to receive the outcome, read through val.
        var ret = new SWIapManager.VerifyResult();
        LANRENO.Instance.StartCoroutine(SWIapManager.VerifyPurchase("gem_600", receipt, "c2ln", ret));
        // The same paid receipt under gem_300 is expected to report false, since the server
        // returns gem_600 as the product.
        LANRENO.Instance.StartCoroutine(SWIapManager.VerifyPurchase("gem_300", receipt, "c2ln", results.Add));
        SignInTests.Wait(() => results.Count == 2 && ret.val);
        Assert.False(results[1]);
    }

    [Fact]
    public void HelpDeskShowsWithTheUsersMetaData()
    {
        SignedIn();
        string uid = QSDKManager.Instance.GetOpenId();
        QSDKManager.Instance.SetLanguage("ja");
        // All seven fields are strings. The shown metadata lists them in snake case sorted by key,
        // with the account id added and the language last.
        QSDKManager.Instance.ShowFAQs("{\"serverId\":\"s1\",\"userId\":\"u1\",\"userName\":\"Ann\",\"userLevel\":\"5\",\"userVIPLevel\":\"1\",\"userCreationDate\":\"2020\",\"userGuildName\":\"G\"}");
        Assert.Equal("faqs 6w_account_id=" + uid + ",server_id=s1,user_creation_date=2020,user_guild_name=G,user_id=u1,user_level=5,user_name=Ann,user_vip_level=1 lang=ja",
                     Helpshift.HelpshiftSdk.getInstance().Shown.Single());
        // Every value must be a JSON string.
        Assert.Throws<InvalidCastException>(() => QSDKManager.Instance.ShowConversation("{\"serverId\":\"s1\",\"userId\":5}"));
        // The rejected call shows nothing, leaving only the earlier entry.
        Assert.Single(Helpshift.HelpshiftSdk.getInstance().Shown);
    }
}
