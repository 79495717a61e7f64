// Stand-in for the Unity player loop: calls the scripts' lifecycle methods by name in Unity's order,
// runs coroutines and SDK callbacks, and loads the scenes that the player registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float due;
            public int frame;
        }

        /// <summary>The root objects of the loaded scenes; prefabs are not among them.</summary>
        public static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Queue<Action> later = new Queue<Action>();
        static int frameCount;

        /// <summary>SDK callbacks arrive through this queue, at the start of the next frame.</summary>
        public static void Later(Action callback) { later.Enqueue(callback); }

        public static IEnumerable<GameObject> Objects()
        {
            return roots.ToList().SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject);
        }

        internal static bool InWorld(GameObject go) { return roots.Contains(go.transform.root.gameObject); }

        static IEnumerable<MonoBehaviour> Live()
        {
            return roots.ToList().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).Where(b => b.enabled && !b.destroyed).ToList();
        }

        /// <summary>
        /// Calls a script's method by name, as Unity does; an exception is printed and the frame
        /// goes on.
        /// </summary>
        public static object Send(MonoBehaviour target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || target.destroyed)
                return null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return null;
            }
        }

        /// <summary>Awake and OnEnable for what became active, then OnApplicationPause(false).</summary>
        internal static void Wake(IEnumerable<GameObject> objects)
        {
            var awoken = new List<MonoBehaviour>();
            foreach (var b in objects.SelectMany(o => o.GetComponentsInChildren<MonoBehaviour>()).ToList())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    awoken.Add(b);
                    Send(b, "Awake");
                }
                if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.onEnabled = true;
                    Send(b, "OnEnable");
                }
            }
            foreach (var b in awoken.Where(b => b.onEnabled))
                Send(b, "OnApplicationPause", false);
        }

        internal static void Disable(MonoBehaviour b)
        {
            routines.RemoveAll(r => r.owner == b);
            if (b.onEnabled)
            {
                b.onEnabled = false;
                Send(b, "OnDisable");
            }
        }

        internal static void Sleep(GameObject go)
        {
            foreach (var b in go.GetComponentsInChildren<MonoBehaviour>())
                Disable(b);
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        static bool Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return false;
            }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message);
                return false;
            }
            r.wait = r.body.Current;
            r.frame = frameCount;
            // WaitForSeconds counts real time here. Unity counts scaled game time, so there a
            // Time.timeScale of 0 holds the coroutine.
            if (r.wait is WaitForSeconds w)
                r.due = Time.realtimeSinceStartup + w.seconds;
            return true;
        }

        static void Resume(Func<Routine, bool> ready)
        {
            foreach (var r in routines.Where(ready).ToList())
                if (routines.Contains(r) && !Step(r))
                    routines.Remove(r);
        }

        static Dictionary<string, Func<GameObject[]>> scenes = new Dictionary<string, Func<GameObject[]>>();
        static string sceneToLoad;

        public static void RegisterScene(string name, Func<GameObject[]> builder) { scenes[name] = builder; }

        internal static void LoadSceneLater(string name) { sceneToLoad = name; }

        /// <summary>Drops all but the DontDestroyOnLoad objects, builds the scene, then wakes it.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in roots.Where(r => !r.keep).ToList())
                Object.Destroy(go);
            var built = scenes[name]();
            roots.AddRange(built);
            Wake(built.Where(o => o.activeSelf));
        }

        public static void Pause(bool pause)
        {
            foreach (var b in Live())
                Send(b, "OnApplicationPause", pause);
        }

        public static void Frame()
        {
            frameCount++;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
            for (int n = later.Count; n > 0; n--)
                later.Dequeue()();

            List<MonoBehaviour> toStart;
            while ((toStart = Live().Where(b => !b.started).ToList()).Count > 0)
                foreach (var b in toStart)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var b in Live().Where(b => b.started))
                Send(b, "Update");
            Resume(r => r.frame < frameCount && (r.wait == null || r.wait is WaitForSeconds && Time.realtimeSinceStartup >= r.due));
            foreach (var b in Live().Where(b => b.started))
                Send(b, "LateUpdate");
            // OnGUI runs once per frame here. Unity calls it several times a frame, once per GUI
            // event such as layout and repaint.
            foreach (var b in Live().Where(b => b.started))
                Send(b, "OnGUI");
            Resume(r => r.wait is WaitForEndOfFrame);
            Input.releasedKey = KeyCode.None;
            UI.LayoutRebuilder.marked.Clear();
        }
    }
}
