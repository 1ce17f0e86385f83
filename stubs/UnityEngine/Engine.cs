// A stand-in for the Unity engine, which does not run here: objects, components, their lifecycle
// and the frame loop, with only the members that the project calls. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static List<GameObject> pendingDestroy = new List<GameObject>();
        internal bool destroyed;

        // As in Unity, the object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued here. A component passed in is ignored, unlike Unity,
            // which removes that component.
            if (obj is GameObject gameObject)
            {
                pendingDestroy.Add(gameObject);
            }
        }

        internal static void DestroyPending()
        {
            List<GameObject> pending = new List<GameObject>(pendingDestroy);
            pendingDestroy.Clear();
            foreach (GameObject gameObject in pending)
            {
                if (!gameObject.destroyed)
                {
                    gameObject.DestroyNow();
                }
            }
        }

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object x, Object y)
        {
            bool xNull = x is null || x.destroyed;
            bool yNull = y is null || y.destroyed;
            return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        // Every live object, for the frame loop.
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        /// <summary>
        /// The name starts as null here, unlike Unity, where new GameObject() is named "New Game
        /// Object".
        /// </summary>
        public string name;

        public GameObject()
        {
            all.Add(this);
            AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        // On an active object a behaviour wakes at once; on an inactive one, when it is activated.
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            if (component is Transform replacement && components.Count > 0)
            {
                replacement.TakePlaceOf(transform);
                components[0] = replacement;
            }
            else
            {
                components.Add(component);
            }
            if (component is Behaviour behaviour && activeInHierarchy)
            {
                behaviour.Activate(true);
            }
            return component;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (activeInHierarchy != wasActive)
            {
                Propagate(value);
            }
        }

        // Runs Awake and OnEnable, or OnDisable, down the part of the tree that the change reaches.
        private void Propagate(bool active)
        {
            foreach (Behaviour behaviour in components.OfType<Behaviour>().ToList())
            {
                behaviour.Activate(active);
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Propagate(active);
                }
            }
        }

        internal void DestroyNow()
        {
            if (activeInHierarchy)
            {
                Propagate(false);
            }
            transform.parent = null;
            Dispose();
        }

        private void Dispose()
        {
            foreach (Transform child in transform.children)
            {
                child.gameObject.Dispose();
            }
            foreach (Component component in components)
            {
                if (component is Behaviour behaviour && behaviour.awoken)
                {
                    behaviour.Call("OnDestroy");
                }
                component.destroyed = true;
            }
            destroyed = true;
            all.Remove(this);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Searches the object and its descendants; disabled components are kept.
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (activeSelf || includeInactive)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            for (Transform t = transform; t is not null; t = t.parent)
            {
                T component = t.gameObject.GetComponent<T>();
                if ((t.gameObject.activeSelf || includeInactive) && component != null)
                {
                    return component;
                }
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    if (awoken && gameObject.activeInHierarchy)
                    {
                        Call(value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }

        internal void Activate(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (isEnabled && awoken)
            {
                Call(active ? "OnEnable" : "OnDisable");
            }
        }

        // Lifecycle methods are found by name, public or private, as Unity finds them.
        internal void Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null)
            {
                // An exception thrown by a lifecycle method reaches the caller here, unlike Unity,
                // which logs it and goes on.
                info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    // The host's part that Unity's player would do: it runs the frames.
    public static class Host
    {
        // Advances the clock, calls Update on every enabled behaviour of every active object, then
        // carries out the frame's Destroy calls.
        public static void RunFrame(float seconds)
        {
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            foreach (GameObject gameObject in GameObject.all.ToList())
            {
                foreach (Behaviour behaviour in gameObject.components.OfType<Behaviour>().ToList())
                {
                    if (!gameObject.destroyed && gameObject.activeInHierarchy && behaviour.enabled)
                    {
                        // Only Update is sent here. Start and LateUpdate, which Unity also sends,
                        // never run in this stub.
                        behaviour.Call("Update");
                    }
                }
            }
            Object.DestroyPending();
        }

        // Starts anew, as a new run of the player: no objects, and the clock at zero.
        public static void Reset()
        {
            GameObject.all.Clear();
            Object.pendingDestroy.Clear();
            Time.unscaledTime = 0.0f;
            Time.unscaledDeltaTime = 0.0f;
        }
    }

    public static class Time
    {
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
    }

    public static class Mathf
    {
        public static float Min(float a, float b)
        {
            return Math.Min(a, b);
        }

        public static int CeilToInt(float f)
        {
            return (int)Math.Ceiling(f);
        }
    }
}
