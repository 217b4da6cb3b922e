// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, PointerEventData, handler interfaces).
namespace UnityEngine.EventSystems;

public class EventSystem : MonoBehaviour
{
    public static EventSystem current { get; set; }
    void OnEnable() => current = this;
    void OnDisable() { if (current == (object)this) current = null; }
}

/// <summary>
/// Unlike Unity's, built with no EventSystem argument and holding only position and delta.
/// </summary>
public class PointerEventData
{
    public Vector2 position { get; set; }
    public Vector2 delta { get; set; }
}

public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
public interface IDragHandler { void OnDrag(PointerEventData eventData); }
public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
