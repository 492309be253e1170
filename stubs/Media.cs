// Stand-in for the Unity engine (not rebuilt, not available here): audio, rendering, GUI, UI and
// VR settings. Sound is not played: AudioSource.Play prints "[sound] <object>: <clip>", and a
// source stays playing for the clip's length unless it loops. Nothing is drawn: materials keep
// their values, GUI.Label records its text for the frame and UI elements keep their state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps audio, material, renderer, screen, GUI and UI state in plain fields and dictionaries;
    /// AudioSource and Image advance their own timers in Update from frame time, and InputTracking
    /// turns the main camera's local rotation back to identity.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, spatialBlend;
        public bool loop;
        private bool playing, paused;
        private float played;

        public bool isPlaying => playing && !paused;

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            paused = false;
            played = 0;
            Console.WriteLine($"[sound] {gameObject.name}: {clip.name}");
        }

        public void Stop() => playing = paused = false;
        public void Pause() => paused = playing;
        public void UnPause() => paused = false;

        private void Update()
        {
            // The clip ends after its length in unscaled seconds whatever the pitch; in Unity a
            // pitch of 2 would end a 4-second clip after 2 seconds.
            if (isPlaying && !loop && (played += Time.unscaledDeltaTime) >= clip.length) playing = false;
        }

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "clip {0} playing {1} loop {2} volume {3:0.##} pitch {4:0.##}", clip?.name ?? "none", isPlaying, loop, volume, pitch);
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            // Any name gives a shader, made on first request and reused after that, unlike Unity,
            // which returns null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader.name;
        }

        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => values.TryGetValue(name, out var v) ? (Color)v : default;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0f;

        public override string ToString() =>
            $"shader {shader.name}" + string.Concat(values.Select(v => $" {v.Key}={(v.Value is float f ? f.ToString(CultureInfo.InvariantCulture) : v.Value)}"));
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[1];

        public Material material
        {
            // This gives the first material itself, not a copy, unlike Unity, whose material
            // getter makes an instance of it for this renderer.
            get => materials[0];
            set => materials[0] = value;
        }

        public override string ToString() => $"enabled {enabled} materials [{string.Join("; ", materials.AsEnumerable())}]";
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1f, endWidth = 1f;
        private Vector3[] positions = { Vector3.zero, Vector3.forward };

        public int numPositions
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;

        public override string ToString() => $"enabled {enabled} positions [{string.Join(", ", positions)}] width {startWidth}";
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera of the active object tagged MainCamera.</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1920 by 1080 here, unlike Unity, which gives the current screen or window size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>What the last frame drew.</summary>
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = new Color(0, 0, 0);
        public override string ToString() => $"text \"{text}\" color {color} enabled {enabled}";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
        public override string ToString() => $"value {value.ToString("0.00", CultureInfo.InvariantCulture)}";
    }

    public class Image : MonoBehaviour
    {
        private float alpha = 1f, from, to, duration, elapsed;
        private bool unscaled;

        /// <summary>Fades the alpha to the value over the duration.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            from = this.alpha;
            to = alpha;
            this.duration = duration;
            elapsed = 0;
            unscaled = ignoreTimeScale;
            if (duration <= 0) this.alpha = alpha;
        }

        private void Update()
        {
            if (duration <= 0 || elapsed >= duration) return;
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            alpha = Mathf.Lerp(from, to, elapsed / duration);
        }

        public override string ToString() => $"alpha {alpha.ToString("0.00", CultureInfo.InvariantCulture)}";
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }

    public class PointerEventData { }
}

namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object { }
}

namespace UnityEngine.VR
{
    public static class VRSettings
    {
        public static float renderScale = 1f;
    }

    public static class InputTracking
    {
        /// <summary>Makes the head's present direction straight ahead again.</summary>
        public static void Recenter()
        {
            var head = Camera.main;
            if (head != null) head.transform.localRotation = Quaternion.identity;
        }
    }
}
