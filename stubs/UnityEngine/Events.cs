// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public delegate void UnityAction();
public delegate void UnityAction<T0>(T0 arg0);

/// <summary>
/// Only listeners added at runtime exist here; Unity's events also call listeners set up in the
/// Inspector.
/// </summary>
public abstract class UnityEventBase
{
    readonly List<Delegate> m_Calls = new();
    internal void Add(Delegate d) => m_Calls.Add(d);
    internal void Remove(Delegate d) { int i = m_Calls.LastIndexOf(d); if (i >= 0) m_Calls.RemoveAt(i); }
    public void RemoveAllListeners() => m_Calls.Clear();
    internal Delegate[] Calls => m_Calls.ToArray();
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    public void AddListener(UnityAction call) => Add(call);
    public void RemoveListener(UnityAction call) => Remove(call);
    public void Invoke() { foreach (UnityAction c in Calls) c(); }
}

[Serializable]
public class UnityEvent<T0> : UnityEventBase
{
    public void AddListener(UnityAction<T0> call) => Add(call);
    public void RemoveListener(UnityAction<T0> call) => Remove(call);
    public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls) c(arg0); }
}
