// Stand-in for the Unity player loop: keeps the objects of the loaded scenes, runs the script
// messages (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy), coroutines,
// InvokeRepeating, physics and tweens once a frame, and destroys queued objects at its end. As in
// Unity, an exception a script throws is logged and play goes on.
// Also Time and Input, whose state the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Repeating> repeating = new List<Repeating>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static readonly List<GameObject> built = new List<GameObject>();

        class Repeating
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public float next, rate;
        }

        /// <summary>
        /// All live objects, in the order they were made.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Runs build with the lifecycle held back, then wakes what it made, roots in the order
        /// they were made, each parent before its children, as a scene load does.
        /// </summary>
        public static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            if (building > 0) return;
            List<GameObject> made = built.ToList();
            built.Clear();
            HashSet<GameObject> madeSet = new HashSet<GameObject>(made);
            foreach (GameObject go in made)
                if (!go.destroyed && (go.transform.parent == null || !madeSet.Contains(go.transform.parent.gameObject)) && go.activeInHierarchy) Activate(go);
        }

        /// <summary>
        /// Makes an asset (a prefab): objects made inside make are kept out of the scene and get no
        /// messages until they are instantiated.
        /// </summary>
        public static GameObject MakeAsset(Func<GameObject> make)
        {
            building++;
            int count = objects.Count;
            GameObject asset;
            try
            {
                asset = make();
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in objects.Skip(count).ToList())
            {
                objects.Remove(go);
                built.Remove(go);
            }
            return asset;
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building > 0) built.Add(go);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Runs a script's callback as Unity does: an exception it throws is logged with its stack
        /// and play goes on.
        /// </summary>
        internal static void Guard(Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Sends a message to every enabled script on the object.
        /// </summary>
        public static void Send(GameObject go, string name, params object[] args)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && mb.awoken && go.activeInHierarchy)
                    Call(mb, name, args);
        }

        /// <summary>
        /// Sends a message to every enabled script of the loaded scenes.
        /// </summary>
        public static void SendToAll(string name, params object[] args)
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed) Send(go, name, args);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (building > 0) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (!mb.started && !startQueue.Contains(mb)) startQueue.Add(mb);
            Call(mb, "OnEnable");
        }

        internal static void Activate(GameObject go)
        {
            if (building > 0) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && !mb.destroyed && go.activeInHierarchy) Wake(mb);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf && go.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                {
                    StopCoroutines(mb);
                    Call(mb, "OnDisable");
                }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && co.routine == routine) co.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
            repeating.RemoveAll(r => ReferenceEquals(r.owner, owner));
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string name, float time, float rate)
        {
            repeating.Add(new Repeating { owner = owner, method = FindMethod(owner.GetType(), name), next = Time.time + time, rate = rate });
        }

        static bool Ready(Coroutine co)
        {
            switch (co.current)
            {
                case WaitForSeconds w:
                    if (w.until < 0) w.until = Time.time + w.seconds;
                    return Time.time >= w.until - 0.0001f;
                case Coroutine inner:
                    return inner.done;
                default:
                    return true;
            }
        }

        static void Advance(Coroutine co)
        {
            if (co.done) return;
            if (co.owner == null)
            {
                co.done = true;
                return;
            }
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                // As with every script exception, it is logged, and only its coroutine ends.
                co.done = true;
                Debug.LogError(e);
                return;
            }
            if (!more)
            {
                co.done = true;
                return;
            }
            co.current = co.routine.Current;
            if (co.current is IEnumerator nested) co.current = StartCoroutine(co.owner, nested);
            if (co.current is WaitForSeconds w) w.until = Time.time + w.seconds;
        }

        internal static void QueueDestroy(Object o)
        {
            if (!destroyQueue.Contains(o)) destroyQueue.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken && mb.enabled && c.gameObject.activeInHierarchy)
                {
                    StopCoroutines(mb);
                    Call(mb, "OnDisable");
                }
                if (c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList())
                DestroyTree(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    StopCoroutines(mb);
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        /// <summary>
        /// Destroys every object that was not kept with DontDestroyOnLoad.
        /// </summary>
        internal static void Unload()
        {
            foreach (GameObject go in objects.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
            startQueue.RemoveAll(mb => mb.destroyed);
            coroutines.RemoveAll(co => co.done || co.owner == null);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken && mb.started && !mb.destroyed && go.activeInHierarchy)
                        yield return mb;
            }
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                List<MonoBehaviour> queue = startQueue.OrderBy(mb => mb.gameObject.id).ThenBy(mb => mb.id).ToList();
                startQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                {
                    if (mb.destroyed || mb.started) continue;
                    if (!mb.enabled || !mb.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }
        }

        /// <summary>
        /// Runs one frame of FrameTime seconds.
        /// </summary>
        public static void Frame()
        {
            // Every frame lasts FrameTime exactly and runs FixedUpdate and the physics step once;
            // in Unity deltaTime varies and FixedUpdate may run zero or several times in one
            // frame.
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            RunStarts();
            foreach (MonoBehaviour mb in Live().ToList())
                if (!mb.destroyed) Call(mb, "FixedUpdate");
            Physics2D.Step(FrameTime);
            foreach (MonoBehaviour mb in Live().ToList())
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            // Coroutines resume after Update, as in Unity, but Frame sends no LateUpdate, which
            // Unity calls after them each frame.
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner == null || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(co => co.done);
            foreach (Repeating r in repeating.ToList())
            {
                if (r.owner == null)
                {
                    repeating.Remove(r);
                    continue;
                }
                if (Time.time + 0.0001f < r.next || !r.owner.isActiveAndEnabled) continue;
                r.next += r.rate;
                r.method.Invoke(r.owner, null);
            }
            LeanTween.Step(FrameTime);
            foreach (Object o in destroyQueue.ToList())
                DestroyNow(o);
            destroyQueue.Clear();
            Input.EndFrame();
            SceneManagement.SceneManager.LoadPending();
        }

        /// <summary>
        /// Runs frames until the given simulated seconds have passed.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>
        /// Clones an object and its hierarchy; fields of the clones that point inside the original
        /// hierarchy are pointed at the matching clones.
        /// </summary>
        internal static Object Clone(Object original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject source = original is Component c ? c.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            building++;
            try
            {
                copy = CloneTree(source, map);
                if (parent != null) copy.transform.SetParent(parent, false);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                copy.name = source.name + "(Clone)";
                foreach (Object o in map.Values)
                    if (o is Component comp) Remap(comp, map);
            }
            finally
            {
                building--;
            }
            foreach (GameObject go in map.Values.OfType<GameObject>())
                built.Remove(go);
            if (copy.activeInHierarchy) Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            map[source] = copy;
            copy.tag = source.tag;
            copy.activeSelf_ = source.activeSelf_;
            copy.components.Clear();
            foreach (Component c in source.components)
            {
                Component cc = (Component)c.ShallowCopy();
                cc.gameObject = copy;
                if (cc is Transform t)
                {
                    t.parent_ = null;
                    t.children = new List<Transform>();
                    copy.transform = t;
                }
                if (cc is MonoBehaviour mb)
                {
                    mb.awoken = false;
                    mb.started = false;
                }
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parent_ = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            // Every instance field, private or unserialized, is retargeted or reset, where Unity's
            // Instantiate carries over only serialized fields. Object references in a List are not
            // remapped here, though Unity remaps those in serialized lists. Each UnityEvent field
            // gets a new empty event, so the clone has no listeners; Unity keeps a serialized
            // event's persistent listeners.
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "parent_" || f.Name == "children" || f.Name.Contains("<gameObject>")) continue;
                    object value = f.GetValue(c);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (value is Object[] array && array.Any(e => e is not null && map.ContainsKey(e)))
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (array[i] is not null && map.TryGetValue(array[i], out Object m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                    else if (value is Events.UnityEventBase)
                    {
                        f.SetValue(c, Activator.CreateInstance(value.GetType()));
                    }
                }
            }
        }
    }

    public static class Time
    {
        /// <summary>
        /// Writable fields the host advances; Unity's Time.time and Time.deltaTime are read-only
        /// properties.
        /// </summary>
        public static float time;
        public static float deltaTime = Engine.FrameTime;
        /// <summary>
        /// Fixed at FrameTime with no setter, while Unity lets scripts set Time.fixedDeltaTime.
        /// </summary>
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    /// <summary>
    /// Only key state and the mouse position: Unity's Input also has GetKeyUp, mouse buttons, axes
    /// and touches.
    /// </summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAtEnd = new HashSet<KeyCode>();
        /// <summary>
        /// A field the host sets; Unity's Input.mousePosition is read-only.
        /// </summary>
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKey(KeyCode key) => held.Contains(key);

        /// <summary>
        /// Presses a key for the next frame only (the host's "press").
        /// </summary>
        public static void Press(KeyCode key)
        {
            Hold(key);
            releaseAtEnd.Add(key);
        }

        /// <summary>
        /// Holds a key down until Release (the host's "hold").
        /// </summary>
        public static void Hold(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key)
        {
            held.Remove(key);
        }

        internal static void EndFrame()
        {
            down.Clear();
            foreach (KeyCode key in releaseAtEnd) held.Remove(key);
            releaseAtEnd.Clear();
        }
    }
}
