/*
 * Drives IGIMClient from boot through login to recording, sending, playing and downloading voice
 * clips. Player frames are advanced so that queued answers reach their callbacks. LoggedIn is the
 * shared way to get a client that is already logged in. Tests count Java calls through
 * AndroidJavaObject.CallLog, clearing it first so that only their own calls count.
 * IGIMLoginCallback is also checked on its own, by invoking its methods by name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Voice chat through IGIMClient and IGIMAndroid against the voice SDK stand-in's Java side: its answers come
/// through the proxies and run on the main thread through SdkActionQueue.
/// </summary>
public class VoiceTests
{
    /// <summary>
    /// Boots the game and runs one frame before the client exists, then allows two frames for
    /// Initialize to complete; the assert stops the test here if login never finished.
    /// </summary>
    static IGIMClient LoggedIn(string user = "player1")
    {
        Game.Boot();
        Player.RunFrame();
        var client = new IGIMClient();
        bool done = false;
        client.Initialize(user, () => done = true);
        Player.RunFrames(2);
        Assert.True(done);
        return client;
    }

    [Fact]
    public void VoiceIsRecordedSentDownloadedAndPlayed()
    {
        IGIMClient client = LoggedIn();
        string dir = IFlytekIM.FileConstant.getPathAudio();
        Assert.True(Directory.Exists(dir));

        // Byte i is i*7 cut to a byte, so the 3200 bytes vary and any reordered or truncated copy
        // fails the comparisons below.
        byte[] pcm = Enumerable.Range(0, 3200).Select(i => (byte)(i * 7)).ToArray();
        IFlytekIM.IMClient.Microphone = pcm;
        IFlytekIM.IMClient.Recognizer[Convert.ToBase64String(pcm)] = "attack at dawn";
        // Scripts hand their callbacks over through IGIMDelegate.
        var L = new LuaInterface.LuaState();
        L.Start();
        L.DoString("function onRecorded(path) recorded = path end");
        client.StartRecording(IGIMDelegate.VoidStringDelegateCallback(L.GetFunction("onRecorded")), e => { });
        client.StopRecording();
        // Read straight after StopRecording with no frames run, so the path must already have come
        // back through the Lua callback.
        string recorded = (string)L.GetTable("_G")["recorded"];
        L.Dispose();
        Assert.Equal(pcm, File.ReadAllBytes(recorded));

        string fid = null, local = null, text = null;
        // Sending moves the recording away and stores it under the audio folder, named as the md5
        // of the returned file id.
        client.SendMsg(recorded, (f, m, t) => { fid = f; local = m; text = t; }, (id, code) => { });
        Player.RunFrames(2);
        Assert.Equal("attack at dawn", text);
        Assert.Equal(Util.md5(fid), local);
        Assert.False(File.Exists(recorded));
        Assert.Equal(pcm, File.ReadAllBytes(Path.Combine(dir, local)));

        // The sender's own copy plays at once; without it the clip is downloaded first, then played.
        string played = null;
        client.PlayAudio(fid, p => played = p, e => { });
        Player.RunFrames(2);
        Assert.Equal(Path.Combine(dir, local), played);
        File.Delete(Path.Combine(dir, local));
        played = null;
        client.PlayAudio(fid, p => played = p, e => { });
        Player.RunFrames(3);
        Assert.Equal(Path.Combine(dir, local), played);
        Assert.Equal(pcm, File.ReadAllBytes(played));

        string down = null, failMsg = null; int failCode = 0;
        client.DownMsg(fid, p => down = p, (m, c) => { });
        // Both downloads are queued before any frame runs; the unknown id must fail without
        // disturbing the good one.
        client.DownMsg("nosuchfile", p => { }, (m, c) => { failMsg = m; failCode = c; });
        Player.RunFrames(2);
        Assert.Equal(Path.Combine(dir, local), down);
        Assert.Equal("download fail", failMsg);
        Assert.Equal(IFlytekIM.IMClient.ErrorNoFile, failCode);
    }

    [Fact]
    public void NothingIsCalledBeforeLoginAndOneRecordingAtATime()
    {
        Game.Boot();
        Player.RunFrame();
        var client = new IGIMClient();
        bool done = false;
        // An empty user name never completes Initialize, so the calls below must not reach Java.
        client.Initialize("", () => done = true);
        Player.RunFrames(2);
        Assert.False(done);
        Assert.False(client.IsLogin());
        AndroidJavaObject.CallLog.Clear();
        client.StartRecording(p => { }, e => { });
        client.PlayAudio("f", p => { }, e => { });
        Assert.Empty(AndroidJavaObject.CallLog);

        client.Login("player2");
        Player.RunFrames(2);
        Assert.True(client.IsLogin());
        client.StartRecording(p => { }, e => { });
        // A second StartRecording while one is running makes no further Java call.
        client.StartRecording(p => { }, e => { });
        Assert.Single(AndroidJavaObject.CallLog, c => c.Contains(".startRecording("));
    }

    [Fact]
    public void FailedLoginIsRetriedUpToTheLimit()
    {
        Game.Boot();
        Player.RunFrame();
        var client = new IGIMClient();
        AndroidJavaObject.CallLog.Clear();
        client.Initialize("", () => { });
        // Ten frames leave room for every retry, so exactly three login calls shows the retry
        // limit.
        Player.RunFrames(10);
        Assert.Equal(3, AndroidJavaObject.CallLog.Count(c => c.Contains(".login(")));
    }

    [Fact]
    public void LoginCallbackErrorIsOneShotAndKeepsSuccess()
    {
        var cb = new IGIMLoginCallback();
        int errors = 0;
        string user = null;
        cb.SetSuccessCallback(u => user = u);
        cb.SetErrorCallback(c => errors++);
        // The second error is not reported, yet the success that follows still reaches its
        // callback.
        cb.Invoke("onError", new object[] { 5 });
        cb.Invoke("onError", new object[] { 6 });
        cb.Invoke("onSuccess", new object[] { "player1" });
        Assert.Equal(1, errors);
        Assert.Equal("player1", user);
    }
}
