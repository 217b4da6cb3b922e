// Stand-in for the Unity engine: Canvas and CanvasGroup.
namespace UnityEngine;

[RequireComponent(typeof(RectTransform))]
public sealed class Canvas : Behaviour
{
    [field: SerializeField] public int sortingOrder { get; set; }
}

public sealed class CanvasGroup : Behaviour { }
