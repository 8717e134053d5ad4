// Stand-in for the JCloud key-value store: values kept in memory.
using System.Collections.Generic;

public static class JCloudData
{
    /// <summary>
    /// Kept in memory only, whereas the real store persists values across launches.
    /// </summary>
    static readonly Dictionary<string, object> values = new Dictionary<string, object>();

    public static int GetInt(string key) { return values.TryGetValue(key, out object v) ? (int)v : 0; }

    public static void SetInt(string key, int value) { values[key] = value; }

    public static string GetString(string key) { return values.TryGetValue(key, out object v) ? (string)v : ""; }

    public static void SetString(string key, string value) { values[key] = value; }
}
