// Stand-in for the JSONObject plug-in (a JSON tree parsed from text): only the members the SDK layer calls.
// Text that is not JSON gives a NULL object, unless strict, which throws.
using System;
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public string str;
    public double n;
    public long i;
    public bool b;
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();

    public JSONObject() { }
    public JSONObject(string str) : this(str, -2, false, false) { }

    /// <summary>maxDepth -2 means no limit; a deeper tree (when not storing excess levels) is cut as NULL.</summary>
    public JSONObject(string str, int maxDepth, bool storeExcessLevels, bool strict)
    {
        try
        {
            using (var doc = JsonDocument.Parse(str ?? ""))
                From(doc.RootElement, maxDepth);
        }
        catch (JsonException)
        {
            if (strict) throw;
            type = Type.NULL;
        }
    }

    JSONObject(JsonElement e, int depth) { From(e, depth); }

    void From(JsonElement e, int depth)
    {
        if (depth == -1) return;
        int next = depth == -2 ? -2 : depth - 1;
        switch (e.ValueKind)
        {
            case JsonValueKind.String: type = Type.STRING; str = e.GetString(); break;
            case JsonValueKind.Number:
                type = Type.NUMBER; n = e.GetDouble();
                i = e.TryGetInt64(out long l) ? l : (long)n;
                break;
            case JsonValueKind.True: case JsonValueKind.False: type = Type.BOOL; b = e.GetBoolean(); break;
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (var p in e.EnumerateObject()) { keys.Add(p.Name); list.Add(new JSONObject(p.Value, next)); }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (var v in e.EnumerateArray()) list.Add(new JSONObject(v, next));
                break;
        }
    }

    public bool IsNull { get { return type == Type.NULL; } }
    public bool IsNumber { get { return type == Type.NUMBER; } }

    public JSONObject this[string name] { get { int k = keys.IndexOf(name); return k < 0 ? null : list[k]; } }

    public static implicit operator bool(JSONObject o) { return o != null; }
}
