// Stand-in for the Unity engine: Canvas and CanvasGroup.
namespace UnityEngine;

public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

[RequireComponent(typeof(RectTransform))]
public sealed class Canvas : Behaviour
{
    [field: SerializeField] public int sortingOrder { get; set; }
    [field: SerializeField] public RenderMode renderMode { get; set; }
}

public sealed class CanvasGroup : Behaviour
{
    [SerializeField] float m_Alpha = 1f;
    public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
    [field: SerializeField] public bool interactable { get; set; } = true;
    [field: SerializeField] public bool blocksRaycasts { get; set; } = true;
}
