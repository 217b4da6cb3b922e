// Stand-in for the Unity engine: the object registry, message sending, activation, batches and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

static class Engine
{
    static readonly List<GameObject> s_Objects = new();
    static readonly List<Component> s_Components = new();
    static Component[] s_Snapshot = Array.Empty<Component>();
    static bool s_Dirty;
    static int s_Seq;
    static int s_BatchDepth;
    static readonly List<Component> s_Pending = new();
    static readonly List<Object> s_DestroyQueue = new();
    internal static bool s_InFrame;
    static readonly Dictionary<Type, int> s_Order = new();

    internal static void AddObject(GameObject go) => s_Objects.Add(go);
    internal static void Register(Component c)
    {
        c.m_Seq = ++s_Seq;
        c.m_Order = OrderOf(c.GetType());
        s_Components.Add(c);
        s_Dirty = true;
    }
    static int OrderOf(Type t)
    {
        lock (s_Order)
        {
            if (!s_Order.TryGetValue(t, out int o))
                s_Order[t] = o = t.GetCustomAttribute<DefaultExecutionOrder>(true)?.order ?? 0;
            return o;
        }
    }

    // Live components in execution order (DefaultExecutionOrder, then creation).
    internal static Component[] Components()
    {
        if (s_Dirty)
        {
            s_Components.RemoveAll(c => c.m_Destroyed);
            s_Snapshot = s_Components.OrderBy(c => c.m_Order).ThenBy(c => c.m_Seq).ToArray();
            s_Dirty = false;
        }
        return s_Snapshot;
    }
    // Whether the component is running: awake, enabled, on an active live scene object.
    internal static bool Running(Component c) => c.m_EnabledSent && !c.m_Destroyed;
    internal static IEnumerable<T> Running<T>() where T : Component
    {
        foreach (var c in Components()) if (c is T t && Running(c)) yield return t;
    }
    // Components counted by physics: on active live scene objects (enabled flags are checked by the caller).
    internal static IEnumerable<T> InScene<T>() where T : Component
    {
        foreach (var c in Components())
            if (c is T t && !c.m_Destroyed && !c.m_GameObject.IsAsset && !c.m_GameObject.m_BeingDestroyed && c.m_GameObject.activeInHierarchy) yield return t;
    }
    internal static IEnumerable<GameObject> LiveObjects()
    {
        foreach (var go in s_Objects.ToArray()) if (!go.m_Destroyed && !go.IsAsset) yield return go;
    }
    internal static IEnumerable<Object> FindLive(Type type)
    {
        foreach (var go in LiveObjects())
        {
            if (!go.activeInHierarchy) continue;
            if (type.IsInstanceOfType(go)) yield return go;
            else foreach (var c in go.m_Components.ToArray()) if (type.IsInstanceOfType(c)) yield return c;
        }
    }

    // activation
    internal static void BeginBatch() => s_BatchDepth++;
    internal static void EndBatch()
    {
        if (--s_BatchDepth > 0) return;
        while (s_Pending.Count > 0)
        {
            var list = s_Pending.Distinct().OrderBy(c => c.m_Order).ThenBy(c => c.m_Seq).ToList();
            s_Pending.Clear();
            foreach (var c in list) Sync(c);
        }
    }

    // Brings a component's messages in line with its state: Awake, OnEnable, OnDisable.
    internal static void Sync(Component c)
    {
        var go = c.m_GameObject;
        if (c.m_Destroyed || go == null) return;
        if (go.IsAsset) { c.m_EnabledSent = false; return; }
        if (s_BatchDepth > 0) { s_Pending.Add(c); return; }
        bool active = go.activeInHierarchy && !go.m_BeingDestroyed;
        if (active && !c.m_Awoken)
        {
            c.m_Awoken = true;
            Messages.Send(c, "Awake");
            if (c.m_Destroyed) return;
            active = go.activeInHierarchy && !go.m_BeingDestroyed;
        }
        bool want = active && c.EnabledSelf;
        if (want && !c.m_EnabledSent) { c.m_EnabledSent = true; Messages.Send(c, "OnEnable"); }
        else if (!want && c.m_EnabledSent) { c.m_EnabledSent = false; Messages.Send(c, "OnDisable"); }
        if (!go.activeInHierarchy && c is MonoBehaviour mb) Coroutines.StopAll(mb);
    }

    // Re-syncs every component under go after an activation or parent change.
    internal static void Refresh(GameObject go)
    {
        foreach (var c in go.m_Components.ToArray()) Sync(c);
        foreach (var ch in go.m_Transform.m_Children.ToArray()) Refresh(ch.m_GameObject);
    }

