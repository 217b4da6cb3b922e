// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject m_GameObject;
    internal int m_Seq, m_Order;
    internal bool m_Awoken, m_EnabledSent, m_Started;

    public GameObject gameObject => m_GameObject;
    public Transform transform => m_GameObject?.m_Transform;
    public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
    public bool CompareTag(string tag) => m_GameObject.CompareTag(tag);
    internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
    internal override void SetName(string value) { if (m_GameObject != null) m_GameObject.name = value; else base.SetName(value); }
    internal virtual bool EnabledSelf => true;
    internal virtual IEnumerable<Object> OwnedObjects() => Array.Empty<Object>();

    public T GetComponent<T>() => m_GameObject.GetComponent<T>();
    public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
    public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
    public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
}

public class Behaviour : Component
{
    [SerializeField] bool m_Enabled = true;
    public bool enabled
    {
        get => m_Enabled;
        set { Host.Enter(); if (m_Enabled == value) return; m_Enabled = value; Engine.Sync(this); }
    }
    internal override bool EnabledSelf => m_Enabled;
}

/// <summary>
/// Only the Coroutine forms of StartCoroutine and StopCoroutine exist here; Unity also offers
/// string-named forms, StopAllCoroutines, Invoke and more.
/// </summary>
public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator routine) => Coroutines.Start(this, routine);
    public void StopCoroutine(Coroutine routine) => Coroutines.Stop(this, routine);
}
