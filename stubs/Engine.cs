// Stand-in for Unity's player loop: object registry, scene loading, frames, Time, the Destroy queue and exception reporting (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static bool loading;
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();

        // The unscaled length of one frame.
        public static float frameTime = 1f / 30f;

        // Every exception thrown inside a message or coroutine step.
        public static List<Exception> errors = new List<Exception>();

        // All live scene GameObjects (no prefabs), in creation order.
        public static IEnumerable<GameObject> sceneObjects
        {
            get
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    GameObject g = objects[i];
                    if (!g.destroyed && !g.isPrefab) yield return g;
                }
            }
        }

        public static void Reset()
        {
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            colliders.Clear();
            cameras.Clear();
            destroyQueue.Clear();
            Coroutines.Clear();
            Resources.Clear();
            Input.Clear();
            Physics.Clear();
            Time.Reset();
            loading = false;
            Application.quitRequested = false;
            EventSystems.EventSystem.current = null;
            EventSystems.EventSystem.pointerOverUI = false;
            errors.Clear();
        }

        // ---- scene loading ----

        public static void BeginLoad() { loading = true; }

        public static void EndLoad()
        {
            loading = false;
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject g = objects[i];
                if (g.destroyed || g.isPrefab) continue;
                foreach (Component c in g.components.ToArray())
                    if (!c.awakened && g.activeInHierarchy) Wake(c);
            }
        }

        public static GameObject MakePrefab(GameObject go)
        {
            MarkPrefab(go);
            return go;
        }

        internal static void MarkPrefab(GameObject g)
        {
            g.isPrefab = true;
            foreach (Component c in g.components)
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            foreach (Transform child in g.transform.children) MarkPrefab(child.go);
        }

        // ---- registration and waking ----

        internal static void RegisterObject(GameObject g) => objects.Add(g);

        internal static Component CreateComponent(Type type, GameObject g)
        {
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException("AddComponent: '" + type + "' is not a non-abstract Component type.");
            Component c;
            try { c = (Component)Activator.CreateInstance(type, true); }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            c.go = g;
            g.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
            if (c is Camera cam) cameras.Add(cam);
            return c;
        }

        internal static bool ShouldWake(GameObject g) => !loading && !g.isPrefab && g.activeInHierarchy;

        internal static void Wake(Component c)
        {
            if (c.awakened || c.destroyed) return;
            c.awakened = true;
            try { c.OnWake(); }
            catch (Exception e) { Report(e); }
            if (c is MonoBehaviour) Messages.Send(c, "Awake");
        }

        // Called after g's activeSelf or parent changed; `was` is its activeInHierarchy before.
        internal static void HierarchyActivityChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (!was && now) ActivateTree(g);
            else if (was && !now) DeactivateTree(g);
        }

        internal static void ActivateTree(GameObject g)
        {
            if (loading || g.isPrefab || g.destroyed || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToArray())
                if (!c.awakened && g.activeInHierarchy) Wake(c);
            foreach (Transform child in g.transform.children.ToArray())
                ActivateTree(child.go);
        }

        /// <summary>
        /// Only coroutines are stopped here and no message is sent, whereas Unity also sends
        /// OnDisable to each enabled behaviour whose object leaves the active hierarchy.
        /// </summary>
        static void DeactivateTree(GameObject g)
        {
            foreach (Component c in g.components)
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            foreach (Transform child in g.transform.children) DeactivateTree(child.go);
        }

        // ---- frames ----

        public static void Frame()
        {
            Time.Advance(frameTime);

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.awakened && !b.started && Live(b) && b.enabled && b.go.activeInHierarchy)
                {
                    b.started = true;
                    Messages.Send(b, "Start");
                }
            }

            Physics.ProcessTriggers();
            Physics.ProcessMouse();

            // Update is the last message in this loop; Unity also sends LateUpdate to active,
            // enabled behaviours after Update and after coroutines resume.
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && Live(b) && b.enabled && b.go.activeInHierarchy)
                    Messages.Send(b, "Update");
            }

            Coroutines.Step();
            ProcessDestroyQueue();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            if (frameTime <= 0f) return;
            int frames = (int)Math.Ceiling(seconds / frameTime - 1e-4);
            for (int i = 0; i < frames; i++) Frame();
        }

        static bool Live(Component c) => !c.destroyed && !c.go.isPrefab;

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.exactTime + Math.Max(0f, t)));
        }

        static void ProcessDestroyQueue()
        {
            if (destroyQueue.Count == 0) return;
            var due = new List<Object>();
            for (int i = destroyQueue.Count - 1; i >= 0; i--)
            {
                if (destroyQueue[i].Value <= Time.exactTime + 1e-6)
                {
                    due.Add(destroyQueue[i].Key);
                    destroyQueue.RemoveAt(i);
                }
            }
            due.Reverse();
            foreach (Object o in due)
                if (!o.destroyed) o.DestroyNow();
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            cameras.RemoveAll(c => c.destroyed);
        }

        // ---- exceptions ----

        // Records an exception the way Unity's console would: added to errors and one line on stderr.
        public static void Report(Exception e)
        {
            errors.Add(e);
            string message = (e.Message ?? "").Replace('\r', ' ').Replace('\n', ' ');
            Console.Error.WriteLine("exception: " + e.GetType().Name + ": " + message + " (at " + GameFrame(e) + ")");
        }

        static string GameFrame(Exception e)
        {
            StackFrame[] frames = new StackTrace(e, true).GetFrames();
            StackFrame chosen = null;
            foreach (StackFrame f in frames)
            {
                MethodBase m = f.GetMethod();
                Type t = m?.DeclaringType;
                if (t == null) continue;
                string asm = t.Assembly.GetName().Name ?? "";
                if (t.Assembly == typeof(Engine).Assembly || asm.StartsWith("System") || asm.StartsWith("Microsoft") || asm == "mscorlib")
                    continue;
                chosen = f;
                break;
            }
            if (chosen == null && frames.Length > 0) chosen = frames[0];
            if (chosen == null) return "?";
            MethodBase method = chosen.GetMethod();
            string where = (method?.DeclaringType?.FullName ?? "?") + "." + (method?.Name ?? "?");
            string file = chosen.GetFileName();
            if (file != null) where += " in " + System.IO.Path.GetFileName(file) + ":" + chosen.GetFileLineNumber();
            return where;
        }
    }

    public static class Time
    {
        internal static double exactTime;

        public static float time => (float)exactTime;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }

        static float scale = 1f;
        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        /// <summary>
        /// Each frame advances by the fixed frameTime passed from Frame, so time runs the same on
        /// every run, whereas Unity measures the real time between frames.
        /// </summary>
        internal static void Advance(float frame)
        {
            frameCount++;
            deltaTime = frame * scale;
            exactTime += deltaTime;
        }

        internal static void Reset()
        {
            exactTime = 0;
            deltaTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }
}
