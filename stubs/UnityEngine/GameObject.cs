// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public sealed class GameObject : Object
{
    internal readonly List<Component> m_Components = new();
    internal Transform m_Transform;
    internal bool m_ActiveSelf = true;
    internal bool m_BeingDestroyed;
    internal int m_Scene;
    string m_Tag = "Untagged";

    public GameObject(string name) : this(name, Scenes.TargetScene()) { }
    public GameObject(string name, params Type[] components) : this(name)
    {
        foreach (var t in components) AddComponent(t);
    }
    internal GameObject(string name, int scene)
    {
        Host.Enter();
        m_Name = name;
        m_Scene = scene;
        m_Transform = new Transform();
        Attach(m_Transform);
        Engine.AddObject(this);
    }

    public Transform transform => m_Transform;
    /// <summary>
    /// Any string is accepted and null is stored as Untagged; Unity only allows tags defined in the
    /// project's tag list.
    /// </summary>
    public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
    public bool CompareTag(string tag) => m_Tag == tag;
    /// <summary>
    /// Any int is kept here; Unity rejects layers outside 0 to 31.
    /// </summary>
    public int layer { get; set; }
    internal bool IsAsset => m_Scene == Scenes.AssetHandle;

    public bool activeSelf => m_ActiveSelf;
    public bool activeInHierarchy
    {
        get
        {
            for (var t = m_Transform; t != null; t = t.m_Parent)
                if (!t.m_GameObject.m_ActiveSelf) return false;
            return !m_Destroyed;
        }
    }
    public void SetActive(bool value)
    {
        Host.Enter();
        if (m_ActiveSelf == value || m_Destroyed) return;
        m_ActiveSelf = value;
        Engine.Refresh(this);
    }

    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public Component AddComponent(Type componentType)
    {
        Host.Enter();
        if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
        {
            Debug.LogError($"AddComponent asking for invalid type '{componentType}' on '{name}'");
            return null;
        }
        if (componentType == typeof(Transform)) return m_Transform;
        if (componentType == typeof(RectTransform)) return ReplaceTransform();
        foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            if (req.m_Type != null && !req.m_Type.IsAbstract && GetComponent(req.m_Type) == null) AddComponent(req.m_Type);
        return AddRaw(componentType);
    }

    internal Component AddRaw(Type type)
    {
        var c = (Component)Activator.CreateInstance(type, true);
        Attach(c);
        Engine.Register(c);
        Engine.Sync(c);
        return c;
    }
    void Attach(Component c) { c.m_GameObject = this; m_Components.Add(c); }

    internal RectTransform ReplaceTransform()
    {
        if (m_Transform is RectTransform rt0) return rt0;
        var old = m_Transform;
        var rt = new RectTransform { m_GameObject = this, m_LocalPosition = old.m_LocalPosition, m_LocalRotation = old.m_LocalRotation, m_LocalScale = old.m_LocalScale };
        rt.m_Parent = old.m_Parent;
        if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
        rt.m_Children.AddRange(old.m_Children);
        foreach (var ch in rt.m_Children) ch.m_Parent = rt;
        m_Components[m_Components.IndexOf(old)] = rt;
        m_Transform = rt;
        old.m_Destroyed = true;
        return rt;
    }

    public T GetComponent<T>() { foreach (var c in m_Components) if (c is T t) return t; return default; }
    public Component GetComponent(Type type) { foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c; return null; }
    public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in m_Components) if (c is T t) l.Add(t); return l.ToArray(); }

    public T GetComponentInChildren<T>(bool includeInactive = false)
    {
        var l = new List<T>(); Collect(m_Transform, includeInactive, l, true); return l.Count > 0 ? l[0] : default;
    }
    public T[] GetComponentsInChildren<T>(bool includeInactive = false)
    {
        var l = new List<T>(); Collect(m_Transform, includeInactive, l, false); return l.ToArray();
    }
    static bool Collect<T>(Transform t, bool includeInactive, List<T> l, bool first)
    {
        var go = t.m_GameObject;
        if (includeInactive || go.activeInHierarchy)
            foreach (var c in go.m_Components)
                if (c is T x) { l.Add(x); if (first) return true; }
        foreach (var ch in t.m_Children.ToArray())
            if (Collect(ch, includeInactive, l, first) && first) return true;
        return false;
    }
    public T GetComponentInParent<T>()
    {
        for (var t = m_Transform; t != null; t = t.m_Parent)
            if (t.m_GameObject.activeInHierarchy)
                foreach (var c in t.m_GameObject.m_Components) if (c is T x) return x;
        return default;
    }

    public static GameObject FindWithTag(string tag)
    {
        foreach (var go in Engine.LiveObjects())
            if (go.m_Tag == tag && go.activeInHierarchy) return go;
        return null;
    }
}
