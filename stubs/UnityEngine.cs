// Stand-in for the Unity engine's core types (UnityEngine), with only the members that src/ calls,
// plus the few that the player uses to build scenes. Every transform is a RectTransform. The frame
// loop that calls the scripts lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o && this == o; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Copies a prefab (or any object) into the scene. References that pointed inside the
        /// original point at the same place inside the copy.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.CloneTree(null, map);
            copy.name = source.name + "(Clone)";
            foreach (var component in map.Values.OfType<MonoBehaviour>())
                for (var type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                    foreach (var f in type.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
                        if (f.GetValue(component) is Object o && map.TryGetValue(o, out var mapped))
                            f.SetValue(component, mapped);
            Engine.roots.Add(copy);
            Engine.Wake(new[] { copy });
            return (T)map[original];
        }

        /// <summary>
        /// Unity delays the actual destruction until after the current Update loop; this stub
        /// detaches the object and makes it, and every component under it, compare equal to null at
        /// once.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            if (obj is GameObject go)
            {
                Engine.Sleep(go);
                go.transform.SetParent(null);
                Engine.roots.Remove(go);
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                    foreach (var c in t.gameObject.components.Append<Object>(t.gameObject))
                        c.destroyed = true;
            }
            else
            {
                var component = (Component)obj;
                if (component is MonoBehaviour mb)
                    Engine.Disable(mb);
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
        }

        /// <summary>
        /// Unity's DontDestroyOnLoad works only on root GameObjects and warns otherwise; this stub
        /// instead marks the root of whatever hierarchy the target sits in.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? (target as Component).gameObject).transform.root.gameObject.keep = true;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool keep;

        public GameObject(string name, GameObject parent = null, bool active = true)
        {
            this.name = name;
            activeSelf = active;
            AddComponent<RectTransform>();
            if (parent != null)
                transform.SetParent(parent.transform);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { name = name };
            component.gameObject = this;
            components.Add(component);
            if (Engine.InWorld(this) && activeInHierarchy)
                Engine.Wake(new[] { this });
            return component;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value)
                return;
            bool inWorld = Engine.InWorld(this);
            if (!value && inWorld)
                Engine.Sleep(this);
            activeSelf = value;
            if (value && inWorld && activeInHierarchy)
                Engine.Wake(new[] { this });
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public static GameObject Find(string name)
        {
            return Engine.Objects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)MemberwiseClone();
            map[this] = copy;
            copy.components = new List<Component>();
            foreach (var c in components)
            {
                var cc = c.Clone(copy);
                map[c] = cc;
                copy.components.Add(cc);
            }
            copy.transform.parent = parent;
            copy.transform.children.Clear();
            foreach (var child in transform.children)
                copy.transform.children.Add(child.gameObject.CloneTree(copy.transform, map).transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        internal Component Clone(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour mb)
                mb.ResetLifecycle();
            if (copy is Transform t)
                t.children = new List<Transform>();
            return copy;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: unlike Unity, setting enabled on a MonoBehaviour does not call
        /// OnEnable or OnDisable.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        internal void ResetLifecycle() { awoken = started = onEnabled = false; }

        public void StartCoroutine(IEnumerator routine) { Engine.StartRoutine(this, routine); }
        public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }
    }

    public class Transform : Component
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform root { get { return parent == null ? this : parent.root; } }

        /// <summary>
        /// Only parent offsets are added; Unity also applies the parents' rotation and scale, which
        /// this stub ignores.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>
        /// The stub keeps localPosition as it is; Unity's one-argument SetParent keeps the world
        /// position and changes localPosition to match.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            bool inWorld = Engine.InWorld(gameObject);
            if (parent != null)
                parent.children.Remove(this);
            else
                Engine.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null)
                parent.children.Add(this);
            else if (inWorld)
                Engine.roots.Add(gameObject);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMax;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        /// <summary>
        /// Unity derives rect from anchors, pivot and sizeDelta; this stub always centres it, so a
        /// width of 400 gives x = -200, and it has no y or height.
        /// </summary>
        public Rect rect { get { return new Rect(-sizeDelta.x / 2, sizeDelta.x); } }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 left { get { return new Vector2(-1, 0); } }
        public static Vector2 right { get { return new Vector2(1, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    }

    public struct Rect
    {
        public float x, width;
        public Rect(float x, float width) { this.x = x; this.width = width; }
    }

    public static class Debug
    {
        /// <summary>
        /// Unity fixes this when the player is built; the stub reads an environment variable
        /// instead.
        /// </summary>
        public static bool isDebugBuild { get { return Environment.GetEnvironmentVariable("UNITY_DEVELOPMENT_BUILD") == "1"; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        /// <summary>The player's online and offline commands set this.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string bundleIdentifier { get { return "com.Company.ProductName"; } }

        public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            // A blank 1x1 PNG stands in for the picture.
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
            Console.WriteLine("[screenshot] " + filename + " at " + superSize + "x");
        }
    }

    /// <summary>Kept in the JSON file named by UNITY_PREFS_FILE (in memory only when unset).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
                if (values == null)
                    values = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                return values;
            }
        }

        static void Set(string key, string value)
        {
            if (value == null) Values.Remove(key); else Values[key] = value;
            string file = Environment.GetEnvironmentVariable("UNITY_PREFS_FILE");
            // The stub writes on every change; Unity writes prefs to disk on Save or when the
            // application quits.
            if (file != null)
                File.WriteAllText(file, JsonSerializer.Serialize(Values));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out var v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static void DeleteAll() { foreach (var key in Values.Keys.ToList()) Set(key, null); }
    }

    public static class Time
    {
        static readonly DateTime startup = System.Diagnostics.Process.GetCurrentProcess().StartTime;
        public static float realtimeSinceStartup { get { return (float)(DateTime.Now - startup).TotalSeconds; } }
    }

    public enum KeyCode
    {
        None,
        RightControl
    }

    public static class Input
    {
        /// <summary>The key the player released this frame.</summary>
        public static KeyCode releasedKey;
        public static Vector3 mousePosition;
        public static bool GetKeyUp(KeyCode key) { return key == releasedKey; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values in this stub; Unity reports the current screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum TextAnchor
    {
        LowerCenter
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume;

        /// <summary>
        /// The line is printed whatever the volume, even 0; Unity plays the clip at the source's
        /// volume, so 0 is silent.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            int index = Array.IndexOf(GetComponents<AudioSource>(), this) + 1;
            Console.WriteLine("[sound] AudioSource " + index + ": " + clip.name);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Animator : Behaviour
    {
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame
    {
    }
}
