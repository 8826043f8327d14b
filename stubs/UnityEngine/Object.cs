// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with the lifecycle messages the scripts rely on. A plain stand-in
// written for this project's scripts, not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>Destroys a GameObject and its children at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);

        public static void DontDestroyOnLoad(GameObject target) => target.keep = true;

        public static T FindObjectOfType<T>() where T : Component
        {
            foreach (GameObject go in Engine.objects)
                if (go.activeInHierarchy && go.GetComponent<T>() is T found) return found;
            return null;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, wasActive;
        bool active = true;

        /// <summary>typeof(RectTransform) among the components gives the object a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = (Transform)AddComponent(Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform));
            Engine.objects.Add(this);
            foreach (Type type in components)
                if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
            if (!Engine.loading) Refresh();
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (!Engine.loading) Refresh();
        }

        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (wasActive) b.Wake();
            }
            if (c is Collider collider) Engine.colliders.Add(collider);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default(T);
        }

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// An undefined tag gives null in this stub; Unity throws instead.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (go.tag == tag && go.activeInHierarchy) return go;
            return null;
        }

        /// <summary>Sends Awake (once) and OnEnable, or OnDisable, where the hierarchy's state changed.</summary>
        internal void Refresh()
        {
            bool now = activeInHierarchy;
            if (now != wasActive)
            {
                wasActive = now;
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour b)
                    {
                        if (now) b.Wake();
                        else Engine.Send(b, "OnDisable");
                    }
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.Refresh();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it sends no OnEnable or OnDisable; Unity's property
        /// sends them.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Send(this, "Awake");
            }
            Engine.Send(this, "OnEnable");
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Invocation { owner = this, method = methodName, due = Engine.time + time, repeat = repeatRate });

        public void CancelInvoke() => CancelInvoke(null);

        public void CancelInvoke(string methodName)
        {
            foreach (Invocation i in Engine.invokes)
                if (i.owner == this && (methodName == null || i.method == methodName)) i.cancelled = true;
            Engine.invokes.RemoveAll(i => i.cancelled);
        }

        /// <summary>Runs to the first yield at once; it ends with its object's deactivation.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Engine.coroutines)
                if (c.routine == routine) c.done = true;
        }

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>position is the parent's position plus localPosition; rotation and scale are not composed.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get; private set; }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// localPosition is kept, so the world position moves with the new parent; Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            if (!Engine.loading) gameObject.Refresh();
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }
}
