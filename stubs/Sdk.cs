// Small replacements of the VR SDK pieces the scripts use (the SDKs are not available here):
// VRInteractiveItem and VRInput (Unity's VR sample utilities), ONSPAudioSource (the Oculus
// spatializer), GvrAudioSource (Google VR audio) and OVRPlugin/OVRManager (the Oculus headset).
// The host raises their events: the gaze calls Over/Out, the headset button Click.
using System;
using UnityEngine;

namespace VRStandardAssets.Utils
{
    public class VRInteractiveItem : MonoBehaviour
    {
        public event Action OnOver, OnOut, OnClick, OnDoubleClick;

        public void Over() => OnOver?.Invoke();
        public void Out() => OnOut?.Invoke();
        public void Click() => OnClick?.Invoke();
        public void DoubleClick() => OnDoubleClick?.Invoke();
    }

    /// <summary>The headset button.</summary>
    public class VRInput : MonoBehaviour
    {
        public event Action OnClick;

        public void Click() => OnClick?.Invoke();
    }
}

/// <summary>Spatializes a source: it plays in 3D.</summary>
public class ONSPAudioSource : MonoBehaviour
{
    public void SetAudioSource(AudioSource source) => source.spatialBlend = 1f;
}

public class GvrAudioSource : MonoBehaviour { }

/// <summary>Whether the headset is on, as the host says.</summary>
public static class OVRPlugin
{
    public static bool userPresent = true;
}

public class OVRManager : MonoBehaviour
{
    public static OVRManager instance;
    public bool isUserPresent => OVRPlugin.userPresent;

    private void Awake() => instance = this;
}
