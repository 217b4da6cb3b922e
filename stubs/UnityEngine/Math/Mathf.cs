// Stand-in for the Unity engine: Mathf.
using System;

namespace UnityEngine;

public static class Mathf
{
    public const float Deg2Rad = (float)Math.PI / 180f;
    public const float Rad2Deg = 180f / (float)Math.PI;
    public const float Infinity = float.PositiveInfinity;

    public static int Abs(int value) => Math.Abs(value);
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
    public static float Clamp01(float value) => Clamp(value, 0f, 1f);
    public static int Max(int a, int b) => a > b ? a : b;
    public static float Max(float a, float b) => a > b ? a : b;
    public static int Min(int a, int b) => a < b ? a : b;
    public static float Min(float a, float b) => a < b ? a : b;
    public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
    public static int FloorToInt(float f) => (int)Math.Floor(f);
}
