// Stand-in for the Unity engine: UnityEngine.UI (Image, Text, Slider, Toggle, Button, GridLayoutGroup).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
public abstract class Graphic : MonoBehaviour
{
    [field: SerializeField] public virtual Color color { get; set; } = Color.white;
}

public class Image : Graphic
{
    [SerializeField] float m_FillAmount = 1f;
    [field: SerializeField] public Sprite sprite { get; set; }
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
    // Interactable and enabled.
    internal bool Usable() => interactable && m_EnabledSent;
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
    [SerializeField] float m_Value;
    /// <summary>
    /// This stub clamps to 0–1 and raises no change event, while Unity clamps to minValue–maxValue
    /// and invokes onValueChanged.
    /// </summary>
    public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
}

/// <summary>
/// The body is empty here, so children are never laid out, unlike Unity.
/// </summary>
public class GridLayoutGroup : MonoBehaviour { }
