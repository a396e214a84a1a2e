/*
 * Each UpdateLogic rebuilds the C# object tab's text from ObjectTracker's live counts per type.
 * Types are sorted ordinally by full name and filtered by the search string, and a total of the
 * shown counts heads the text.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The console's C# object tab: the live instances of each type ObjectTracker and MonoTracker count,
/// filtered by the search string.
/// </summary>
public class DebugTracker : DebugBase {

    static DebugTracker instance = null;
    public static DebugTracker Ins
    {
        get
        {
            if (instance == null)
            {
                instance = new DebugTracker();
            }
            return instance;
        }
        set { instance = value; }
    }

    public override void Init()
    {
        base.Init();
        mModule = "c#对象";
    }

    protected override void UpdateLogic()
    {
        base.UpdateLogic();

        // The counts are copied into a list so they can be sorted without touching the tracker's
        // own collection.
        List<KeyValuePair<Type, int>> counts = new List<KeyValuePair<Type, int>>(ObjectTracker.GetLiveCounts());
        counts.Sort((a, b) => string.CompareOrdinal(a.Key.FullName, b.Key.FullName));

        StringBuilder sb = new StringBuilder();
        int total = 0;
        foreach (var pair in counts)
        {
            if (mSearchStr.Length > 0 && !pair.Key.FullName.ToLower().Contains(mSearchStr.ToLower()))
            {
                continue;
            }
            sb.AppendFormat("{0} : {1}\n", pair.Key.FullName, pair.Value);
            // The total counts only the types that pass the filter, not every tracked type.
            total += pair.Value;
        }
        mFinalStr = string.Format("Total : {0}\n{1}", total, sb);
    }
}
