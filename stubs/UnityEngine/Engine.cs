// Stand-in for the Unity engine: the player loop. Keeps the scene's objects, sends the messages that Unity
// finds by name (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy,
// OnApplicationFocus), runs coroutines, destroys at the end of a frame and loads the scenes of the host's table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Length of one frame and of one physics step, in seconds.</summary>
        public const float FrameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;
        static AsyncOperation pendingOperation;

        /// <summary>Scene name → the roots it holds: a view path to load from Resources, or one view-format line.</summary>
        public static Dictionary<string, string[]> Scenes = new Dictionary<string, string[]>();
        public static string ActiveScene = "";
        /// <summary>The assemblies whose components views and controllers name; the host adds the game's.</summary>
        public static List<Assembly> Assemblies = new List<Assembly> { typeof(Engine).Assembly };
        public static bool QuitRequested;
        /// <summary>Called with every line the engine logs (Debug); the host prints them.</summary>
        public static Action<string> Log = s => Console.WriteLine(s);

        internal static void Register(GameObject go) { objects.Add(go); }
        public static IEnumerable<GameObject> SceneObjects() { return objects.Where(o => !o.destroyed).ToArray(); }
        public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(o => o.transform.parent == null); }

        /// <summary>Clears the whole world (its objects count as destroyed), coroutines, time and input. The host calls it
        /// before booting.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear();
            pendingScene = null; pendingOperation = null; ActiveScene = ""; QuitRequested = false;
            Time.Reset(); Input.Reset(); Physics2D.Reset(); Resources.ClearCache();
        }

        internal static void AdoptIntoScene(GameObject go)
        {
            if (go.inScene) return;
            go.inScene = true;
            objects.Add(go);
            foreach (var c in go.components)
            {
                if (c is Behaviour b) behaviours.Add(b);
                Physics2D.ComponentAdded(c);
            }
            foreach (var c in go.transform.children) AdoptIntoScene(c.gameObject);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!c.gameObject.inScene) return;
            if (c is Behaviour b)
            {
                behaviours.Add(b);
                if (c.gameObject.activeInHierarchy) Wake(b);
            }
            Physics2D.ComponentAdded(c);
        }

        static void Wake(Behaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Send(b, "OnEnable");
        }

        /// <summary>Sends Awake/OnEnable (or OnDisable) to the components of a tree whose activeInHierarchy changed.</summary>
        internal static void Propagate(GameObject go, bool active)
        {
            if (!go.inScene) return;
            var list = new List<GameObject>();
            Walk(go, list);
            foreach (var o in list)
            {
                foreach (var c in o.components.ToArray())
                {
                    if (!(c is Behaviour b) || c.destroyed) continue;
                    if (active) Wake(b);
                    else if (b.awoken && b.enabled) { Send(b, "OnDisable"); if (b is MonoBehaviour mb) StopCoroutines(mb, null); }
                }
            }
        }
        static void Walk(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var c in go.transform.children) if (c.gameObject.activeSelf) Walk(c.gameObject, list);
        }

        /// <summary>Wakes a tree that has just entered the scene (Instantiate, the view of a scene).</summary>
        internal static void Awaken(GameObject root)
        {
            if (!root.activeInHierarchy) return;
            Propagate(root, true);
        }

        static MethodInfo Find(Type t, string name, int argc = 0)
        {
            if (methodCache.TryGetValue((t, name + "/" + argc), out var m)) return m;
            for (var type = t; type != null && type != typeof(MonoBehaviour) && type != typeof(Behaviour); type = type.BaseType)
            {
                var all = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsAbstract && !x.IsGenericMethod && x.GetParameters().Length <= argc).ToArray();
                m = all.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
                if (m != null) break;
            }
            methodCache[(t, name + "/" + argc)] = m;
            return m;
        }

        public static bool Has(Component c, string message) { return Find(c.GetType(), message) != null; }

        /// <summary>Calls the named message on the component, with the arguments it takes; a coroutine message is started.</summary>
        public static void Send(Component c, string message, params object[] args)
        {
            var m = Find(c.GetType(), message, args.Length);
            if (m == null) return;
            var ps = m.GetParameters();
            object[] call = ps.Length == 0 ? null : ps.Select((p, i) => i < args.Length ? args[i] : null).ToArray();
            object result;
            try { result = m.Invoke(c, call); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
        }

        internal static void StartCoroutine(Coroutine co)
        {
            coroutines.Add(co);
            co.Step(Phase.Update);
        }
        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines) if (co.owner == owner && (routine == null || co.root == routine)) co.stopped = true;
        }

        internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                bool active = go.activeInHierarchy;
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) Remove(c, active);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                go.transform.parentValue = null;
                go.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                // Destroying a Transform destroys its whole GameObject here; Unity refuses to
                // destroy a Transform and logs an error instead.
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                Remove(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }
        static void Remove(Component c, bool active)
        {
            if (c is Behaviour b && c.gameObject.inScene)
            {
                if (active && b.awoken && b.enabled) Send(b, "OnDisable");
                if (b.awoken) Send(b, "OnDestroy");
                if (b is MonoBehaviour mb) StopCoroutines(mb, null);
                behaviours.Remove(b);
            }
            Physics2D.ComponentRemoved(c);
            c.destroyed = true;
        }

        /// <summary>Asks for a scene; it is loaded at the end of the frame.</summary>
        public static AsyncOperation LoadScene(string name)
        {
            if (!Scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not in the scene table");
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        static void DoLoadScene(string name)
        {
            foreach (var root in Roots().ToArray()) if (!root.keepOnLoad) DestroyNow(root);
            ActiveScene = name;
            foreach (var entry in Scenes[name])
            {
                if (entry.Contains(":")) Awaken(ViewLoader.Parse(entry, name, true));
                else
                {
                    var view = Resources.Load<GameObject>(entry);
                    if (view == null) throw new ArgumentException("No view " + entry);
                    Cloner.Instantiate(view, null, false, null, null, true);
                }
            }
        }

        /// <summary>Runs one frame: physics step and FixedUpdate, Start, Update, coroutines, LateUpdate, OnGUI,
        /// end-of-frame coroutines, destruction and a pending scene load.</summary>
        public static void Frame()
        {
            // Exactly one FixedUpdate and one physics step of FrameTime run per frame; Unity runs
            // as many fixed steps as the elapsed time calls for, which may be none or several.
            Time.BeginFrame(FrameTime);
            // Live only includes scripts that have already started, so a new script gets Start
            // after this FixedUpdate and its first FixedUpdate a frame later; Unity calls Start
            // before the first FixedUpdate.
            foreach (var b in Live()) Send(b, "FixedUpdate");
            Physics2D.Step(FrameTime);
            RunCoroutines(Phase.FixedUpdate);
            StartPending();
            foreach (var b in Live()) Send(b, "Update");
            RunCoroutines(Phase.Update);
            StartPending();
            foreach (var b in Live()) Send(b, "LateUpdate");
            // OnGUI runs once per queued input event, and not at all in a frame without one; Unity
            // also calls it for layout and repaint events every frame.
            foreach (var e in Input.FrameEvents())
            {
                Event.current = e;
                foreach (var b in Live()) if (Has(b, "OnGUI")) Send(b, "OnGUI");
            }
            Event.current = new Event();
            RunCoroutines(Phase.EndOfFrame);
            // Queued destruction happens here, after the end-of-frame coroutines; Unity destroys
            // objects after the current Update loop and before rendering.
            foreach (var item in destroyQueue.ToArray())
                if (item.Value <= Time.time) { destroyQueue.Remove(item); DestroyNow(item.Key); }
            coroutines.RemoveAll(c => c.done || c.stopped);
            Input.EndFrame();
            if (pendingScene != null)
            {
                string scene = pendingScene; var op = pendingOperation;
                pendingScene = null; pendingOperation = null;
                DoLoadScene(scene);
                // The load finishes at this frame's end even when allowSceneActivation is false;
                // Unity then holds the operation at progress 0.9 without finishing it.
                op.isDone = true; op.progress = 1f;
            }
        }

        /// <summary>Sends OnApplicationFocus(focus) to every live script.</summary>
        public static void Focus(bool focus)
        {
            foreach (var b in Live()) Send(b, "OnApplicationFocus", focus);
        }

        static IEnumerable<Behaviour> Live()
        {
            return behaviours.Where(b => !b.destroyed && b.awoken && b.started && b.enabled && b.gameObject.activeInHierarchy).ToArray();
        }

        static void StartPending()
        {
            for (int guard = 0; guard < 10; guard++)
            {
                var pending = behaviours.Where(b => !b.destroyed && b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy).ToArray();
                if (pending.Length == 0) return;
                foreach (var b in pending) { b.started = true; Send(b, "Start"); }
            }
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.stopped) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.stopped = true; continue; }
                co.Step(phase);
            }
        }
    }

    internal enum Phase { FixedUpdate, Update, EndOfFrame }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone;
        public float progress;
        public bool allowSceneActivation = true;
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float resumeAt;
        int startFrame;
        internal bool done, stopped;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner; root = routine; stack.Push(routine);
        }

        internal void Step(Phase phase)
        {
            if (!Ready(phase)) return;
            waitFor = null;
            while (stack.Count > 0 && !stopped)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object yielded = top.Current;
                if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction)) { stack.Push(nested); continue; }
                waitFor = yielded ?? new object();
                startFrame = Time.frameCount;
                if (yielded is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (yielded is WaitForSecondsRealtime wr) resumeAt = Time.time + wr.seconds;
                return;
            }
            done = true;
        }

        bool Ready(Phase phase)
        {
            if (waitFor == null) return true;
            switch (waitFor)
            {
                case WaitForSeconds _:
                // WaitForSecondsRealtime is timed with Time.time, the same clock as
                // WaitForSeconds; Unity uses unscaled real time for it.
                case WaitForSecondsRealtime _: return phase == Phase.Update && Time.time >= resumeAt - 1e-4f;
                case WaitForEndOfFrame _: return phase == Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == Phase.FixedUpdate && Time.frameCount > startFrame;
                case Coroutine c: return phase == Phase.Update && (c.done || c.stopped);
                case AsyncOperation op: return phase == Phase.Update && op.isDone;
                case CustomYieldInstruction ci: return phase == Phase.Update && !ci.keepWaiting;
                default: return phase == Phase.Update && Time.frameCount > startFrame;
            }
        }
    }
}
