// Stand-in for the Unity engine (not the engine itself): the world, frames, coroutines, cloning and
// scene loading. Host holds the entries of the program that runs the game, which Unity has no name for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static List<GameObject> loaded;
        static int cloning;
        internal static int frameCount;
        internal static bool Holding => loaded != null || cloning > 0;

        /// <summary>What Application.Quit does; by default the process ends with exit code 0.</summary>
        public static Action QuitAction = () => Environment.Exit(0);

        public static void RegisterScene(string name, Action build) => SceneManager.scenes.Add((name, build));

        /// <summary>Forgets every object, kept ones too, the coroutines and the scenes' build list.</summary>
        public static void Clear()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            SceneManager.scenes.Clear();
            SceneManager.active = -1;
            SceneManager.pending = null;
            Input.pressed.Clear();
            Input.down.Clear();
        }

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        public static void SetMouse(Vector3 position) => Input.mousePosition = position;

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
        }

        /// <summary>
        /// Each frame calls only Start and Update on behaviours, then steps coroutines and runs
        /// destruction and scene loading; FixedUpdate, LateUpdate and Unity's other per-frame
        /// messages are never sent here.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            Input.down.UnionWith(Input.pressed);
            Input.pressed.Clear();
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                if (!b.IsEnabled || !b.gameObject.activeInHierarchy || b.destroyed) continue;
                b.started = true;
                if (Call(b, "Start") is IEnumerator routine) StartCoroutine((MonoBehaviour)b, routine);
            }
            foreach (var b in Behaviours())
                if (b.started && b.IsEnabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "Update");
            foreach (var c in coroutines.ToArray())
                if (coroutines.Contains(c) && !c.endOfFrame && c.ready()) Step(c);
            foreach (var c in coroutines.ToArray())
                if (coroutines.Contains(c) && c.endOfFrame) Step(c);
            DestroyDue();
            if (SceneManager.pending is int index) Load(index);
            DestroyDue();
            Input.down.Clear();
        }

        static List<Component> Behaviours() => objects.SelectMany(g => g.components).Where(c => c is Behaviour).ToList();

        internal static void Register(GameObject g)
        {
            objects.Add(g);
            loaded?.Add(g);
        }

        static void Load(int index)
        {
            SceneManager.pending = null;
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList()) DestroyNow(g);
            SceneManager.active = index;
            var created = loaded = new List<GameObject>();
            try { SceneManager.scenes[index].build(); }
            finally { loaded = null; }
            foreach (var g in created)
                foreach (var c in g.components.ToArray())
                    if (g.activeInHierarchy) Wake(c);
        }

        internal static GameObject[] Roots() => objects.Where(g => g.transform.parent == null).ToArray();

        internal static Camera MainCamera() => objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        // ---- life cycle -------------------------------------------------------------------------

        internal static object Call(Component c, string message)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, message), out var m))
            {
                for (var t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = m;
            }
            try { return m?.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return null;
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c.IsEnabled && !c.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.enabledCalled = true;
                Call(c, "OnEnable");
            }
        }

        // Only leaving the hierarchy or being destroyed stops a behaviour's coroutines, not disabling it.
        internal static void Disable(Component c, bool stopCoroutines = true)
        {
            if (stopCoroutines && c is MonoBehaviour mb) StopCoroutines(mb);
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }

        // The object and those of its descendants whose own active flag is set: the ones whose
        // activeInHierarchy follows the object's.
        static List<GameObject> Tree(GameObject g, List<GameObject> list = null)
        {
            list ??= new List<GameObject>();
            list.Add(g);
            foreach (var child in g.transform.children.ToArray())
                if (child.gameObject.active) Tree(child.gameObject, list);
            return list;
        }

        internal static void Toggle(GameObject g, bool on)
        {
            if (Holding) return;
            foreach (var o in Tree(g))
                foreach (var c in o.components.ToArray())
                    if (on) { if (o.activeInHierarchy) Wake(c); }
                    else Disable(c);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.Alive(obj)) doomed.Add((obj, Time.time + t));
        }

        static void DestroyDue()
        {
            var due = doomed.Where(d => d.due <= Time.time + 1e-4f).ToList();
            doomed.RemoveAll(due.Contains);
            due.ForEach(d => DestroyNow(d.obj));
        }

        static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            var g = obj as GameObject;
            var all = g == null ? new List<GameObject>() : AllBelow(g.transform);
            var comps = g == null ? new List<Component> { (Component)obj } : all.SelectMany(o => o.components).ToList();
            foreach (var c in comps) Disable(c);
            foreach (var c in comps)
            {
                if (c.awoken) Call(c, "OnDestroy");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            if (g == null) return;
            foreach (var o in all)
            {
                o.destroyed = true;
                objects.Remove(o);
            }
            g.transform.SetParent(null, false);
        }

        static List<GameObject> AllBelow(Transform t) =>
            new[] { t.gameObject }.Concat(t.children.SelectMany(AllBelow)).ToList();

        // ---- coroutines -------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(c => c.owner == (object)owner);

        static void Step(Coroutine c)
        {
            c.endOfFrame = false;
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); }
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            int frame = frameCount;
            switch (c.routine.Current)
            {
                case WaitForSeconds w:
                    float due = Time.time + w.seconds;
                    c.ready = () => Time.time >= due - 1e-4f;
                    break;
                case WaitForEndOfFrame _:
                    c.endOfFrame = true;
                    break;
                case Coroutine inner:
                    c.ready = () => inner.done;
                    break;
                case IEnumerator nested:
                    var started = StartCoroutine(c.owner, nested);
                    c.ready = () => started.done;
                    break;
                case WWW www:
                    c.ready = () => www.isDone;
                    break;
                default:
                    c.ready = () => frameCount > frame;
                    break;
            }
        }

        // ---- Instantiate ------------------------------------------------------------------------

        internal static T Clone<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject or a Component can be cloned here: any other Object, such as a
            // Material, fails this cast, while Unity's Instantiate copies those too.
            var source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            cloning++;
            try
            {
                root = CloneTree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map);
                root.name = source.name + "(Clone)";
                root.transform.SetParent(parent, false);
                if (placed) root.transform.SetPositionAndRotation(position, rotation);
            }
            finally { cloning--; }
            if (root.activeInHierarchy) Toggle(root, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var t = source.transform;
            var g = new GameObject(source.name, t is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
            { tag = source.tag, active = source.active };
            map[source] = g;
            map[t] = g.transform;
            g.transform.localPosition = t.localPosition;
            g.transform.localRotation = t.localRotation;
            g.transform.localScale = t.localScale;
            if (t is RectTransform rt) ((RectTransform)g.transform).sizeDelta = rt.sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy).enabled = b.enabled;
            }
            foreach (var child in t.children)
                CloneTree(child.gameObject, map).transform.SetParent(g.transform, false);
            return g;
        }

        // The fields Unity serializes: public or [SerializeField] ones of the game's classes, and
        // the state of the engine's own components.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            // Readonly fields pass this filter and get copied into clones, although Unity does not
            // serialize readonly fields.
            for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0 && (t.Assembly == typeof(Host).Assembly || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, Copy(f.GetValue(from), map));
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                // A UnityEvent field becomes a new empty event, so the clone has no listeners;
                // Unity's Instantiate keeps the listeners set in the Inspector and drops only
                // those added with AddListener.
                case UnityEventBase e: return Activator.CreateInstance(e.GetType());
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(Copy(a.GetValue(i), map), i);
                    return array;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) copy.Add(Copy(item, map));
                    return copy;
            }
            var type = value.GetType();
            // A class from outside this assembly that lacks [Serializable] is handed to the clone
            // by reference, so both copies share one object; Unity does not serialize such a
            // field, and its clone keeps the value its own initializer gave.
            if (value is string || type.Assembly == typeof(Host).Assembly || type.IsPrimitive || type.IsEnum || !type.IsDefined(typeof(SerializableAttribute), false))
                return value;
            var clone = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
            CopyFields(value, clone, map);
            return clone;
        }

        internal static void FillNullLists(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType) && !f.FieldType.IsInterface))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }
    }
}
