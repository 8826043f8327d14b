// Stand-in for the Unity engine's player loop, scenes, physics triggers, invokes and coroutines:
// a plain stand-in written for this project's scripts, not the engine. The host (example/)
// registers the scenes, loads them and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the stand-in. A frame is 0.02 s of real time and runs, in order: Start of
    /// new behaviours, triggers, Update, invokes, coroutines, destruction, scene switch.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static double time;
        internal static int frame, activeScene = -1, nextScene = -1;
        internal static bool loading;
        static string lastError;
        internal static AsyncOperation loadingAsync;

        /// <summary>How many scenes have been loaded so far.</summary>
        public static int SceneLoads { get; private set; }

        /// <summary>Every live object, active or not, in creation order.</summary>
        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>Registers a scene, in build order, with the code that builds it.</summary>
        public static void AddScene(string name, Action build) => scenes.Add(new KeyValuePair<string, Action>(name, build));

        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / FrameTime); n > 0; n--)
                Frame();
        }

        /// <summary>Holds the key down for one frame.</summary>
        public static void Press(KeyCode key)
        {
            Input.held.Add(key);
            Frame();
        }

        public static void Frame()
        {
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            frame++;
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (!b.started && b.awoken && Live(b)) { b.started = true; Send(b, "Start"); }
            Triggers();
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Live(b)) Send(b, "Update");
            foreach (Invocation i in invokes.ToArray())
                i.Run();
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (!c.done && c.Ready) c.Step();
            }
            coroutines.RemoveAll(c => c.done);
            foreach (GameObject go in doomed.ToArray())
                Remove(go);
            doomed.Clear();
            if (loadingAsync != null)
            {
                AsyncOperation op = loadingAsync;
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.3f);
                else { loadingAsync = null; Switch(op.scene); op.isDone = true; }
            }
            if (nextScene >= 0)
            {
                int scene = nextScene;
                nextScene = -1;
                Switch(scene);
            }
            Input.held.Clear();
        }

        internal static int SceneIndex(string name)
        {
            int index = scenes.FindIndex(s => s.Key == name);
            if (index < 0) Debug.LogError("Scene '" + name + "' is not in the build");
            return index;
        }

        static bool Live(Behaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        /// <summary>
        /// Overlapping colliders get OnTriggerEnter, then OnTriggerStay each frame, then OnTriggerExit
        /// when they part. As in Unity, a pair whose collider is disabled, deactivated or destroyed is
        /// dropped without a message.
        /// </summary>
        static void Triggers()
        {
            List<Collider> live = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToList();
            Bounds[] bounds = live.Select(c => c.bounds).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if (bounds[i].Intersects(bounds[j]))
                    {
                        (Collider, Collider) pair = (live[i], live[j]);
                        now.Add(pair);
                        Trigger(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
                    }
            foreach ((Collider, Collider) pair in touching)
                if (!now.Contains(pair) && live.Contains(pair.Item1) && live.Contains(pair.Item2))
                    Trigger(pair, "OnTriggerExit");
            touching = now;
        }

        static void Trigger((Collider a, Collider b) pair, string message)
        {
            foreach (MonoBehaviour m in pair.a.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(m, message, pair.b);
            foreach (MonoBehaviour m in pair.b.gameObject.components.OfType<MonoBehaviour>().ToArray())
                Send(m, message, pair.a);
        }

        /// <summary>Calls a message by name, private ones too; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            Type type = b.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try { method.Invoke(b, method.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException, type.Name + "." + message); }
        }

        /// <summary>Logs an exception; the same one again straight after is left out, as a collapsed console shows it.</summary>
        internal static void Report(Exception e, string where)
        {
            string error = e.GetType().Name + " in " + where + ": " + e.Message;
            if (error != lastError) Debug.LogError(error);
            lastError = error;
        }

        static void Remove(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray())
                Remove(child.gameObject);
            go.destroyed = true;
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour b) { behaviours.Remove(b); invokes.RemoveAll(i => i.owner == b); }
                if (c is Collider collider) colliders.Remove(collider);
            }
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
        static void Switch(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keep) Remove(go);
            activeScene = index;
            SceneLoads++;
            int first = objects.Count;
            loading = true;
            scenes[index].Value();
            loading = false;
            foreach (GameObject go in objects.Skip(first).ToArray())
                if (go.transform.parent == null) go.Refresh();
        }
    }

    internal class Invocation
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double due;
        internal float repeat;
        internal bool cancelled;

        internal void Run()
        {
            while (!cancelled && !owner.destroyed && Engine.time + 1e-6 >= due)
            {
                if (repeat < 0) { cancelled = true; Engine.invokes.Remove(this); }
                else due += repeat;
                Engine.Send(owner, method);
            }
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        object current;
        int frame;
        double wake;

        /// <summary>null waits a frame, WaitForSeconds scaled time, AsyncOperation its end.</summary>
        internal bool Ready => Engine.frame > frame && Engine.time + 1e-6 >= wake && !(current is AsyncOperation op && !op.isDone);

        internal void Step()
        {
            try { done = !routine.MoveNext(); }
            catch (Exception e) { done = true; Engine.Report(e, owner.GetType().Name + " coroutine"); }
            if (done) return;
            current = routine.Current;
            frame = Engine.frame;
            wake = current is WaitForSeconds w ? Engine.time + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        internal int scene;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}
