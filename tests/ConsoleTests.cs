/*
 * Boots the game, lets the debug console come up, and drives it with GUI button presses, keys and
 * mouse input. It then reads what was drawn back from the GUI's drawn list: buttons by their
 * labels, where a leading * marks the selected tab, and lines as labels. Log collects every logged
 * message text, so a test can find messages the console itself writes, such as the export path or
 * the GC totals. ConsoleLuaTests runs the same console against a served update so that Lua comes
 * up, and reuses the press and typing helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LuaInterface;
using UnityEngine;
using Xunit;

/// <summary>
/// The in-game debug console (DebugDraw and its tabs), driven through the player's GUI and input.
/// </summary>
public class ConsoleTests
{
    /// <summary>
    /// Static, and replaced by each test's Start.
    /// </summary>
    static List<string> Log;

    /// <summary>
    /// Boots the game and runs its first frames: the start brings up the console, then waits on the
    /// update server, which is not there.
    /// </summary>
    static void Start()
    {
        Game.Boot();
        var log = Log = new List<string>();
        // The handler keeps only the message text and captures this test's list.
        Application.logMessageReceived += (c, s, t) => log.Add(c);
        Player.RunFrames(5);
    }

    /// <summary>
    /// Two frames let the press be handled and the console redraw. Key does the same for one tapped
    /// key.
    /// </summary>
    internal static void Press(string label) { GUI.Press(label); Player.RunFrames(2); }
    internal static void Key(KeyCode key) { Input.TapKey(key); Player.RunFrames(2); }
    internal static IEnumerable<string> Texts(string kind) { return GUI.Drawn.Where(c => c.kind == kind).Select(c => c.text); }
    internal static IEnumerable<string> Lines { get { return Texts("Label"); } }

    /// <summary>Clicks the text field drawn after the given button and types into it.</summary>
    internal static void TypeInto(string buttonBefore, string text)
    {
        var drawn = GUI.Drawn.ToList();
        // Takes the first text field at or after the button in draw order. If the button is
        // missing, FindIndex gives -1 and Skip(-1) searches from the start.
        Rect r = drawn.Skip(drawn.FindIndex(c => c.text == buttonBefore)).First(c => c.kind == "TextField").rect;
        // GUI rects are measured from the top of the screen and input from the bottom, so the
        // click y is Screen.height minus the rect's centre.
        Input.Click(new Vector2(r.x + r.width / 2, Screen.height - (r.y + r.height / 2)));
        Player.RunFrame();
        // One frame for the click to focus the field, one for the typed text, and one more so the
        // drawn list shows the result.
        Input.TypeText(text);
        Player.RunFrame();
        Player.RunFrame();
    }

    [Fact]
    public void CapturesLogsAndOpensOnAnError()
    {
        Start();
        Debugger.Log("loading the map");
        // Only the Show button is drawn, so a plain log does not open the console.
        Player.RunFrame();
        Assert.Equal(new[] { "Show|Esc" }, Texts("Button"));

        Debugger.LogError("map file missing");
        Player.RunFrame();
        // An error opens the console on the Log tab with the error and its colored marker. The
        // earlier plain log stays hidden until "全部" is pressed.
        Assert.Contains("*Log|1", Texts("Button"));
        Assert.Contains(Lines, l => l.Contains("[Error] map file missing"));
        Assert.Contains(Lines, l => l.Contains("Error</color>"));
        Assert.DoesNotContain(Lines, l => l.Contains("loading the map"));

        Press("全部");
        Assert.Contains(Lines, l => l.Contains("[Log] loading the map"));
        Assert.Contains(Lines, l => l.Contains("[Error] map file missing"));
    }

    [Fact]
    public void LogSwitchesAndTheErrorPopUpCanBeTurnedOff()
    {
        Start();
        // As in Unity, the console hears only the main thread's messages.
        var worker = new System.Threading.Thread(() => Debug.LogError("from a worker"));
        worker.Start();
        worker.Join();
        Player.RunFrame();
        Assert.Equal(new[] { "Show|Esc" }, Texts("Button"));
        Press("Show|Esc");
        // After "不弹窗|" and closing the console, a new error leaves the console closed but is still
        // recorded, as the reopened tab shows.
        Press("不弹窗|");
        Press("关闭|Esc");
        Debugger.LogError("quiet error");
        Player.RunFrame();
        Assert.Equal(new[] { "Show|Esc" }, Texts("Button"));

        Press("Show|Esc");
        Assert.Contains(Lines, l => l.Contains("quiet error"));
        // Messages about over-long strings are dropped; "清除" empties the tab.
        Debugger.Log("String too long for the buffer");
        // "是否接收Log|" turns Debugger.useLog off, so the warning after it is not recorded.
        Press("是否接收Log|");
        Debugger.LogWarning("not received");
        Player.RunFrame();
        Assert.False(Debugger.useLog);
        Assert.DoesNotContain(Lines, l => l.Contains("String too long") || l.Contains("not received"));
        // The Q key clears the tab here, so the earlier quiet error goes as well.
        Key(KeyCode.Q);
        Assert.DoesNotContain(Lines, l => l.Contains("quiet error"));
    }

    [Fact]
    public void SwitchesTabsByKeyAndByButton()
    {
        Start();
        // Hotkeys work only while the console is open, and Esc does not open it on a phone.
        Key(KeyCode.Escape);
        Key(KeyCode.Alpha5);
        Assert.Equal(new[] { "Show|Esc" }, Texts("Button"));

        Press("Show|Esc");
        Assert.Contains("*Log|1", Texts("Button"));
        // Number keys select tabs. Alpha3 leaves tab 4 selected.
        Key(KeyCode.Alpha5);
        Assert.Contains("*c#对象|5", Texts("Button"));
        Key(KeyCode.Alpha4);
        Assert.Contains("*资源统计|4", Texts("Button"));
        Key(KeyCode.Alpha3);
        Assert.Contains("*资源统计|4", Texts("Button"));

        string said = null;
        // Registers a button under the SDK_Tool tab. Pressing it calls back with its key, and the
        // text passed to SetMsg shows as a line.
        DebugSDK.Ins.RegisterButtonAdapt("kBtn_test", "SDK登陆", key => DebugSDK.Ins.SetMsg(said = "login from " + key));
        Press("SDK_Tool|");
        Assert.Contains("*SDK_Tool|", Texts("Button"));
        Press("SDK登陆");
        Assert.Equal("login from kBtn_test", said);
        Assert.Contains(Lines, l => l.EndsWith("login from kBtn_test"));

        // Pressing a tab's button selects it, just as its number key does.
        Press("Log|1");
        Assert.Contains("*Log|1", Texts("Button"));
    }

    [Fact]
    public void ListsTrackedObjectsAndFiltersBySearch()
    {
        Start();
        // Two live trackers make ObjectTracker appear in the counts. KeepAlive holds them until
        // the filtered checks are done.
        var maps = new[] { new ObjectTracker(), new ObjectTracker() };
        Press("Show|Esc");
        Press("c#对象|5");
        Assert.Contains("GameManager : 1", Lines);
        Assert.Contains(Lines, l => l.StartsWith("ObjectTracker : "));

        // The typed text shows lowercased and matches without regard to case, so GAME keeps
        // GameManager and drops ObjectTracker.
        TypeInto("关键字 :", "GAME");
        Assert.Contains("game", Texts("TextField"));
        Assert.Contains("GameManager : 1", Lines);
        Assert.DoesNotContain(Lines, l => l.StartsWith("ObjectTracker"));
        System.GC.KeepAlive(maps);

        // The search also filters the log tab, which starts with an empty search.
        Debugger.Log("first line");
        Debugger.Log("second line");
        Press("Log|1");
        // "Second" matches only "second line". Pressing the label's button then clears the search,
        // and both lines return.
        TypeInto("关键字 :", "Second");
        Assert.Contains(Lines, l => l.Contains("second line"));
        Assert.DoesNotContain(Lines, l => l.Contains("first line"));
        Press("关键字 :");
        Assert.Contains(Lines, l => l.Contains("first line"));
    }

    [Fact]
    public void ExportsTheTabToAFile()
    {
        Start();
        Debugger.Log("to be exported");
        Press("Show|Esc");
        // O exports the open tab. The path is read from the console's own log line after its
        // prefix, and it lies under persistentDataPath with a name ending in _Log.lua.
        Key(KeyCode.O);
        string line = Log.Last(l => l.StartsWith("成功导出文件:"));
        string file = line.Substring("成功导出文件:".Length);
        Assert.StartsWith(Path.Combine(Application.persistentDataPath, "a_DebugDraw"), file);
        Assert.EndsWith("_Log.lua", file);
        Assert.Contains("to be exported", File.ReadAllText(file));
    }

    [Fact]
    public void ShowsTheFpsAndMemoryLine()
    {
        Start();
        Press("Show|Esc");
        Press("资源统计|4");
        // 120 frames, two seconds at 60 frames a second, fill in the fps and memory line.
        Player.RunFrames(120);
        string line = Lines.Single(l => l.StartsWith("版本 : "));
        Assert.Contains("fps : 60;", line);
        Assert.Matches(@"Total Mem : [1-9]\d*; Mono: \d+; MonoHeap : \d+; Ping : 0ms", line);

        // The line stays when the console is closed, until its button hides it.
        Press("关闭|Esc");
        Assert.Contains(Lines, l => l.StartsWith("版本 : "));
        Press("Show|Esc");
        Press("隐藏fps");
        Assert.DoesNotContain(Lines, l => l.StartsWith("版本 : "));
        Assert.Contains("显示fps", Texts("Button"));
    }

    [Fact]
    public void RunsTheCSharpGcButton()
    {
        Start();
        Press("Show|Esc");
        // The GC button logs memory before and after a full collection and switches to the Log
        // tab.
        Press("C# GC|C");
        Assert.Contains(Log, l => l.StartsWith("Memory used before collection:"));
        Assert.Contains(Log, l => l.StartsWith("Memory used after full collection:"));
        Assert.Contains("*Log|1", Texts("Button"));
    }

    [Fact]
    public void ScrollsByMouseDragAndArrowKeysAndEscOpensItOnADesktop()
    {
        Start();
        for (int i = 0; i < 100; i++) Debugger.Log("line " + i);
        // A desktop platform is what lets Esc open the console, unlike the phone case earlier.
        Application.platform = RuntimePlatform.LinuxPlayer;
        Key(KeyCode.Escape);
        Assert.Contains("*Log|1", Texts("Button"));
        // The log tab follows its newest line.
        float bottom = DebugDraw.Ins.mScrollPos.y;
        Assert.True(bottom > 1000f);

        // Dragging the mouse 50 pixels down scrolls 50 up from the bottom.
        Input.SetMousePosition(new Vector2(600, 300));
        Input.PressMouseButton(0);
        Player.RunFrames(2);
        Input.SetMousePosition(new Vector2(600, 250));
        Player.RunFrame();
        Input.ReleaseMouseButton(0);
        Player.RunFrame();
        Assert.Equal(bottom - 50f, DebugDraw.Ins.mScrollPos.y);

        // Holding the up arrow for three frames and then releasing it scrolls a further 60.
        Input.PressKey(KeyCode.UpArrow);
        Player.RunFrames(3);
        Input.ReleaseKey(KeyCode.UpArrow);
        Player.RunFrame();
        Assert.Equal(bottom - 110f, DebugDraw.Ins.mScrollPos.y);
        // ToTop sets the scroll to 0, and a second Esc closes the console.
        Press("ToTop");
        Assert.Equal(0f, DebugDraw.Ins.mScrollPos.y);

        Key(KeyCode.Escape);
        Assert.Equal(new[] { "Show|Esc" }, Texts("Button"));
    }

    [Fact]
    public void FontSizeSetInOneRunOfThePlayerShowsInTheNext()
    {
        Game.Boot(false);
        // Runs a whole player for 12 frames, pressing Show at frame 5 and the Equals key at frame
        // 10.
        Program.Main(new[] { "--frames", "12", "--data", Game.DataDir, "--update-server", "0", "--press", "5:Show|Esc", "--key", "10:Equals" });

        // The next run, in the same data folder, reads the prefs from their file.
        Player.Reset();
        PlayerPrefs.Reload();
        Player.Boot(typeof(GameManager).Assembly);
        Player.RunFrames(5);
        Press("Show|Esc");
        // Labels drawn 18 high show that the bigger font carried over through the prefs file.
        Assert.Equal(18f, GUI.Drawn.First(c => c.kind == "Label").rect.height);
    }
}

/// <summary>
/// The console's Lua parts, with the start run against the update server until it brings up Lua.
/// </summary>
public class ConsoleLuaTests : IDisposable
{
    /// <summary>
    /// xUnit makes one instance per test and calls Dispose after it, so each test gets its own
    /// site.
    /// </summary>
    readonly UpdateSite site = new UpdateSite();

    public void Dispose() { site.Dispose(); }

    LuaState Boot()
    {
        site.Boot();
        // The start may take many frames before Lua comes up, hence the large frame bound.
        Assert.True(Player.RunUntil(() => LuaClient.GetMainState() != null, 1000000), "the start did not bring up Lua");
        Player.RunFrames(2);
        ConsoleTests.Press("Show|Esc");
        return LuaClient.GetMainState();
    }

    [Fact]
    public void RunsTheLuaCommandLineInTheMainState()
    {
        LuaState L = Boot();
        // The command goes to the scripts' local_command module; without the scripts the Lua error shows.
        ConsoleTests.TypeInto("执行命令 :", "x");
        ConsoleTests.Press("执行命令 :");
        Assert.Contains(ConsoleTests.Lines, l => l.Contains("[Exception]") && l.Contains("Import"));

        // Defines Import so that Execute records the module path and the command, and Last returns
        // them.
        L.DoString("function Import(path) return { Execute = function(cmd) last = path .. ' ' .. cmd end } end");
        L.DoString("function Last() return last end");
        // The leading \b erases the x left in the field, so the command passed on unchanged is say
        // "hi" \ bye.
        ConsoleTests.TypeInto("执行命令 :", "\bsay \"hi\" \\ bye");
        ConsoleTests.Press("执行命令 :");
        Assert.Equal("logic/common/local_command say \"hi\" \\ bye", ioo.gameManager.CallLuaMethod("Last")[0]);
    }

    [Fact]
    public void RunsTheLuaGcButtonAndShowsLuaMemory()
    {
        LuaState L = Boot();
        // Fills Lua memory with 100000 small tables before the GC.
        L.DoString("local t = {} for i = 1, 100000 do t[i] = { i } end");
        ConsoleTests.Press("Lua对象|2");
        Assert.Contains("*Lua对象|2", ConsoleTests.Texts("Button"));
        int before = Kb();
        ConsoleTests.Press("Lua GC|L");
        ConsoleTests.Key(KeyCode.Alpha2);
        // After the GC, and a redraw of tab 2 with key 2, Lua memory is at least 3000 KB lower but
        // still above 0.
        Assert.InRange(Kb(), 1, before - 3000);
        Assert.Contains(ConsoleTests.Lines, l => l.StartsWith("C# Objects : "));
    }

    /// <summary>
    /// Parses the integer before the first space after "Lua Mem : ". Single throws unless exactly
    /// one such line is drawn.
    /// </summary>
    static int Kb()
    {
        string line = ConsoleTests.Lines.Single(l => l.StartsWith("Lua Mem : "));
        return int.Parse(line.Substring("Lua Mem : ".Length).Split(' ')[0]);
    }
}
