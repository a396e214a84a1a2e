/*
 * Covers the game's start-up and the GameManager's services on a booted game. After boot the
 * camera and manager exist, frame timing gives the fps, and server time follows real time. Prefs
 * survive a reload, one-frame flags clear, and the network delay tip is shown, hidden and
 * destroyed. Reloading restarts the start sequence, including during an update.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void BootCreatesCameraAndGameManagerAndRunsFrames()
    {
        var log = new List<string>();
        // The log handler is attached between Game.Boot and Player.Boot, so the GameManager start
        // message is caught.
        Game.Boot(false);
        Application.logMessageReceived += (c, s, t) => log.Add(c);
        Player.Boot(typeof(GameManager).Assembly);
        Player.RunFrames(3);
        Assert.NotNull(Camera.main);
        Assert.NotNull(ioo.gameManager);
        // Time.frameCount counts the frames run, so three RunFrames give 3.
        Assert.Equal(3, Time.frameCount);
        Assert.Contains(log, l => l.StartsWith("GameManager start"));
    }

    [Fact]
    public void GameManagerServices()
    {
        Game.Boot();
        // Frames at 30 a second give an fps of 30.
        Player.FrameStep = 1f / 30f;
        // 31 frames span 30 intervals of a thirtieth of a second, which is one second.
        try { Player.RunFrames(31); }
        finally { Player.FrameStep = 1f / 60f; }
        GameManager gm = ioo.gameManager;
        Assert.Equal(30, gm.GetFps());

        // The server time moves on by the real time that passed since it was set.
        var clock = System.Diagnostics.Stopwatch.StartNew();
        gm.SetServerTm(1000.0);
        System.Threading.Thread.Sleep(100);
        double moved = gm.GetServerTm() - 1000.0;
        // The lower bound sits a little under the 100 ms slept. The upper bound is the real
        // elapsed time, since the stopwatch started before SetServerTm.
        Assert.InRange(moved, 0.09, clock.Elapsed.TotalSeconds + 0.001);

        gm.SetLocalStringData("account", "guest");
        PlayerPrefs.Reload();
        Assert.Equal("guest", gm.GetLocalStringData("account"));
        // A missing key yields the empty string rather than null.
        Assert.Equal("", gm.GetLocalStringData("missing"));

        Assert.False(gm.HasPlayedLogoVideo());
        gm.SetPlayLogoVideoEnd();
        Assert.True(gm.HasPlayedLogoVideo());

        gm.MarkDealClickEvent();
        Assert.True(gm.HasDealClickEvent());
        // The click flag lasts only until the next frame.
        Player.RunFrame();
        Assert.False(gm.HasDealClickEvent());

        gm.SetVersionTip("v1.2.3");
        Assert.Equal("v1.2.3", gm.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    [Fact]
    public void DelayTipShowsHidesAndIsDestroyed()
    {
        Game.Boot();
        Player.RunFrame();
        GameManager gm = ioo.gameManager;
        // Hiding before any show must not fail.
        gm.HideDelayTip();
        gm.ShowDelayTip("connecting");
        var tip = Object.FindObjectOfType<NetWorkDelay>();
        Assert.True(tip.gameObject.activeSelf);
        Assert.Equal("connecting", tip.transform.Find("TxtC_NetworkDelayTips").GetComponent<UnityEngine.UI.Text>().text);
        gm.HideDelayTip();
        Assert.False(tip.gameObject.activeSelf);
        // Destruction takes effect after a frame, and a ShowDelayTip after that creates a new tip.
        gm.DestroyDelayTip();
        Player.RunFrame();
        Assert.True(tip == null);
        gm.ShowDelayTip("again");
        Assert.NotNull(Object.FindObjectOfType<NetWorkDelay>());
    }

    [Fact]
    public void ReloadGameRestartsTheStartAndDropsTheTip()
    {
        var log = new List<string>();
        Game.Boot();
        Application.logMessageReceived += (c, s, t) => log.Add(c);
        Player.RunFrame();
        ioo.gameManager.ShowDelayTip("x");
        var tip = Object.FindObjectOfType<NetWorkDelay>();
        ioo.gameManager.ReloadGame("relogin");
        Player.RunFrame();
        Assert.True(tip == null);
        // Two start messages: one from the boot and one from the reload.
        Assert.Equal(2, log.Count(l => l.StartsWith("GameManager start")));
    }

    [Fact]
    public void ReloadDuringTheUpdateTakesDownItsScreenAndEachStartLoadsTheFirstScene()
    {
        using (var site = new UpdateSite())
        {
            site.Boot();
            Player.RunFrames(5);
            // A reload five frames into the update screen must still reach the first scene load,
            // with the update screen gone.
            ioo.gameManager.ReloadGame("during the update");
            Assert.True(Player.RunUntil(() => site.Log.Contains("开始加载场景:login"), 100000));
            Player.RunFrame();
            Assert.True(GameObject.Find("AssetUpdateMessage(Clone)") == null);
            // That log line is expected exactly once over both starts.
            Assert.Single(site.Log, "资源更新完成");

            // A reload while that load waits for the scripts: the new start loads the scene again.
            ioo.gameManager.ReloadGame("after the start");
            // The second reload must reach the scene-load log line again, for two in all.
            Assert.True(Player.RunUntil(() => site.Log.Count(l => l == "开始加载场景:login") == 2, 100000));
            Player.RunFrame();
            Assert.True(ioo.loadSceneMgr.isLoading);
            // A single cloud process exists, so the reload left no earlier one behind.
            Assert.Single(Object.FindObjectsOfType<SceneCloudProcess>());
        }
    }
}
