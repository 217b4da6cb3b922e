// Stand-in for the Unity engine: AsyncOperation and the scene bookkeeping behind SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class AsyncOperation
{
    Action<AsyncOperation> m_Completed;
    public bool isDone { get; private set; }
    public float progress { get; internal set; }
    public bool allowSceneActivation { get; set; } = true;
    public event Action<AsyncOperation> completed
    {
        add { if (isDone) value?.Invoke(this); else m_Completed += value; }
        remove => m_Completed -= value;
    }
    internal void Finish() { progress = 1f; isDone = true; var c = m_Completed; m_Completed = null; c?.Invoke(this); }
}

// Scene bookkeeping: registered scenes, loaded scenes, the asset and DontDestroyOnLoad pseudo-scenes.
static class Scenes
{
    internal const int AssetHandle = -1;
    internal sealed class Data { public int handle, buildIndex; public string name; }
    internal static readonly Dictionary<string, (int index, Action build)> s_Registered = new Dictionary<string, (int, Action)>();
    internal static readonly List<Data> s_Loaded = new();
    internal static Data s_Active, s_Building, s_DontDestroy;
    static int s_NextHandle;

    internal static Data New(string name, int buildIndex) => new Data { handle = ++s_NextHandle, name = name, buildIndex = buildIndex };
    internal static Data Get(int handle) =>
        s_DontDestroy != null && s_DontDestroy.handle == handle ? s_DontDestroy : s_Loaded.FirstOrDefault(d => d.handle == handle);

    // Where new objects go: the scene being built, else the active scene (an untitled one if none).
    internal static int TargetScene()
    {
        if (s_Building != null) return s_Building.handle;
        if (s_Active == null) { s_Active = New("Untitled", -1); s_Loaded.Add(s_Active); }
        return s_Active.handle;
    }
    internal static void Register(string name, int buildIndex, Action build) => s_Registered[name] = (buildIndex, build);

    internal static void DontDestroyOnLoad(Object target)
    {
        var go = target as GameObject ?? (target as Component)?.m_GameObject;
        if (go == null || go.IsAsset) return;
        if (go.m_Transform.m_Parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
        s_DontDestroy ??= New("DontDestroyOnLoad", -1);
        go.m_Transform.SetScene(s_DontDestroy.handle);
    }
}
