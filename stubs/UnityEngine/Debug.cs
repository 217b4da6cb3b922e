// Stand-in for the Unity engine: Debug (console log) and Gizmos (no drawing).
using System;

namespace UnityEngine;

public static class Debug
{
    public static void Log(object message) { Console.WriteLine(message); Application.Log(message?.ToString(), LogType.Log); }
    public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); Application.Log(message?.ToString(), LogType.Warning); }
    public static void LogError(object message) { Console.WriteLine("Error: " + message); Application.Log(message?.ToString(), LogType.Error); }
    /// <summary>
    /// Draws nothing here; Unity shows the line in the Scene view.
    /// </summary>
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
}

public static class Gizmos
{
    public static Color color { get; set; } = Color.white;
    public static void DrawSphere(Vector3 center, float radius) { }
}
