// Stand-in for the rest of Unity that the game calls (Unity is absent here): time, input, layers,
// animation, sound, particles, meshes, paint, camera, GUI and saved settings, each doing its plain
// work with nothing drawn or played.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float fixedDeltaTime => 0.02f;
        public static float deltaTime => fixedDeltaTime;
        public static float time => Host.frame * fixedDeltaTime;
    }

    public static class Input
    {
        public static float GetAxis(string axisName) => Host.axes.TryGetValue(axisName, out float v) ? v : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Resources
    {
        // Inactive objects and prefabs too.
        public static Object[] FindObjectsOfTypeAll(Type type) => Host.objects.SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
    }

    public struct LayerMask
    {
        static Dictionary<string, int> layers;

        // The layer names come from the game's layer settings, one "number name" a line.
        public static int NameToLayer(string layerName)
        {
            layers ??= File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "layers.txt"))
                .Select(l => l.Split(' ', 2)).ToDictionary(p => p[1], p => int.Parse(p[0]));
            return layers.TryGetValue(layerName, out int layer) ? layer : -1;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> prefs = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { prefs[key] = value; }
    }

    public class AnimationCurve
    {
        float timeStart, valueStart, timeEnd, valueEnd;

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };

        public float Evaluate(float time) => valueStart + (valueEnd - valueStart) * Mathf.Clamp01((time - timeStart) / (timeEnd - timeStart));
    }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        internal bool playing;
        public float speed = 1, time, length;

        public float normalizedTime { set => time = value * length; }
    }

    // Legacy animation with its one clip: a playing clip advances by speed and, past either end,
    // stops with its time back at the start.
    public class Animation : Component
    {
        public AnimationClip clip;
        AnimationState state;

        public AnimationState this[string name] => name == clip.name ? state ??= new AnimationState { length = clip.length } : null;
        public bool isPlaying => this[clip.name].playing;
        public bool IsPlaying(string name) => this[name].playing;
        public void Play() { this[clip.name].playing = true; }

        internal void Step(float dt)
        {
            AnimationState s = this[clip.name];
            if (!s.playing)
                return;
            s.time += s.speed * dt;
            if (s.time >= s.length || s.time <= 0)
            {
                s.playing = false;
                s.time = 0;
            }
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }

    public class AudioSource : Component
    {
        public float volume = 1, pitch = 1;
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];

        // Read and written as copies, as in Unity.
        public Vector3[] vertices
        {
            get => (Vector3[])points.Clone();
            set => points = (Vector3[])value.Clone();
        }

        public void MarkDynamic() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }

    public class Material : Object
    {
        public Color color;
    }

    public class Renderer : Component
    {
        public Material[] materials;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public static class GUI
    {
        // What was drawn in this frame's OnGUI.
        public static readonly List<Rect> drawn = new List<Rect>();
        public static void DrawTexture(Rect position, Texture image) { drawn.Add(position); }
    }

    public class Camera : Component
    {
        public float fieldOfView = 60;

        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        // Pixels from the bottom left, and the depth ahead of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = transform.InverseTransformDirection(position - transform.position);
            float h = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * l.z, w = h * Screen.width / Screen.height;
            return new Vector3((l.x / w + 1) * Screen.width / 2, (l.y / h + 1) * Screen.height / 2, l.z);
        }
    }
}
