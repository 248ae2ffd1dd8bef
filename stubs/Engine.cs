// Stand-in for the Unity player's own loop (not a Unity API): the host's entry that loads scenes,
// runs frames (Start, Update, a physics step, coroutines, tweens, a pending LoadLevel) and sends
// the message methods that Unity finds by name. play/ and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStub
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Func<float, bool>> tweens = new List<Func<float, bool>>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> posted = new List<Action>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int suspended, frameCount, nextId;
        internal static string pendingLevel;
        internal static bool tapped, mouseDown;

        /// <summary>The platform Application.platform reports; play/ sets Android.</summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
        /// <summary>Loudness of the sound the microphone hears, 0 (silence) to 1 (loudest).</summary>
        public static float voice;
        /// <summary>The host's sound at a sample of a 44.1 kHz stream: a 440 Hz tone as loud as voice.</summary>
        public static double Sound(long sample) { return voice * Math.Sin(2 * Math.PI * 440 * sample / 44100); }
        public static string scene;
        public static bool quit;
        /// <summary>Exceptions that scripts threw; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static void AddScene(string name, Action build) { scenes[name] = build; }

        public static void AddResource(string path, Object asset) { resources[path] = asset; }

        /// <summary>An object outside the scene (a prefab or a resource): never awakened, never updated.</summary>
        public static GameObject Asset(string name)
        {
            GameObject go = new GameObject(name);
            roots.Remove(go);
            go.asset = true;
            return go;
        }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad and builds the named scene; its
        /// objects wake once all of them are built and wired, as when Unity loads a scene.</summary>
        public static void Load(string name)
        {
            pendingLevel = null;
            foreach (GameObject root in roots.ToArray())
                if (!root.dontDestroy) Destroy(root);
            scene = name;
            // Only roots added after this index belong to the new scene.
            int first = roots.Count;
            suspended++;
            try { scenes[name](); }
            finally { suspended--; }
            foreach (GameObject root in roots.Skip(first).ToArray())
                if (root.activeInHierarchy) Activate(root);
        }

        public static void Tap() { tapped = true; }

        /// <summary>Runs one frame of the given length in real seconds.</summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            mouseDown = tapped;
            tapped = false;
            Microphone.Advance(seconds);
            Action[] messages = posted.ToArray();
            posted.Clear();
            foreach (Action message in messages) Guard(message);
            MonoBehaviour[] scripts = Objects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
            foreach (MonoBehaviour b in scripts)
                if (b.isActiveAndEnabled && !b.started) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in scripts)
                if (b.isActiveAndEnabled && b.started) Send(b, "Update");
            // No LateUpdate is sent, and physics steps once per frame after Update, whereas Unity
            // runs its fixed-step physics before Update and sends LateUpdate after it.
            Physics.Step(Time.deltaTime);
            foreach (Routine r in routines.ToArray())
            {
                if (r.done || r.frame == frameCount) continue;
                if (r.wait > 0f && (r.wait -= Time.deltaTime) > 1e-5f) continue;
                Advance(r);
            }
            foreach (Func<float, bool> tween in tweens.ToArray())
            {
                bool alive = false;
                Guard(() => alive = tween(Time.deltaTime));
                if (!alive) tweens.Remove(tween);
            }
            if (pendingLevel != null) Load(pendingLevel);
        }

        /// <summary>Every object in the scene, parents before children.</summary>
        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToArray().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));
        }

        /// <summary>Calls a message method on every script of the active objects, as UnitySendMessage or
        /// an application event does.</summary>
        public static void Broadcast(string method, params object[] args)
        {
            // UnitySendMessage names one target object, but here every script on every active
            // object gets the message.
            foreach (GameObject go in Objects().Where(o => o.activeInHierarchy).ToArray())
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
                    Send(b, method, args);
        }

        /// <summary>Queues work from the phone's side; it reaches the game at the start of the next frame.</summary>
        public static void Post(Action message) { posted.Add(message); }

        /// <summary>Back to a newly started player: no objects, settings, scenes or device state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects().ToArray()) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
            roots.Clear(); tweens.Clear(); routines.Clear(); posted.Clear(); scenes.Clear(); resources.Clear(); exceptions.Clear();
            suspended = frameCount = 0;
            pendingLevel = scene = null;
            tapped = mouseDown = quit = false;
            voice = 0f;
            platform = RuntimePlatform.WindowsEditor;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.random = new System.Random(1);
            Physics.Reset();
            Microphone.End(null);
            AndroidJavaObject.payAnswer = "1";
            WebCamTexture.cameras = 2;
            cn.sharerec.ShareREC.Reset();
            cn.sharesdk.unity3d.ShareSDK.Reset();
            Vungle.Reset();
        }

        internal static void Print(string line)
        {
            Console.WriteLine(line.Length > 200 ? line.Substring(0, 200) + "..." : line);
        }

        /// <summary>Runs a piece of the game; what it throws is logged, as Unity does, and the run goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                exceptions.Add(e);
                Print(e.GetType().Name + ": " + e.Message);
            }
        }

        internal static MethodInfo Method(Type type, string name, int count)
        {
            MethodInfo found;
            if (methods.TryGetValue((type, name, count), out found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
            return methods[(type, name, count)] = found;
        }

        /// <summary>Calls a message method by name, private ones too, if the script has it.</summary>
        internal static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = Method(c.GetType(), name, args.Length);
            if (m != null && !c.destroyed) Guard(() => m.Invoke(c, args));
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            go.components.Add(c);
        }

        internal static Component Add(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        static void Wake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (suspended > 0 || b == null || c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Enable(b);
        }

        static void Enable(Behaviour b)
        {
            if (!b.enabledCalled) { b.enabledCalled = true; Send(b, "OnEnable"); }
        }

        static void Disable(Behaviour b)
        {
            if (b.enabledCalled) { b.enabledCalled = false; Send(b, "OnDisable"); }
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray())
            {
                Disable(b);
                StopRoutines(b, null);
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (suspended > 0 || was == go.activeInHierarchy) return;
            if (was) Deactivate(go); else Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (suspended > 0 || !b.awoken || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Enable(b); else Disable(b);
        }

        internal static void Destroy(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                // Children go first, and the object is gone from the scene at once, whereas
                // Unity's Object.Destroy waits until the frame's updates are done.
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                foreach (Component c in go.components.ToArray()) Dispose(c);
                go.destroyed = true;
                if (go.transform.parent is null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
            }
            else if (o is Component && !(o is Transform))
            {
                Dispose((Component)o);
                ((Component)o).gameObject.components.Remove((Component)o);
            }
            else o.destroyed = true;
        }

        static void Dispose(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Disable(b);
                if (b.awoken) Send(b, "OnDestroy");
                StopRoutines(b, null);
            }
            c.destroyed = true;
        }

        /// <summary>Copies an object with its children and components; fields that point into the copied
        /// tree point at the copies. Scripts keep their public fields, engine parts all their state.</summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CopyTree(original, null, map);
                copy.name = original.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                    if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            finally { suspended--; }
            copy.transform.position = position;
            if (copy.activeInHierarchy) Activate(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.selfActive = source.selfActive;
            map[source] = go;
            map[source.transform] = go.transform;
            if (!(parent is null)) go.transform.SetParent(parent, false);
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localEulerAngles = source.transform.localEulerAngles;
            foreach (Component c in source.components)
                if (!(c is Transform))
                {
                    Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                    Attach(go, made);
                    map[c] = made;
                }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
            Assembly engine = typeof(Engine).Assembly;
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly || !(f.IsPublic || t.Assembly == engine)) continue;
                    object value = f.GetValue(source);
                    Array array = value as Array;
                    if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
                    {
                        Array mapped = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                        for (int i = 0; i < array.Length; i++) mapped.SetValue(Remap(array.GetValue(i), map), i);
                        value = mapped;
                    }
                    f.SetValue(copy, Remap(value, map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object copy;
            return !(o is null) && map.TryGetValue(o, out copy) ? copy : value;
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return;
            }
            Routine r = new Routine { owner = owner, routine = routine, name = name };
            routines.Add(r);
            Advance(r);
        }

        static void Advance(Routine r)
        {
            bool more = false;
            Guard(() => more = r.routine.MoveNext());
            if (!more || r.done || r.owner.destroyed) { r.done = true; routines.Remove(r); return; }
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            // Anything yielded other than WaitForSeconds waits exactly one frame, so yielding a
            // nested coroutine does not wait for it to end as Unity does.
            r.wait = wait != null ? Math.Max(wait.seconds, 1e-4f) : 0f;
            r.frame = frameCount;
        }

        internal static void StopRoutines(Behaviour owner, string name)
        {
            foreach (Routine r in routines.ToArray())
                if (ReferenceEquals(r.owner, owner) && (name == null || r.name == name)) { r.done = true; routines.Remove(r); }
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator routine;
            public string name;
            public float wait;
            public int frame;
            public bool done;
        }
    }
}