    // destruction
    internal static void Destroy(Object obj, bool immediate)
    {
        Host.Enter();
        if (!Object.Alive(obj)) return;
        if (obj is Transform)
        {
            Debug.LogError($"Can't destroy Transform component of '{obj.name}'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            return;
        }
        // Outside Host.Frame the object is destroyed at once, unlike Unity's Object.Destroy, which
        // always waits until after the current Update loop.
        if (immediate || !s_InFrame) DestroyNow(obj);
        else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
    }
    internal static void FlushDestroys()
    {
        while (s_DestroyQueue.Count > 0) { var o = s_DestroyQueue[0]; s_DestroyQueue.RemoveAt(0); DestroyNow(o); }
    }
    internal static void DestroyNow(Object obj)
    {
        if (!Object.Alive(obj)) return;
        if (obj is GameObject go) DestroyObject(go);
        else if (obj is Component c)
        {
            Retire(c, true);
            if (c.m_Awoken) Messages.Send(c, "OnDestroy");
            c.m_Destroyed = true; c.m_GameObject.m_Components.Remove(c); s_Dirty = true;
        }
        else
        {
            if (obj is ScriptableObject so)
            {
                if (so.m_Enabled) { so.m_Enabled = false; Messages.Send(so, "OnDisable"); }
                Messages.Send(so, "OnDestroy");
            }
            obj.m_Destroyed = true;
        }
    }
    static void Retire(Component c, bool messages)
    {
        if (c.m_EnabledSent) { c.m_EnabledSent = false; if (messages) Messages.Send(c, "OnDisable"); }
        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
    }
    // Destroys go and its children: OnDisable to all of them, then OnDestroy (none for assets).
    static void DestroyObject(GameObject root)
    {
        var all = new List<GameObject>();
        void Walk(Transform t) { if (t.m_GameObject.m_BeingDestroyed) return; all.Add(t.m_GameObject); foreach (var ch in t.m_Children) Walk(ch); }
        Walk(root.m_Transform);
        foreach (var go in all) go.m_BeingDestroyed = true;
        bool messages = !root.IsAsset;
        foreach (var go in all) foreach (var c in go.m_Components.ToArray()) Retire(c, messages);
        if (messages)
            foreach (var go in all) foreach (var c in go.m_Components.ToArray()) if (c.m_Awoken && !c.m_Destroyed) Messages.Send(c, "OnDestroy");
        root.m_Transform.m_Parent?.m_Children.Remove(root.m_Transform);
        root.m_Transform.m_Parent = null;
        foreach (var go in all)
        {
            go.m_Destroyed = true;
            foreach (var c in go.m_Components) c.m_Destroyed = true;
            s_Objects.Remove(go);
        }
        s_Dirty = true;
    }

    // Destroys every object (scene objects with messages, assets silently) and clears all state.
    internal static void Reset()
    {
        s_BatchDepth = 0; s_Pending.Clear(); s_DestroyQueue.Clear(); s_InFrame = false;
        foreach (var go in Roots()) DestroyNow(go);
        s_Objects.Clear(); s_Components.Clear(); s_Snapshot = Array.Empty<Component>(); s_Dirty = false;
    }
    internal static IEnumerable<GameObject> Roots() => s_Objects.Where(g => !g.m_Destroyed && g.m_Transform.m_Parent == null).ToArray();
}

// Finds message methods by name, whatever their access, walking base classes.
static class Messages
{
    static readonly Dictionary<(Type, string), MethodInfo> s_Cache = new();
    const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    /// <summary>
    /// Only these three messages may take a parameter; any other message method with one, such as
    /// OnTriggerExit(Collider) or OnCollisionExit(Collision), is never found or called, unlike
    /// Unity.
    /// </summary>
    static readonly HashSet<string> s_WithArg = new() { "OnApplicationFocus", "OnCollisionEnter", "OnTriggerEnter" };
    internal static MethodInfo Find(Type type, string name)
    {
        lock (s_Cache)
        {
            if (s_Cache.TryGetValue((type, name), out var m)) return m;
            int maxParams = s_WithArg.Contains(name) ? 1 : 0;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(Flags).FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length <= maxParams && !mi.IsGenericMethodDefinition);
            return s_Cache[(type, name)] = m;
        }
    }
    internal static bool Has(Object target, string name) => Find(target.GetType(), name) != null;

    internal static void Send(Object target, string name, object arg = null)
    {
        var m = Find(target.GetType(), name);
        if (m == null) return;
        try
        {
            var ps = m.GetParameters();
            var result = m.Invoke(target, ps.Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        }
        catch (TargetInvocationException e) { LogException(e.InnerException); }
    }
    internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
}
