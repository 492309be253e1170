using UnityEngine;

/// Standard interface for any object wishing to respond to the gaze pointer.
public interface IGvrGazeResponder {
    // Gaze events.
    void OnGazeEnter();
    void OnGazeExit();
    void OnGazeTrigger();
}
