// Stand-in for the Unity engine's player loop: the scene objects, the frame-by-frame life cycle
// (Awake, Start, FixedUpdate, Update, coroutines, mouse messages, OnGUI), scene loading, the input
// the host feeds, what the GUI drew and the one log. The host (examples/Player) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float until;
            public int frame;
        }

        public const float FrameTime = 0.02f;

        /// <summary>Builders of the scenes, by the name Application.LoadLevel uses.</summary>
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static event Action<string> logged;
        /// <summary>What OnGUI drew in the last frame.</summary>
        public static List<string> gui = new List<string>();
        /// <summary>Input for the next frame: key names down, the mouse, a GUI button label to click.</summary>
        public static HashSet<string> keysDown = new HashSet<string>();
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static string click;
        public static bool quit;

        internal static float time;
        internal static int frameCount;
        internal static string loadedLevel = string.Empty;
        internal static string pendingLevel;
        internal static bool mouseHeldBefore;
        /// <summary>The scene's objects, in creation order.</summary>
        public static List<GameObject> objects = new List<GameObject>();
        private static List<Component> components = new List<Component>();
        private static List<Routine> routines = new List<Routine>();
        private static bool building;
        private static GameObject mouseTarget;
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (!go.destroyed) Destroy(go);
            scenes.Clear();
            logged = null;
            gui.Clear();
            keysDown.Clear();
            mouseHeld = mouseHeldBefore = quit = false;
            click = pendingLevel = null;
            time = 0;
            frameCount = 0;
            loadedLevel = string.Empty;
        }

        public static void Log(string message)
        {
            if (logged != null) logged(message);
        }

        /// <summary>Loads a scene at once: what Application.LoadLevel does at the end of a frame.</summary>
        public static void LoadLevel(string name)
        {
            pendingLevel = null;
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Log("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToList())
            {
                if (!go.destroyed && !Root(go).kept) Destroy(go);
            }
            loadedLevel = name;
            Log("Loaded level " + name);
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList()) AwakeIfActive(mb);
        }

        /// <summary>Takes an object out of the scene, so that it only serves as a prefab.</summary>
        public static T MakePrefab<T>(T prefab) where T : Component
        {
            foreach (Transform t in Hierarchy(prefab.transform))
            {
                objects.Remove(t.gameObject);
                components.RemoveAll(c => c.gameObject == t.gameObject);
            }
            return prefab;
        }

        /// <summary>
        /// Unlike Unity's player loop, one pass stands for both the physics step and the frame:
        /// FixedUpdate runs exactly once before each Update, and LateUpdate, OnEnable and OnDisable
        /// are never called.
        /// </summary>
        public static void Frame()
        {
            frameCount++;
            time += FrameTime;
            List<MonoBehaviour> behaviours = components.OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (Running(mb) && !mb.started)
                {
                    mb.started = true;
                    IEnumerator routine = Call(mb, "Start") as IEnumerator;
                    if (routine != null) StartCoroutine(mb, routine);
                }
            }
            foreach (MonoBehaviour mb in behaviours) if (Running(mb) && mb.started) Call(mb, "FixedUpdate");
            foreach (MonoBehaviour mb in behaviours) if (Running(mb) && mb.started) Call(mb, "Update");
            RunCoroutines();
            MouseMessages();
            gui.Clear();
            // OnGUI runs once per frame here, unlike Unity, which calls it several times a frame,
            // once for each GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
            {
                if (!Running(mb)) continue;
                GUI.color = Color.white;
                Call(mb, "OnGUI");
            }
            keysDown.Clear();
            mouseHeldBefore = mouseHeld;
            if (pendingLevel != null) LoadLevel(pendingLevel);
        }

        private static bool Running(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        }

        private static void MouseMessages()
        {
            Camera camera = Camera.main;
            if (mouseHeld && !mouseHeldBefore && camera != null)
            {
                Vector3 point = camera.ScreenToWorldPoint(mousePosition);
                Collider2D hit = Physics2D.OverlapPoint(new Vector2(point.x, point.y));
                mouseTarget = hit == null ? null : hit.gameObject;
                if (mouseTarget != null) mouseTarget.SendMessage("OnMouseDown");
            }
            else if (mouseHeld && mouseTarget != null)
            {
                mouseTarget.SendMessage("OnMouseDrag");
            }
            if (!mouseHeld && mouseHeldBefore && mouseTarget != null)
            {
                mouseTarget.SendMessage("OnMouseUp");
                mouseTarget = null;
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Added(Component component)
        {
            components.Add(component);
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null) AwakeIfActive(mb);
        }

        private static void AwakeIfActive(MonoBehaviour mb)
        {
            if (building || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void Activated(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Transform t in Hierarchy(go.transform))
            {
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) AwakeIfActive(mb);
            }
        }

        internal static void Deactivated()
        {
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        internal static IEnumerable<Transform> Hierarchy(Transform root)
        {
            yield return root;
            foreach (Transform child in root.children.ToList())
            {
                foreach (Transform t in Hierarchy(child)) yield return t;
            }
        }

        internal static GameObject Root(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        /// <summary>
        /// Objects and components go at once, unlike Unity, which destroys them at the end of the
        /// current frame.
        /// </summary>
        internal static void Destroy(Object target)
        {
            Component component = target as Component;
            if (component != null && !(component is Transform))
            {
                DestroyComponent(component);
                return;
            }
            GameObject go = component != null ? component.gameObject : (GameObject)target;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            foreach (Transform t in Hierarchy(go.transform).ToList())
            {
                t.gameObject.destroyed = true;
                objects.Remove(t.gameObject);
                foreach (Component c in t.gameObject.components.ToList()) DestroyComponent(c);
            }
        }

        private static void DestroyComponent(Component component)
        {
            component.destroyed = true;
            if (!(component is Transform)) component.gameObject.components.Remove(component);
            components.Remove(component);
            routines.RemoveAll(r => r.owner == component);
            MonoBehaviour mb = component as MonoBehaviour;
            if (mb != null && mb.awoken) Call(mb, "OnDestroy");
        }

        internal static Component FindObjectOfType(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy);
        }

        /// <summary>Calls a message method, public or private, and logs what it throws.</summary>
        internal static object Call(Component target, string message, params object[] args)
        {
            MethodInfo method = Method(target.GetType(), message);
            if (method == null || method.GetParameters().Length != args.Length) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo method;
            if (methods.TryGetValue(key, out method)) return method;
            for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name);
            }
            methods[key] = method;
            return method;
        }

        internal static void LogException(Exception e)
        {
            string where = e.TargetSite == null ? string.Empty : " (at " + e.TargetSite.DeclaringType.Name + "." + e.TargetSite.Name + ")";
            Log(e.GetType().Name + ": " + e.Message + where);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            routines.RemoveAll(r => r.owner == owner);
        }

        private static void Step(Routine routine)
        {
            routine.frame = frameCount;
            try
            {
                if (!routine.body.MoveNext())
                {
                    routines.Remove(routine);
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e);
                routines.Remove(routine);
                return;
            }
            routine.wait = routine.body.Current;
            WaitForSeconds seconds = routine.wait as WaitForSeconds;
            if (seconds != null) routine.until = time + seconds.seconds;
        }

        private static void RunCoroutines()
        {
            foreach (Routine routine in routines.ToList())
            {
                if (!routines.Contains(routine) || routine.frame == frameCount) continue;
                if (routine.wait is WaitForSeconds && time < routine.until - 0.0001f) continue;
                WWW www = routine.wait as WWW;
                if (www != null) www.Wait();
                Step(routine);
            }
        }
    }
}
