using UnityEngine.EventSystems;

/// Interface for events on hoverable GameObjects.  On hover enter/exit, use
/// ExecuteEvents.ExecuteHierarchy to call OnGvrPointerHover on the hoverable
/// GameObject.
///
/// GameObjects that implements this interface are expected to manage interaction
/// between IGvrPointers and their own colliders.
public interface IGvrPointerHoverHandler : IEventSystemHandler {
  /// <summary>
  /// ExecuteHierarchy stops at the nearest ancestor that has a handler, so a parent can handle
  /// hover for its child colliders.
  /// </summary>
  void OnGvrPointerHover(PointerEventData eventData);
}
