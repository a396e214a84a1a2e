// Stand-in for the Unity player (the host): sets up the application, boots the game and runs its frames.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Finds the game's folder (the one with Game.csproj) above the given directory.
    /// </summary>
    public static string FindGameRoot(string from)
    {
        for (var d = new DirectoryInfo(from); d != null; d = d.Parent)
            if (File.Exists(Path.Combine(d.FullName, "Game.csproj"))) return d.FullName;
        throw new DirectoryNotFoundException("Game.csproj not found above " + from);
    }

    /// <summary>
    /// Sets the application's paths under a data folder and points Resources at the game's Resources.
    /// </summary>
    public static void Setup(string gameRoot, string dataDir)
    {
        Application.resourcesPath = Path.Combine(gameRoot, "001_Lannotro", "Resources");
        // As on Android: dataPath is the app's package (unpacked), streamingAssetsPath a jar URL of its assets folder.
        Application.dataPath = Path.Combine(dataDir, "app", "base.apk");
        Application.streamingAssetsPath = "jar:file://" + Application.dataPath + "!/assets";
        Application.persistentDataPath = Path.Combine(dataDir, "persistent");
        Application.temporaryCachePath = Path.Combine(dataDir, "cache");
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory(Application.temporaryCachePath);
        Application.platform = RuntimePlatform.Android;
        Application.identifier = Const.kIdentifier;
        Application.version = "1.0.0";
        UpdateServer.InstallStreamingAssets(gameRoot);
    }

    public static int Main(string[] args)
    {
        int frames = 600;
        string dataDir = Path.Combine(Path.GetTempPath(), "unityplayer");
        int updatePort = UpdateServer.ConfiguredPort(FindGameRoot(AppContext.BaseDirectory));
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--frames") frames = int.Parse(args[++i]);
            else if (args[i] == "--data") dataDir = Path.GetFullPath(args[++i]);
            else if (args[i] == "--version") Application.version = args[++i];
            else if (args[i] == "--update-server") updatePort = int.Parse(args[++i]);
            else ScriptedInput.Parse(args, ref i);
        }
        string version = Application.version;
        Setup(FindGameRoot(AppContext.BaseDirectory), dataDir);
        Application.version = version;
        UpdateServer server = updatePort != 0 ? UpdateServer.Start(FindGameRoot(AppContext.BaseDirectory), dataDir, updatePort) : null;
        Console.WriteLine("[player] boot, data in " + dataDir);
        Player.Boot(typeof(GameManager).Assembly);
        foreach (var go in Player.SceneObjects())
            if (go.transform.parent == null) Console.WriteLine("[player] created " + go.name);
        var clock = System.Diagnostics.Stopwatch.StartNew();
        for (int i = 0; i < frames && !Application.QuitRequested; i++)
        {
            ScriptedInput.BeforeFrame();
            Player.RunFrame();
            ScriptedInput.AfterFrame();
            // A player keeps to the target frame rate.
            double wait = Application.targetFrameRate > 0 ? (i + 1) * 1000.0 / Application.targetFrameRate - clock.Elapsed.TotalMilliseconds : 0;
            if (wait > 0) System.Threading.Thread.Sleep((int)wait);
        }
        server?.Dispose();
        // As Unity does when the player quits.
        PlayerPrefs.Save();
        Console.WriteLine("[player] ran " + Time.frameCount + " frames, game time " + Time.time.ToString("0.00") + "s");
        return 0;
    }
}
