using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using DalneRio;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>
/// The publisher's sign-in flow through QSDKManager, DranonexManager and SWAccessManager against the sign-in server stand-in;
/// the test plays the Java side (the webview) with UnitySendMessage, as the Android SDK does.
/// </summary>
public class SignInTests : IDisposable
{
    internal readonly SdkServers Servers = new SdkServers();
    internal readonly List<JsonData> Events = new List<JsonData>();

    public void Dispose() { Servers.Dispose(); }

    internal void Start(Action beforeBoot = null)
    {
        Game.Boot(false);
        beforeBoot?.Invoke();
        Player.Boot(typeof(GameManager).Assembly);
        Assert.True(Player.RunUntil(() => QSDKManager.Instance != null, 10));
        Player.RunFrame();
        Assert.Equal((int)LannotroSDK.EPartnerCorp.Dranonex, QSDKManager.Instance.PartnerCorp);
        QSDKManager.Instance._QSdkCallback = json => Events.Add(JsonMapper.ToObject(json));
    }

    /// <summary>Runs frames until the condition holds, giving the HTTP stand-ins real time to answer.</summary>
    internal static void Wait(Func<bool> condition)
    {
        var sw = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(sw.ElapsedMilliseconds < 10000, "timed out");
            Player.RunFrame();
            Thread.Sleep(2);
        }
    }

    /// <summary>The URL the Java side was asked to open in the webview.</summary>
    internal static string WebviewUrl()
    {
        string call = AndroidJavaObject.CallLog.LastOrDefault(c => c.StartsWith("com.dranonex.sdk.CustomTabsActivity.startActivityWithUrl("));
        return call == null ? null : Regex.Match(call, @"\((\S+), ").Groups[1].Value;
    }

    /// <summary>The user signs in on the page the webview shows; the page ends on the app's scheme.</summary>
    internal string SignInOnPage(string query)
    {
        var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var resp = http.GetAsync(HostMap.Resolve(WebviewUrl() + query)).Result;
        return resp.Headers.Location.OriginalString;
    }

    internal static void Webview(string method, string arg = "")
    {
        JavaUnityPlayer.UnitySendMessage("LANRENO", method, arg);
    }

    [Fact]
    public void GuestSignsInThroughTheWebviewAndGetsAPushToken()
    {
        Start();
        QSDKManager.Instance.DoLogin();
        Wait(() => WebviewUrl() != null);
        Assert.Contains("/v1/YOUR_SW_APP_KEY/entrance?lang=zh-tw&access_token=&u=", Servers.RequestsTo("/v1/")[0]);

        Webview("OnHandleWebview", SignInOnPage(""));
        Webview("OnWebViewFinished");
        JsonData login = Events.Single();
        Assert.Equal(1, (int)login["event"]);
        Assert.Equal(0, (int)login["code"]);
        Assert.True((bool)login["guestMode"]);
        var account = Servers.Accounts.Values.Single();
        Assert.Equal(account.uid, (string)login["openId"]);
        Assert.Equal(account.token, QSDKManager.Instance.GetAccessToken());
        Assert.Equal(account.token, PlayerPrefs.GetString("6wAccessToken"));
        Assert.Contains(AndroidJavaObject.CallLog, c => c.StartsWith("com.dranonex.sdk.NotificationManager.RequestNotification("));

        // The push service hands the device its token through the Java side.
        Webview("OnReceiveNotificationToken", "device-token-1");
        Assert.Equal(3, (int)Events.Last()["event"]);
        Assert.Equal("device-token-1", (string)Events.Last()["message"]);
        Wait(() => Servers.DeviceTokens.Count == 1);
        Assert.Equal("device-token-1", Servers.DeviceTokens[0]["token"]);
        Assert.Equal(account.uid, Servers.DeviceTokens[0]["gudid"]);
        Assert.Contains("push_token device-token-1", com.adjust.sdk.Adjust.Sent);
        Assert.Equal("device-token-1", Helpshift.HelpshiftSdk.getInstance().deviceToken);

        // The same token for the same user is not sent again.
        Webview("OnReceiveNotificationToken", "device-token-1");
        Player.RunFrames(5);
        Assert.Single(Servers.DeviceTokens);
    }

    [Fact]
    public void ReturningVerifiedUserSignsInWithoutWebview()
    {
        var account = Servers.AddAccount("verified");
        Start(() => PlayerPrefs.SetString("6wAccessToken", account.token));
        QSDKManager.Instance.DoLogin();
        Wait(() => Events.Count == 1);
        Assert.Equal(0, (int)Events[0]["code"]);
        Assert.False((bool)Events[0]["guestMode"]);
        Assert.Equal(account.uid, QSDKManager.Instance.GetOpenId());
        Assert.Null(WebviewUrl());
        // The sign-in is logged to the tracking server.
        Wait(() => Servers.RequestsTo("/trk/rest.php").Count == 1);
        Assert.Contains("event=access", Servers.RequestsTo("/trk/rest.php")[0]);
    }

    [Fact]
    public void SignInOnThePageAsVerifiedUser()
    {
        Start();
        QSDKManager.Instance.DoLogin();
        Wait(() => WebviewUrl() != null);
        Webview("OnHandleWebview", SignInOnPage("?user=someone"));
        Assert.Equal(0, (int)Events.Single()["code"]);
        Assert.False(QSDKManager.Instance.IsGuestMode());
    }

    [Fact]
    public void ClosingTheWebviewWithoutSigningInCancelsTheLogin()
    {
        Start();
        QSDKManager.Instance.DoLogin();
        Wait(() => WebviewUrl() != null);
        Webview("OnWebViewFinished");
        Assert.Empty(Events);
        Player.RunFrames(70);
        Assert.Equal(1, (int)Events.Single()["code"]);
        // The flow is over: a new login opens the webview again.
        AndroidJavaObject.CallLog.Clear();
        QSDKManager.Instance.DoLogin();
        Wait(() => WebviewUrl() != null);
    }

    [Fact]
    public void BadWebviewAnswersAndServerErrorsFailTheLogin()
    {
        Start();
        QSDKManager.Instance.DoLogin();
        Wait(() => WebviewUrl() != null);
        // A uid that is not a number is a login error; the flow ends.
        Webview("OnHandleWebview", "dranonex://token#access_token=t&uid=abc&ingameurl=x&type=guest");
        Assert.Equal(-2, (int)Events.Single()["code"]);
        // A token outside a login is ignored.
        Webview("OnHandleWebview", SignInOnPage(""));
        Assert.Single(Events);
        Assert.Equal(SWUserInfo.UserType.Anonymous, SWAccessManager.userInfo.userType);

        // The sign-in server cannot be reached.
        HostMap.Entries["account-api.game-platform.example"] = "127.0.0.1:1";
        QSDKManager.Instance.DoLogin();
        Wait(() => Events.Count == 2);
        Assert.Equal(-2, (int)Events[1]["code"]);
    }

    [Fact]
    public void UnknownEntranceResultFailsTheLoginAndEndsTheFlow()
    {
        var account = Servers.AddAccount("suspended");
        Start(() => PlayerPrefs.SetString("6wAccessToken", account.token));
        QSDKManager.Instance.DoLogin();
        Wait(() => Events.Count == 1);
        Assert.Equal(-2, (int)Events[0]["code"]);
        // The flow is over: a new login is answered again.
        QSDKManager.Instance.DoLogin();
        Wait(() => Events.Count == 2);
    }

    [Fact]
    public void LogoutFromTheInGamePageAndLocally()
    {
        var account = Servers.AddAccount("guest");
        Start(() => PlayerPrefs.SetString("6wAccessToken", account.token));
        QSDKManager.Instance.DoLogin();
        Wait(() => Events.Count == 1);

        // The user page opens in the webview and its logout ends on the app's scheme.
        QSDKManager.Instance.BindUser();
        Assert.EndsWith("/ingame?uid=" + account.uid, WebviewUrl());
        Webview("OnHandleWebview", "dranonex://logout");
        Assert.Equal(2, (int)Events.Last()["event"]);
        Assert.Equal(0, (int)Events.Last()["code"]);
        Assert.Equal("", QSDKManager.Instance.GetOpenId());
        Assert.False(PlayerPrefs.HasKey("6wAccessToken"));

        // Switching user forgets the saved user and starts a new sign-in on the page.
        Webview("OnWebViewFinished");
        AndroidJavaObject.CallLog.Clear();
        Assert.True(QSDKManager.Instance.SwitchUser(true));
        Wait(() => WebviewUrl() != null);
        Assert.EndsWith("/login", WebviewUrl());

        // A local logout clears the user at once and sends no event.
        QSDKManager.Instance.Logout();
        Assert.Equal(2, Events.Count);
        Assert.Equal("", QSDKManager.Instance.GetAccessToken());
    }
}
