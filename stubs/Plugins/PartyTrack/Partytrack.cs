// Stand-in for the Party Track attribution SDK (reached by reflection from SWPartyTrackWrapper): keeps the payments
// it would send in Sent; payments before start are dropped.
using System.Collections.Generic;
using UnityEngine;

public class Partytrack
{
    public static readonly List<string> Sent = new List<string>();
    static bool s_started;
    static Partytrack() { Player.ResetHooks += () => { Sent.Clear(); s_started = false; }; }

    public static void start(int appId, string appKey) { s_started = true; Sent.Add("start " + appId); }
    public static void openDebugInfo() { }
    public static void sendPayment(string itemName, int itemNum, string currency, double price)
    {
        if (!s_started) { Debug.LogWarning("Party Track: payment before start, dropped"); return; }
        Sent.Add("payment " + itemName + " x" + itemNum + " " + price.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + currency);
    }
}
