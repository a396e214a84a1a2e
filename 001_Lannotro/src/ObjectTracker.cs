using System;
using System.Collections.Generic;

/// <summary>
/// Counts the live instances of each tracked type, for the debug console's tracker tab. Plain objects
/// count from construction until the collector finalizes them.
/// </summary>
public class ObjectTracker
{
    static readonly Dictionary<Type, int> _liveCounts = new Dictionary<Type, int>();

    public ObjectTracker()
    {
        Track(GetType(), 1);
    }

    ~ObjectTracker()
    {
        Track(GetType(), -1);
    }

    public static void Track(Type type, int delta)
    {
        lock (_liveCounts)
        {
            int count;
            _liveCounts.TryGetValue(type, out count);
            _liveCounts[type] = count + delta;
        }
    }

    public static Dictionary<Type, int> GetLiveCounts()
    {
        lock (_liveCounts)
        {
            return new Dictionary<Type, int>(_liveCounts);
        }
    }
}
