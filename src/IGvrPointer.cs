using UnityEngine;

/// Interface for an object that casts a ray into the scene and reports its
/// intersection.
///
/// This interface is designed to be compatible with both Unity input events and
/// direct calls. That is, an object that implements the IGvrPointer interface
/// can receive uGUI events: OnPointerEnter, OnPointerExit, OnPointerClick, or
/// IGvrPointer events.
public interface IGvrPointer {
  // Pointer events.
  void OnInputModuleEnabled();
  void OnInputModuleDisabled();
  void OnPointerEnter(GameObject targetObject, Vector3 intersectionPosition,
      Ray intersectionRay, bool isInteractive);
  void OnPointerHover(GameObject targetObject, Vector3 intersectionPosition,
      Ray intersectionRay, bool isInteractive);
  void OnPointerExit(GameObject targetObject);
  /// <summary>
  /// Click is split into down and up, so a press can be held across frames.
  /// </summary>
  void OnPointerClickDown();
  void OnPointerClickUp();

  // Access to scene raycasts.
  float GetMaxPointerDistance();
  /// <summary>
  /// Scene raycasts take their origin and direction from this transform.
  /// </summary>
  Transform GetPointerTransform();
  void GetPointerRadius(out float innerRadius, out float outerRadius);
}
