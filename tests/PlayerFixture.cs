using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game afresh the way the player does, in a data folder of its own.
/// </summary>
public static class Game
{
    public static string DataDir;

    public static void Boot(bool start = true)
    {
        Player.Reset();
        Application.LogWriter = null;
        DataDir = Path.Combine(Path.GetTempPath(), "gametests", Guid.NewGuid().ToString("N"));
        Program.Setup(Program.FindGameRoot(AppContext.BaseDirectory), DataDir);
        PlayerPrefs.Reload();
        if (start) Player.Boot(typeof(GameManager).Assembly);
    }
}
