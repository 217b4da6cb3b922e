// Stand-in for the Unity engine: Object (null rules, Instantiate, Destroy, Find) and ScriptableObject.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Object
{
    static int s_NextId;
    internal int m_Id = ++s_NextId;
    internal bool m_Destroyed;
    internal string m_Name;

    public string name { get => GetName(); set => SetName(value); }
    internal virtual string GetName() => m_Name ?? "";
    internal virtual void SetName(string value) => m_Name = value;

    public int GetInstanceID() => m_Id;
    public override int GetHashCode() => m_Id;
    public override bool Equals(object other) => other is Object o ? this == o : other is null && !Alive(this);
    public override string ToString() => Alive(this) ? $"{name} ({GetType().FullName})" : "null";

    internal static bool Alive(Object o) => o is not null && !o.m_Destroyed;
    public static implicit operator bool(Object exists) => Alive(exists);
    public static bool operator ==(Object x, Object y)
    {
        bool xNull = x is null, yNull = y is null;
        if (xNull && yNull) return true;
        if (yNull) return !Alive(x);
        if (xNull) return !Alive(y);
        return ReferenceEquals(x, y);
    }
    public static bool operator !=(Object x, Object y) => !(x == y);

    public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
    public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
    public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
        (T)Cloner.Clone(original, parent, worldPositionStays);

    public static void Destroy(Object obj) => Engine.Destroy(obj, false);
    public static void DestroyImmediate(Object obj) => Engine.Destroy(obj, true);
    public static void DontDestroyOnLoad(Object target) => Scenes.DontDestroyOnLoad(target);

    public static T FindObjectOfType<T>() where T : Object
    {
        foreach (var o in Engine.FindLive(typeof(T))) return (T)o;
        return null;
    }
    public static T[] FindObjectsOfType<T>() where T : Object
    {
        var list = new List<T>();
        foreach (var o in Engine.FindLive(typeof(T))) list.Add((T)o);
        return list.ToArray();
    }
}

public class ScriptableObject : Object
{
    internal bool m_Enabled;

    public static T CreateInstance<T>() where T : ScriptableObject
    {
        Host.Enter();
        var so = (T)Activator.CreateInstance(typeof(T), true);
        so.Wake();
        return so;
    }
    internal void Wake()
    {
        Messages.Send(this, "Awake");
        if (!m_Destroyed && !m_Enabled) { m_Enabled = true; Messages.Send(this, "OnEnable"); }
    }
}
