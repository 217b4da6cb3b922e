// Stand-in for the Unity engine: Camera, audio, particles, renderers, blank assets (Sprite, Material) and Resources.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Camera : Behaviour
{
    [field: SerializeField] public float farClipPlane { get; set; } = 1000f;

    // The first enabled camera on a live active object tagged "MainCamera".
    public static Camera main
    {
        get
        {
            foreach (Camera c in Engine.FindLive(typeof(Camera))) if (c.enabled && c.CompareTag("MainCamera")) return c;
            return null;
        }
    }

    // A plain perspective: a 60° vertical field of view on the screen's aspect.
    static readonly float TanHalf = (float)Math.Tan(30f * Mathf.Deg2Rad);
    static float Aspect => Screen.width / (float)Screen.height;
    /// <summary>
    /// Unity projects with the camera's own field of view and pixel rect; this stub always uses the
    /// fixed 60° view over the full screen.
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 position)
    {
        var t = transform;
        Vector3 l = Quaternion.Inverse(t.rotation) * (position - t.position);
        float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
        float nx = l.x / (z * TanHalf * Aspect), ny = l.y / (z * TanHalf);
        return new Vector3((nx + 1f) * 0.5f * Screen.width, (ny + 1f) * 0.5f * Screen.height, l.z);
    }
    public Vector3 ScreenToWorldPoint(Vector3 position)
    {
        float z = position.z;
        float nx = position.x / Screen.width * 2f - 1f, ny = position.y / Screen.height * 2f - 1f;
        var l = new Vector3(nx * z * TanHalf * Aspect, ny * z * TanHalf, z);
        return transform.position + transform.rotation * l;
    }
}

public class AudioClip : Object
{
    AudioClip() { }
    public AudioClip(string name) => m_Name = name;
}

public class AudioSource : Behaviour
{
    [SerializeField] float m_Volume = 1f;
    // Every clip this source played, in order.
    public readonly List<AudioClip> played = new();
    public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
    [field: SerializeField] public float pitch { get; set; } = 1f;
    /// <summary>
    /// Stop does nothing and PlayOneShot only records the clip, while Unity's AudioSource stops and
    /// plays sound.
    /// </summary>
    public void Stop() { }
    public void PlayOneShot(AudioClip clip) => played.Add(clip);
}

public sealed class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }
    // How many times Play was called.
    public int playCount { get; private set; }
    /// <summary>
    /// withChildren is ignored and isPlaying never returns to false, while Unity plays child
    /// systems too and clears isPlaying when the system finishes.
    /// </summary>
    public void Play(bool withChildren = true) { isPlaying = true; playCount++; }
}

public sealed class Sprite : Object
{
    Sprite() { }
    public Sprite(string name) => m_Name = name;
}

public class Material : Object
{
    Material() { }
    public Material(string name) => m_Name = name;
}

public class Renderer : Component
{
    [field: SerializeField] public bool enabled { get; set; } = true;
}
public class SkinnedMeshRenderer : Renderer { }
public class TrailRenderer : Renderer { }

public static class Resources
{
    internal static readonly Dictionary<string, Object> s_Assets = new();
    public static T Load<T>(string path) where T : Object
    {
        var a = s_Assets.TryGetValue(path, out var o) && Object.Alive(o) ? o : null;
        if (a is T t) return t;
        return a is GameObject go && typeof(Component).IsAssignableFrom(typeof(T)) ? go.GetComponent(typeof(T)) as T : null;
    }
}
