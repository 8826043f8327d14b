// Stand-in for Unity's built-in components and services that this project's scripts call:
// colliders, Rigidbody, Renderer, Animator, CanvasGroup, assets, Time, Debug, Input, Application,
// AudioListener, PlayerPrefs and the inspector attributes. A plain stand-in, not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public abstract Bounds bounds { get; }
    }

    /// <summary>Its bounds lie around the world position, turned and scaled by nothing.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object { }

    public class Sprite : Object { }

    /// <summary>Plays nothing; it keeps the last trigger set.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("ERROR: " + message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        /// <summary>A desktop platform unless the host sets another.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>Values live in memory; Save writes them to the file that the host named with Load.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int value) ? value : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
        }

        /// <summary>The host's start: forgets every value, then reads the file, if there is one.</summary>
        public static void Load(string path)
        {
            file = path;
            values.Clear();
            if (path == null || !File.Exists(path)) return;
            foreach (string[] pair in File.ReadAllLines(path).Select(l => l.Split('=')))
                values[pair[0]] = int.Parse(pair[1]);
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }

    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
