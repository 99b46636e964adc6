// Stand-in for the Unity player loop (frame tick, lifecycle messages, deferred Destroy) and UnityEngine.Time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Live scene objects (children too) in creation order.</summary>
        internal static readonly List<GameObject> _objects = new List<GameObject>();
        internal static readonly List<Object> _doomed = new List<Object>();
        internal static bool _ticking;
        private static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Raised once a frame after Update, with the frame's (unscaled) delta time.</summary>
        public static event Action<float> Ticked;

        /// <summary>
        /// One frame: advances Time, calls Start on behaviours not yet started, Update on every active and
        /// enabled behaviour, raises Ticked, then runs the destroys queued during the frame.
        /// </summary>
        public static void Tick(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            // Not capped here, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            _ticking = true;
            try
            {
                var behaviours = _objects.SelectMany(go => go._components).OfType<MonoBehaviour>().ToList();
                foreach (MonoBehaviour b in behaviours.Where(b => !b._started && b._onEnabled))
                {
                    b._started = true;
                    Send(b, "Start");
                }
                foreach (MonoBehaviour b in behaviours.Where(b => b._started && b._onEnabled))
                {
                    // Only Start and Update are sent each frame, while Unity also calls
                    // FixedUpdate and LateUpdate, which this loop never invokes.
                    Send(b, "Update");
                }
                Ticked?.Invoke(deltaTime);
                for (int i = 0; i < _doomed.Count; i++)
                {
                    DestroyNow(_doomed[i]);
                }
            }
            finally
            {
                _doomed.Clear();
                _ticking = false;
            }
        }

        /// <summary>Destroys every scene object at once and resets Time and the Resources cache.</summary>
        public static void Reset()
        {
            _doomed.Clear();
            foreach (GameObject go in _objects.Where(go => go.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            _objects.Clear();
            Time.deltaTime = Time.time = Time.unscaledDeltaTime = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Resources._cache.Clear();
            AudioSource.Played.Clear();
        }

        internal static void Sync(GameObject go)
        {
            foreach (Component c in go._components.ToArray())
            {
                Sync(c);
            }
            foreach (Transform child in go.transform._children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        /// <summary>Sends Awake once the object is live and active, then OnEnable/OnDisable as active+enabled changes.</summary>
        internal static void Sync(Component c)
        {
            if (!(c is MonoBehaviour b) || b._destroyed)
            {
                return;
            }
            if (!b._awoken && b.gameObject.IsOn)
            {
                b._awoken = true;
                Send(b, "Awake");
            }
            bool on = b._awoken && b.enabled && b.gameObject.IsOn;
            if (on != b._onEnabled)
            {
                b._onEnabled = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj._destroyed)
            {
                return;
            }
            if (obj is GameObject root)
            {
                var all = new List<GameObject>();
                Collect(root, all);
                all.ForEach(go => go._destroyed = true);
                foreach (Component c in all.SelectMany(go => go._components).ToList())
                {
                    Retire(c);
                }
                root.transform.Reparent(null);
                _objects.RemoveAll(go => go._destroyed);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Retire(c);
                c.gameObject._components.Remove(c);
            }
            else
            {
                // A Transform or an Object outside the scene is only flagged here, while Unity
                // refuses to destroy a Transform and logs an error instead.
                obj._destroyed = true;
            }
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform._children)
            {
                Collect(child.gameObject, all);
            }
        }

        private static void Retire(Component c)
        {
            c._destroyed = true;
            if (c is MonoBehaviour b)
            {
                if (b._onEnabled)
                {
                    b._onEnabled = false;
                    Send(b, "OnDisable");
                }
                if (b._awoken)
                {
                    Send(b, "OnDestroy");
                }
            }
        }

        /// <summary>Calls the parameterless message method of any visibility, the most derived declaration first.</summary>
        private static void Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = key.Item1; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                }
                _messages[key] = method;
            }
            // The return value is dropped, so an IEnumerator Start never runs its body here, while
            // Unity would run it as a coroutine.
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }
}
