// Stand-in for the Unity engine: UnityEngine.UI (Image, Text, Slider, Toggle, Button, GridLayoutGroup).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public abstract class Graphic : MonoBehaviour
{
    [field: SerializeField] public virtual Color color { get; set; } = Color.white;
    [field: SerializeField] public bool raycastTarget { get; set; } = true;
}

public class Image : Graphic
{
    public enum Type { Simple, Sliced, Tiled, Filled }
    [SerializeField] float m_FillAmount = 1f;
    [field: SerializeField] public Sprite sprite { get; set; }
    [field: SerializeField] public Type type { get; set; }
    public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
}

public class Text : Graphic
{
    [SerializeField] string m_Text = "";
    public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
}

[RequireComponent(typeof(RectTransform))]
public class Selectable : MonoBehaviour
{
    [field: SerializeField] public bool interactable { get; set; } = true;
    // Interactable, enabled and not blocked by a non-interactable CanvasGroup above it.
    internal bool Usable()
    {
        if (!interactable || !isActiveAndEnabled) return false;
        for (var t = transform; t != null; t = t.m_Parent)
            foreach (var g in t.m_GameObject.GetComponents<CanvasGroup>()) if (g.enabled && !g.interactable) return false;
        return true;
    }
}

public class Button : Selectable, IPointerClickHandler
{
    [Serializable] public class ButtonClickedEvent : UnityEvent { }
    [field: SerializeField] public ButtonClickedEvent onClick { get; set; } = new();
    public virtual void OnPointerClick(PointerEventData eventData) { if (Usable()) onClick.Invoke(); }
}

public class Toggle : Selectable, IPointerClickHandler
{
    [Serializable] public class ToggleEvent : UnityEvent<bool> { }
    [SerializeField] bool m_IsOn;
    public ToggleEvent onValueChanged = new();
    public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
    public void SetIsOnWithoutNotify(bool value) => m_IsOn = value;
    public virtual void OnPointerClick(PointerEventData eventData) { if (Usable()) isOn = !isOn; }
}

public class Slider : Selectable
{
    [Serializable] public class SliderEvent : UnityEvent<float> { }
    [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
    [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new();
    public float minValue { get => m_MinValue; set { m_MinValue = value; this.value = m_Value; } }
    public float maxValue { get => m_MaxValue; set { m_MaxValue = value; this.value = m_Value; } }
    public float value
    {
        get => m_Value;
        set { float v = Mathf.Clamp(value, m_MinValue, m_MaxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
    }
}

public class GridLayoutGroup : MonoBehaviour { }
