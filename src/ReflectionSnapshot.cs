using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// This is a value type, so assigning it copies it. Edit the stored element, not a local copy.
/// </summary>
public struct ReflectionSnapshot {
  /// The AudioMixerSnapshot to transition to for this reflection profile.
  /// This snapshot should reference the provided AudioMixerGroup.
  public AudioMixerSnapshot mixerSnapshot;
  /// Amount of time in seconds to transition to this mixerSnapshot.
  public float fadeTime;
}
