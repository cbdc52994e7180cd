// Stand-in for the Unity engine's player loop: the MonoBehaviour lifecycle, played frames and time,
// coroutines, end-of-frame destruction and scene loading. The host (example/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame lasts exactly this long in unscaled time, and this is also the fixed step,
        /// so at timeScale 1 each frame runs one FixedUpdate; Unity's frames vary in length.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<KeyValuePair<double, Object>> timedDestroy = new List<KeyValuePair<double, Object>>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static float fixedAccumulator;
        internal static int activeScene;
        static int pendingScene = -1;

        /// <summary>Every live GameObject, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        /// <summary>The host registers the builder that makes the objects of a scene.</summary>
        public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

        internal static void RequestScene(int index) { pendingScene = index; }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            methods[key] = m;
            return m;
        }

        static void Call(Component c, string name)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m != null && m.GetParameters().Length == 0)
            {
                // The return value is discarded, so a Start or other message written as an
                // IEnumerator never runs its body, unlike Unity, which starts it as a coroutine.
                try { m.Invoke(c, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (!c.destroyed && c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled)) Enable(c);
        }

        internal static void Enable(Component c)
        {
            if (c.enabledCalled) return;
            c.enabledCalled = true;
            Call(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now) return;
            if (now) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (Transform child in go.tr.children.ToArray()) Activate(child.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Disable(c);
            foreach (Coroutine co in coroutines) if (co.owner != null && co.owner.go == go) co.done = true;
            foreach (Transform child in go.tr.children.ToArray()) if (child.go.self) Deactivate(child.go);
        }

        internal static void SwapRect(GameObject go)
        {
            Transform old = go.tr;
            RectTransform rt = new RectTransform { go = go, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.parentTr = old.parentTr;
            if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = rt;
            foreach (Transform child in old.children) { child.parentTr = rt; rt.children.Add(child); }
            go.components[0] = rt;
            go.tr = rt;
            old.destroyed = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (t > 0) timedDestroy.Add(new KeyValuePair<double, Object>(Time.exact + t, obj));
            else toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.tr.children.ToArray()) DestroyNow(child.go);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.go);
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Disable(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            foreach (Coroutine co in coroutines) if (co.owner == c) co.done = true;
            if (c is MonoBehaviour mb) behaviours.Remove(mb);
        }

        /// <summary>Plays one frame of FrameTime seconds, scaled by Time.timeScale; true when it loaded a scene.</summary>
        public static bool Frame()
        {
            Time.unscaled += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.exact += (double)FrameTime * Time.timeScale;
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Run("FixedUpdate");
                Resume(c => c.waitFixed);
            }
            Run("Update");
            Resume(c => !c.waitFixed);
            Run("LateUpdate");
            return EndOfFrame();
        }

        static void Run(string name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy) Call(mb, name);
        }

        static void Resume(Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || !which(c)) continue;
                if (c.waitUntil > Time.exact + 1e-6) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                c.Step();
            }
            coroutines.RemoveAll(c => c.done);
        }

        static bool EndOfFrame()
        {
            foreach (KeyValuePair<double, Object> p in timedDestroy.ToArray())
            {
                if (p.Key <= Time.exact + 1e-6)
                {
                    timedDestroy.Remove(p);
                    toDestroy.Add(p.Value);
                }
            }
            while (toDestroy.Count > 0)
            {
                Object o = toDestroy[0];
                toDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (GameObject go in objects.ToArray())
                    if (!go.destroyed && go.tr.parent == null && !go.keep) DestroyNow(go);
                activeScene = index;
                if (scenes.TryGetValue(index, out Action builder)) builder();
                return true;
            }
            return false;
        }

        /// <summary>Plays frames for the given seconds of unscaled time.</summary>
        public static void Play(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Destroys every object and starts the clock again, as a new start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.tr.parent == null) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            timedDestroy.Clear();
            pendingScene = -1;
            activeScene = 0;
            fixedAccumulator = 0;
            Time.exact = Time.unscaled = 0;
            Time.deltaTime = 0;
            Time.timeScale = 1;
            PlayerPrefs.Reload();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, waitFixed;
        internal double waitUntil;
        internal Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Step()
        {
            waitFixed = false;
            waitUntil = 0;
            waitFor = null;
            while (!done && stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { done = true; Debug.LogException(e); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object current = stack.Peek().Current;
                if (current is WaitForSeconds w) waitUntil = Time.exact + w.seconds;
                else if (current is WaitForFixedUpdate) waitFixed = true;
                else if (current is Coroutine c) waitFor = c;
                else if (current is IEnumerator e) { stack.Push(e); continue; }
                return;
            }
            done = true;
        }
    }

    public static class Time
    {
        internal static double unscaled, exact;
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at FrameTime and read-only, unlike Unity, where fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime { get { return Engine.FrameTime; } }
        public static float time { get { return (float)exact; } }
        /// <summary>
        /// Counts played frames at FrameTime each, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)unscaled; } }
    }
}
