// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour) and its small static services (Time, Debug, Application, PlayerPrefs,
// Resources, Input). Not Unity: plain C# with the behaviour the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal readonly int id = ++Engine.nextId;
        string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return id; }

        public override string ToString() { return name; }

        public static void Destroy(Object obj) { Engine.Destroy(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            // Marks the root of the object's hierarchy, unlike Unity, which applies
            // DontDestroyOnLoad only to root objects and warns for a child.
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            while (!(go.transform.parent is null)) go = go.transform.parent.gameObject;
            go.dontDestroy = true;
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            return Engine.Clone(go, go.transform.position);
        }

        /// <summary>
        /// The rotation is ignored in this stub, unlike Unity, which gives it to the clone.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original as GameObject ?? ((Component)original).gameObject, position);
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Objects().Where(o => o.activeInHierarchy).SelectMany(o => o.components)
                .FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, dontDestroy, asset;
        readonly Transform ownTransform;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Engine.Attach(this, ownTransform);
            Engine.roots.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = ownTransform.parent;
                return !destroyed && selfActive && (parent is null ? !asset : parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActiveChanged(this, was);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T && !c.destroyed) return (T)(object)c;
            return default(T);
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }

        public T[] GetComponents<T>() { return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy) found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)Engine.Add(this, typeof(T)); }

        public Component AddComponent(Type type) { return Engine.Add(this, type); }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects().FirstOrDefault(o => o.activeInHierarchy && o.tag == tag);
        }

        public static GameObject Find(string name)
        {
            // Matches the whole name only, unlike Unity, where a name containing '/' is read as a
            // path through the hierarchy.
            return Engine.Objects().FirstOrDefault(o => o.activeInHierarchy && o.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, enabledCalled;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return !destroyed && isEnabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine, null); }

        public void StartCoroutine(string methodName)
        {
            System.Reflection.MethodInfo m = Engine.Method(GetType(), methodName, 0);
            if (m == null) Engine.Print("Coroutine '" + methodName + "' couldn't be started!");
            else Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName) { Engine.StopRoutines(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    /// <summary>Position is the parent's plus the local one; rotation is kept as angles only.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;

        public Vector3 position
        {
            get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
        }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            if (parentTransform is null) Engine.roots.Remove(go); else parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent is null) { if (!go.asset) Engine.roots.Add(go); }
            else parent.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.ActiveChanged(go, was);
        }

        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.name == name); }
        public Transform GetChild(int index) { return children[index]; }
        public void Translate(Vector3 translation) { localPosition += translation; }
        /// <summary>
        /// relativeTo is ignored and the move goes straight into localPosition, unlike Unity, which
        /// turns the move by the object's rotation for Space.Self.
        /// </summary>
        public void Translate(Vector3 translation, Space relativeTo) { localPosition += translation; }
        /// <summary>
        /// relativeTo is ignored and the angles are simply added, unlike Unity, which rotates about
        /// world or local axes as asked.
        /// </summary>
        public void Rotate(Vector3 eulerAngles, Space relativeTo) { localEulerAngles += eulerAngles; }
    }

    /// <summary>Holds its size only; in this stand-in it sits beside the object's Transform.</summary>
    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    public enum Space { World, Self }

    public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }

    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    /// <summary>Writes to standard output; a line over 200 characters is cut short, so that the
    /// recorder's hex sound buffers don't flood the host's output.</summary>
    public static class Debug
    {
        public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static RuntimePlatform platform { get { return Engine.platform; } }
        public static void LoadLevel(string name) { Engine.pendingLevel = name; }
        public static void Quit() { Engine.quit = true; }
    }

    public static class Screen { public static int sleepTimeout; }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static float GetFloat(string key, float defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    /// <summary>Returns what the host registered under the path.</summary>
    public static class Resources
    {
        public static Object Load(string path) { Object o; return Engine.resources.TryGetValue(path, out o) ? o : null; }
    }

    /// <summary>The left button is down in the frame after the host's tap.</summary>
    public static class Input
    {
        /// <summary>
        /// Any button other than 0 always reads as up in this stub, unlike Unity, which also
        /// reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
    }
}
