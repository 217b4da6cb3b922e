// Stand-in for the Unity engine: UnityEngine.EventSystems (EventSystem, PointerEventData, handler interfaces).
namespace UnityEngine.EventSystems;

public class EventSystem : MonoBehaviour
{
    public static EventSystem current { get; set; }
    void OnEnable() => current = this;
    void OnDisable() { if (current == (object)this) current = null; }
}

public class BaseEventData
{
    public BaseEventData(EventSystem eventSystem) => this.eventSystem = eventSystem;
    internal EventSystem eventSystem { get; }
}

public class PointerEventData : BaseEventData
{
    public enum InputButton { Left = 0, Right = 1, Middle = 2 }
    public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    public Vector2 position { get; set; }
    public Vector2 delta { get; set; }
    public Vector2 pressPosition { get; set; }
    public InputButton button { get; set; }
}

public interface IEventSystemHandler { }
public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
