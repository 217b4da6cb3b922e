// Stand-in for the Unity engine: PlayerPrefs, kept in memory and written to PlayerPrefs.json under persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine;

public static class PlayerPrefs
{
    // Values are kept as "i:5" (type tag, then value) so that a key keeps its type across runs.
    static Dictionary<string, string> s_Values = new();
    static string s_LoadedFrom;
    static readonly object s_Lock = new();
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
    static Dictionary<string, string> Values()
    {
        if (s_LoadedFrom == FilePath) return s_Values;
        s_LoadedFrom = FilePath;
        s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new() : new();
        return s_Values;
    }
    static string Get(string key)
    {
        lock (s_Lock) return Values().TryGetValue(key, out var v) && v[0] == 'i' ? v.Substring(2) : null;
    }
    static void Write()
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(FilePath, JsonSerializer.Serialize(Values()));
    }

    public static int GetInt(string key) => GetInt(key, 0);
    public static int GetInt(string key, int defaultValue) => Get(key) is string v ? int.Parse(v, Inv) : defaultValue;
    public static void SetInt(string key, int value) { lock (s_Lock) { Values()[key] = "i:" + value.ToString(Inv); Write(); } }
    public static void DeleteAll() { lock (s_Lock) { Values().Clear(); Write(); } }
}
