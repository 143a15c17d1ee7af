// Stand-in for the Unity engine's player loop and scene manager. This class is the host-facing
// part of the stand-in (not Unity's): a host registers scenes, builds objects, steps frames and
// delivers input, clicks, triggers and collisions where Unity's player and physics would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingLevel;
        internal static bool suspended;

        /// <summary>Links that Application.OpenURL was asked to open, in order.</summary>
        public static readonly List<string> Urls = new List<string>();
        /// <summary>Names of the clips that were played, in order.</summary>
        public static readonly List<string> Sounds = new List<string>();
        /// <summary>Exceptions that a script threw; the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        /// <summary>The file that PlayerPrefs.Save writes and a restart reads.</summary>
        public static string PrefsFile = Path.Combine(Path.GetTempPath(), "unity-standin-prefs.json");

        /// <summary>A fresh engine, as at a restart of the game: no objects, the clock at 0, PlayerPrefs read
        /// back from PrefsFile (or cleared with it).</summary>
        public static void Reset(bool clearPrefs = false)
        {
            foreach (GameObject g in objects.ToList()) Remove(g);
            toDestroy.Clear(); routines.Clear(); scenes.Clear(); sceneOrder.Clear();
            Urls.Clear(); Sounds.Clear(); Errors.Clear();
            pendingLevel = null; suspended = false; QuitRequested = false;
            Time.Reset(); Input.EndFrame(); Input.mousePosition = Vector3.zero;
            Application.loadedLevelName = ""; Application.loadedLevel = 0;
            // Every reset seeds Random with 0, so runs repeat the same numbers; Unity gives a
            // different seed each start.
            Random.rng = new System.Random(0);
            if (clearPrefs) File.Delete(PrefsFile);
            PlayerPrefs.Load();
        }

        /// <summary>Registers the builder of a scene that Application.LoadLevel(name) builds.</summary>
        public static void Scene(string name, Action build) { scenes[name] = build; sceneOrder.Add(name); }

        /// <summary>A prefab: kept out of the scene, no lifecycle, not found by Find; Instantiate clones it.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Builds objects as a scene load does: their scripts wake only when all are built.</summary>
        public static void Build(Action build)
        {
            int first = objects.Count;
            suspended = true;
            try { build(); } finally { suspended = false; }
            foreach (GameObject g in objects.Skip(first).ToList()) Activate(g);
        }

        /// <summary>One frame of the given real length: Start, FixedUpdate, Update, coroutines, LateUpdate,
        /// OnGUI, then the frame's Destroy and level load.</summary>
        public static void Step(float seconds = 1 / 60f)
        {
            Time.Advance(seconds);
            RunStarts();
            // FixedUpdate runs once per Step whatever its length, and not at all while timeScale
            // is 0; Unity runs it as many times as fixed steps fit in the frame.
            if (Time.timeScale > 0) Each("FixedUpdate");
            Each("Update");
            foreach (Coroutine c in routines.ToList())
            {
                if (c.owner.destroyed || !c.owner.gameObject.Live) { routines.Remove(c); continue; }
                if (Ready(c)) Advance(c);
                if (c.done) routines.Remove(c);
            }
            Each("LateUpdate");
            Each("OnGUI");
            EndFrame();
            Input.EndFrame();
        }

        /// <summary>Steps frames until that much real time has passed.</summary>
        public static void Run(float seconds, float step = 1 / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += step) Step(step);
        }

        public static void KeyUp(KeyCode key) => Input.keysUp.Add(key);
        public static void MouseDown(Vector3 position) { Input.mousePosition = position; Input.mouseDown = true; }
        public static void MouseUp(Vector3 position) { Input.mousePosition = position; Input.mouseUp = true; }
        public static void MouseMove(Vector3 position) => Input.mousePosition = position;

        /// <summary>A tap on the object: OnMouseDown, OnMouseUp, OnMouseUpAsButton.</summary>
        public static void Click(GameObject target)
        {
            // All three messages go out unconditionally, with no collider or screen position
            // checked, whereas Unity sends these only to objects with a collider under the
            // pointer.
            target.SendMessage("OnMouseDown");
            target.SendMessage("OnMouseUp");
            target.SendMessage("OnMouseUpAsButton");
        }

        /// <summary>Two objects touch as triggers: each gets OnTriggerEnter with the other's collider.</summary>
        public static void Trigger(GameObject a, GameObject b, string message = "OnTriggerEnter")
        {
            if (Touchable(a) && Touchable(b))
            {
                a.SendMessage(message, b.GetComponent<Collider>());
                b.SendMessage(message, a.GetComponent<Collider>());
            }
        }

        /// <summary>Two objects collide: each gets OnCollisionEnter with a Collision naming the other.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            if (Touchable(a) && Touchable(b))
            {
                a.SendMessage("OnCollisionEnter", new Collision(b));
                b.SendMessage("OnCollisionEnter", new Collision(a));
            }
        }

        static bool Touchable(GameObject g)
        {
            Collider[] colliders = g.GetComponents<Collider>();
            // An object with no colliders still counts as touchable; in Unity a trigger or
            // collision needs colliders on both.
            return g.Live && (colliders.Length == 0 || colliders.Any(c => c.enabled));
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.Live);

        static IEnumerable<MonoBehaviour> Scripts() =>
            Live().SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.awoken).ToList();

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Scripts())
                if (b.started && b.enabled && b.gameObject.Live && !b.destroyed) Call(b, message, null);
        }

        static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Scripts().Where(b => !b.started && b.enabled).ToList()).Count > 0)
                foreach (MonoBehaviour b in pending)
                {
                    b.started = true;
                    if (Call(b, "Start", null) is IEnumerator routine) StartRoutine(b, routine);
                }
        }

        internal static void Wake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", null);
                if (b.enabled) Call(b, "OnEnable", null);
            }
        }

        internal static void Activate(GameObject g)
        {
            if (suspended || !g.Live) return;
            foreach (Component c in g.components.ToList())
            {
                if (c is MonoBehaviour b && b.awoken) { if (b.enabled) Call(b, "OnEnable", null); }
                else Wake(c);
            }
            foreach (Transform child in g.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static object Call(MonoBehaviour target, string name, object arg)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
                Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            Advance(c);
            if (!c.done) routines.Add(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) { c.done = true; return; }
            }
            catch (Exception e)
            {
                c.done = true; Errors.Add(e);
                Console.WriteLine("Exception in coroutine of " + c.owner.GetType().Name + ": " + e);
                return;
            }
            object w = c.routine.Current;
            c.wait = w is WaitForSeconds s ? (object)(Time.time + s.seconds) : w;
            c.frame = Time.frameCount;
        }

        static bool Ready(Coroutine c)
        {
            if (c.wait is float until) return Time.time >= until - 1e-5f;
            if (c.wait is Coroutine inner) return inner.done;
            return Time.frameCount > c.frame;
        }

        internal static void Destroy(Object o) { if (o != null) toDestroy.Add(o); }

        internal static void KeepOnLoad(Object o)
        {
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            // The topmost ancestor is kept, so a child passed here keeps its whole hierarchy;
            // Unity only honours this for root objects and warns otherwise.
            if (g != null) Root(g).keep = true;
        }

        static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Transform child in g.transform.children.ToList()) Remove(child.gameObject);
        }

        static void EndFrame()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject g) { g.transform.parent?.children.Remove(g.transform); Remove(g); }
                else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
                else o.destroyed = true;
            }
            toDestroy.Clear();
            if (pendingLevel == null) return;
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject g in objects.ToList()) if (!Root(g).keep) Remove(g);
            Application.loadedLevelName = level;
            Application.loadedLevel = sceneOrder.IndexOf(level);
            Debug.Log("[scene] " + level);
            // A name with no registered builder still clears the old scene and renames the level,
            // with loadedLevel -1 and nothing built; Unity refuses to load a scene it does not
            // know.
            if (scenes.TryGetValue(level, out Action build)) Build(build);
            foreach (MonoBehaviour b in Scripts()) Call(b, "OnLevelWasLoaded", Application.loadedLevel);
        }

        internal static void LoadLevel(string name) => pendingLevel = name;

        /// <summary>Instantiate: the object with its children and components, fields copied and references
        /// inside the copy pointed at the copy.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            bool was = suspended;
            suspended = true;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                copy.transform.position = position ?? source.transform.position;
                copy.transform.rotation = rotation ?? source.transform.rotation;
                foreach (var pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
            }
            finally { suspended = was; }
            Activate(copy);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.gameObject = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static readonly Assembly stubs = typeof(Engine).Assembly;

        /// <summary>Scripts copy their public fields, as Unity serializes them;
        /// engine components copy their whole state.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineState = t.Assembly == stubs;
                    // Public fields only: private fields marked SerializeField, which Unity
                    // copies, stay at their constructed values here.
                    if (!engineState && !f.IsPublic) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Material m: return new Material(m);
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Dictionary<string, object> d: return new Dictionary<string, object>(d);
                case Array a when typeof(Object).IsAssignableFrom(a.GetType().GetElementType()):
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList l when l.GetType().IsGenericType && typeof(Object).IsAssignableFrom(l.GetType().GetGenericArguments()[0]):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (object item in l) list.Add(Remap(item, map));
                    return list;
                // Other values, including a List<int> or an int array, stay shared by reference
                // with the original; Unity's Instantiate gives such serialized fields their own
                // copies.
                default: return value;
            }
        }
    }
}
