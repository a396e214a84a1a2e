// Stand-in for the Unity player's input: keys, mouse clicks, typed text and GUI button presses given on the
// command line, each at a frame, and a print of what OnGUI drew at a frame.
//   --key N:KeyCode   tap a key at frame N         --press N:Label   press the GUI button with that label
//   --type N:text     type text at frame N         --click N:x,y     click the mouse at a screen point
//   --show-gui N      print the GUI controls drawn at frame N
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class ScriptedInput
{
    static readonly List<(int frame, string kind, string arg)> s_actions = new List<(int, string, string)>();

    /// <summary>Takes one option at args[i] if it is an input option; returns whether it was.</summary>
    public static bool Parse(string[] args, ref int i)
    {
        string kind = args[i];
        if (kind != "--key" && kind != "--press" && kind != "--type" && kind != "--click" && kind != "--show-gui") return false;
        string value = args[++i];
        int colon = value.IndexOf(':');
        int frame = int.Parse(colon < 0 ? value : value.Substring(0, colon));
        s_actions.Add((frame, kind, colon < 0 ? "" : value.Substring(colon + 1)));
        return true;
    }

    /// <summary>Before a frame: scripts what goes down in it.</summary>
    public static void BeforeFrame()
    {
        int frame = Time.frameCount + 1;
        foreach (var a in s_actions)
        {
            if (a.frame != frame) continue;
            Console.WriteLine("[player] frame " + frame + ": " + a.kind.Substring(2) + " " + a.arg);
            if (a.kind == "--key") Input.TapKey((KeyCode)Enum.Parse(typeof(KeyCode), a.arg));
            else if (a.kind == "--press") GUI.Press(a.arg);
            else if (a.kind == "--type") Input.TypeText(a.arg);
            else if (a.kind == "--click")
            {
                string[] xy = a.arg.Split(',');
                Input.Click(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
            }
        }
    }

    /// <summary>After a frame: prints what OnGUI drew, where asked.</summary>
    public static void AfterFrame()
    {
        foreach (var a in s_actions)
            if (a.kind == "--show-gui" && a.frame == Time.frameCount)
                foreach (var c in GUI.Drawn) Console.WriteLine("[gui] " + c.kind + " " + c.rect + " " + c.text);
    }
}
