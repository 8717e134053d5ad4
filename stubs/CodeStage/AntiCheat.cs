// Stand-in for the CodeStage Anti-Cheat Toolkit plug-in: plain values, prefs kept in a plain file
// under Application.persistentDataPath, and a speed-hack detector that detects nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;
        ObscuredInt(int value) { this.value = value; }
        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt o) { return o.value; }
        public override string ToString() { return value.ToString(); }
    }

    public static class ObscuredPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static string File { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null || loadedFrom != File)
                {
                    loadedFrom = File;
                    prefs = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                    // The stub writes only through Save or at quit, to a JSON file of plain
                    // strings. The real ObscuredPrefs stores encrypted entries through
                    // PlayerPrefs.
                    Application.quitting -= Save;
                    Application.quitting += Save;
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Prefs.TryGetValue(key, out string v) ? int.Parse(v) : defaultValue;
        }

        public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }

        public static bool GetBool(string key, bool defaultValue = false) { return GetInt(key, defaultValue ? 1 : 0) == 1; }

        public static void SetBool(string key, bool value) { SetInt(key, value ? 1 : 0); }

        public static string GetString(string key, string defaultValue = "")
        {
            return Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Prefs[key] = value; }

        public static void DeleteAll() { Prefs.Clear(); }

        public static void Save() { System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Prefs)); }
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    public static class SpeedHackDetector
    {
        static Action detected;

        public static void StartDetection(Action callback) { detected = callback; }
    }
}
