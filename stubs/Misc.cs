// Stand-in for the Unity engine (not Unity's code): camera, input, time, logging, audio, renderers,
// coroutine instructions and attributes, only what the project calls. Audio prints a "sound CLIP" line
// and Debug.Log a "log MESSAGE" line, each stamped with the game time.
using System;
using System.Linq;

namespace UnityEngine
{
    /// <summary>Orthographic, on a 1920x1080 screen.</summary>
    public class Camera : Behaviour
    {
        const float Width = 1920, Height = 1080, orthographicSize = 5;

        /// <summary>The enabled camera tagged MainCamera, else the first one.</summary>
        public static Camera main => Engine.components.OfType<Camera>().Where(c => c.enabled && c.gameObject.Live)
            .OrderBy(c => c.tag == "MainCamera" ? 0 : 1).FirstOrDefault();

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            ViewportToWorldPoint(new Vector3(position.x / Width, position.y / Height, position.z));

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * Width / Height;
            return new Vector3(c.x + (2 * position.x - 1) * w, c.y + (2 * position.y - 1) * h, c.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * Width / Height;
            return new Vector3(((position.x - c.x) / w + 1) / 2 * Width, ((position.y - c.y) / h + 1) / 2 * Height, position.z - c.z);
        }
    }

    public enum KeyCode { A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    /// <summary>Reads what Engine was given, sampled at the start of each frame.</summary>
    public static class Input
    {
        static Vector3 mouse;
        static bool button, buttonDown, buttonUp;
        static KeyCode[] held = new KeyCode[0], pressed = new KeyCode[0];

        internal static void BeginFrame()
        {
            mouse = Engine.mouseScreenPosition;
            buttonDown = Engine.mouseButton && !button;
            buttonUp = !Engine.mouseButton && button;
            button = Engine.mouseButton;
            pressed = Engine.keys.Except(held).ToArray();
            held = Engine.keys.ToArray();
        }

        public static Vector3 mousePosition => mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>"Horizontal": -1, 0 or 1 from the arrow keys and A/D.</summary>
        public static float GetAxisRaw(string axisName) => axisName != "Horizontal" ? 0 :
            (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1 : 0);
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log " + message);
    }

    public class AudioClip : Object
    {
        AudioClip() { }
        public float length { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float endsAt = -1;
        public bool isPlaying => Engine.time < endsAt - 1e-4f;
        public void Play()
        {
            endsAt = Engine.time + clip.length;
            Engine.Print("sound " + clip.name);
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public Material material;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;
        public bool receiveShadows = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public float startWidth = 1, endWidth = 1;
        public Color startColor = Color.white, endColor = Color.white;
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>No animation data here: it keeps the state it was told to play.</summary>
    public class Animator : Behaviour
    {
        internal string state;
        public void Play(string stateName, int layer) => state = stateName;
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal Coroutine() { } }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SpaceAttribute : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On }
}

// Namespaces the games import but take nothing from. A namespace with no type in it is not seen by
// another assembly, so each holds one internal marker and stays empty to the games.
namespace UnityEngine.UI { internal static class NamespaceMarker { } }
namespace UnityEngine.SceneManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.Video { internal static class NamespaceMarker { } }
namespace TMPro { internal static class NamespaceMarker { } }
