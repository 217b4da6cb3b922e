// Stand-in for the Unity engine: Transform and RectTransform (a real parent/child hierarchy).
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component
{
    [SerializeField] internal Vector3 m_LocalPosition;
    [SerializeField] internal Quaternion m_LocalRotation = Quaternion.identity;
    [SerializeField] internal Vector3 m_LocalScale = Vector3.one;
    internal Transform m_Parent;
    internal readonly List<Transform> m_Children = new();

    internal Transform() { }

    public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
    public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value.Unit(); }
    public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

    public Vector3 position
    {
        get => m_Parent != null ? m_Parent.TransformPoint(m_LocalPosition) : m_LocalPosition;
        set => m_LocalPosition = m_Parent != null ? m_Parent.InverseTransformPoint(value) : value;
    }
    public Quaternion rotation
    {
        get => m_Parent != null ? m_Parent.rotation * m_LocalRotation : m_LocalRotation;
        set => m_LocalRotation = (m_Parent != null ? Quaternion.Inverse(m_Parent.rotation) * value : value).Unit();
    }
    public Vector3 eulerAngles => rotation.eulerAngles;
    public Vector3 lossyScale => m_Parent != null ? Vector3.Scale(m_Parent.lossyScale, m_LocalScale) : m_LocalScale;

    public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

    public Vector3 TransformPoint(Vector3 p)
    {
        Vector3 v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
        return m_Parent != null ? m_Parent.TransformPoint(v) : v;
    }
    public Vector3 InverseTransformPoint(Vector3 p)
    {
        if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
        Vector3 v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
        return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
    }
    static float Div(float a, float b) => b == 0f ? 0f : a / b;

    public void LookAt(Transform target) => LookAt(target.position);
    public void LookAt(Vector3 worldPosition)
    {
        Vector3 d = worldPosition - position;
        if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, Vector3.up);
    }
    public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = m_LocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

    public Transform parent { get => m_Parent; set => SetParent(value, true); }
    public int childCount => m_Children.Count;
    public Transform GetChild(int index)
    {
        // This stub throws InvalidOperationException, where Unity throws UnityException with the
        // same message.
        if (index < 0 || index >= m_Children.Count) throw new InvalidOperationException("Transform child out of bounds");
        return m_Children[index];
    }
    public Transform Find(string n)
    {
        Transform t = this;
        foreach (var part in n.Split('/'))
        {
            Transform next = null;
            foreach (var ch in t.m_Children) if (ch.m_GameObject.name == part) { next = ch; break; }
            if (next == null) return null;
            t = next;
        }
        return t;
    }
    public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == (object)p) return true; return false; }

    public int GetSiblingIndex() => m_Parent != null ? m_Parent.m_Children.IndexOf(this) : 0;
    void SetSiblingIndex(int index)
    {
        if (m_Parent == null) return;
        var l = m_Parent.m_Children; l.Remove(this); l.Insert(Math.Clamp(index, 0, l.Count), this);
    }
    public void SetAsFirstSibling() => SetSiblingIndex(0);
    public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

    public void SetParent(Transform p) => SetParent(p, true);
    public void SetParent(Transform p, bool worldPositionStays)
    {
        Host.Enter();
        if (p == (object)m_Parent) return;
        if (p != null && p.IsChildOf(this)) { Debug.LogError($"Can't parent '{name}' under its own child '{p.name}'"); return; }
        Vector3 pos = position, scale = lossyScale; Quaternion rot = rotation;
        m_Parent?.m_Children.Remove(this);
        m_Parent = p;
        if (p != null) { p.m_Children.Add(this); SetScene(p.m_GameObject.m_Scene); }
        if (worldPositionStays)
        {
            position = pos; rotation = rot;
            Vector3 ps = p != null ? p.lossyScale : Vector3.one;
            m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
        }
        Engine.Refresh(m_GameObject);
    }
    internal void SetScene(int scene)
    {
        m_GameObject.m_Scene = scene;
        foreach (var ch in m_Children) ch.SetScene(scene);
    }
}

public sealed class RectTransform : Transform
{
    [SerializeField] Vector2 m_AnchoredPosition;
    [SerializeField] Vector2 m_SizeDelta;
    internal RectTransform() { }
    public Vector2 anchoredPosition { get => m_AnchoredPosition; set => m_AnchoredPosition = value; }
    public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
    // Anchors are not modelled: the rectangle is the size, centred on the pivot.
    public Rect rect => new Rect(-m_SizeDelta.x / 2f, -m_SizeDelta.y / 2f, m_SizeDelta.x, m_SizeDelta.y);
}

/// <summary>
/// This stub has only the four fields and the constructor, without Unity's Rect members such as
/// xMin, center or Contains.
/// </summary>
public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}
