// Stand-in for the Unity engine: Time, Application, Screen.
using System;
using System.IO;

namespace UnityEngine;

public static class Time
{
    internal static double s_Time, s_Unscaled;
    public static float deltaTime { get; internal set; }
    public static float unscaledDeltaTime { get; internal set; }
    public static float timeScale { get; set; } = 1f;
    public static float fixedDeltaTime { get; set; } = 0.02f;
    public static int frameCount { get; internal set; }

    internal static void Reset()
    {
        s_Time = s_Unscaled = 0; deltaTime = unscaledDeltaTime = 0f;
        timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
    }
}

public static class Application
{
    static string s_Persistent = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-standin", "persistent");
    public static bool isPlaying => true;
    public static string persistentDataPath { get => s_Persistent; set => s_Persistent = value; }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);
    public static event LogCallback logMessageReceived;
    internal static void Log(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
}

public enum LogType { Error, Warning, Log, Exception }

public static class Screen
{
    /// <summary>
    /// This stub always gives 1080 by 1920, while Unity reports the actual screen or window size.
    /// </summary>
    public static int width => 1080;
    public static int height => 1920;
}
