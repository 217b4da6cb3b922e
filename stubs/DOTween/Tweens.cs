// Stand-in for DOTween: transform tweens run on the frame loop (ease OutQuad, scaled time).
using System;
using UnityEngine;

namespace DG.Tweening;

/// <summary>
/// Unlike DOTween's Tweener, this one has no controls such as Kill, callbacks, loops or a choice of
/// ease; it only runs to its end or stops when its target is destroyed.
/// </summary>
public sealed class Tweener
{
    readonly Transform m_Target;
    readonly Action<Transform, float> m_Apply;
    readonly float m_Duration;
    float m_Elapsed;

    internal Tweener(Transform target, float duration, Action<Transform, float> apply)
    {
        m_Target = target; m_Duration = duration; m_Apply = apply;
        if (duration <= 0f) { Apply(1f); return; }
        Host.AddTicker(Tick);
    }
    void Apply(float t) { if (m_Target) m_Apply(m_Target, t); }
    bool Tick()
    {
        if (!m_Target) return false;
        m_Elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(m_Elapsed / m_Duration);
        Apply(t * (2f - t));
        return t < 1f;
    }
}

public static class ShortcutExtensions
{
    public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
    {
        var from = target.localPosition;
        return new Tweener(target, duration, (t, k) => t.localPosition = Vector3.Lerp(from, endValue, k));
    }
    public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
    {
        var from = target.localRotation; var to = Quaternion.Euler(endValue);
        return new Tweener(target, duration, (t, k) => t.localRotation = Quaternion.Slerp(from, to, k));
    }
    public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
    {
        var from = target.localScale;
        return new Tweener(target, duration, (t, k) => t.localScale = Vector3.Lerp(from, endValue, k));
    }
}
