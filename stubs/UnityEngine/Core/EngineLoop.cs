// Stand-in for Unity's player loop (the engine is not available here): our own class that the host and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        enum Msg { Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit, Count }

        enum Phase { Fixed, Update, EndOfFrame }

        sealed class InvokeEntry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
            public float repeat;
            public bool cancelled;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Component> s_components = new List<Component>();
        static readonly List<Component> s_pendingStart = new List<Component>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<Type, MethodInfo[]> s_lifecycle = new Dictionary<Type, MethodInfo[]>();
        static readonly Dictionary<(Type, string), List<MethodInfo>> s_methods = new Dictionary<(Type, string), List<MethodInfo>>();
        static readonly Dictionary<Type, PropertyInfo> s_isDone = new Dictionary<Type, PropertyInfo>();
        static string s_pendingScene;

        // Set by the host: builds the named scene (called at the end of the frame that asked for it).
        public static Action<string> SceneBuilder;

        // Things the host prints: ("quit",""), ("url",u), ("scene",name), clipboard, ads...
        public static event Action<string, string> Reported;

        public static void Report(string kind, string text)
        {
            Reported?.Invoke(kind, text);
        }

        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                foreach (GameObject go in s_objects.ToArray())
                    if (!go.m_destroyed && go.transform.m_parent == null) yield return go;
            }
        }

        public static void RequestLoadScene(string name) { s_pendingScene = name; }

        // ---- registry ----

        internal static void Register(GameObject go) { s_objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
                if (!go.m_destroyed) yield return go;
        }

        internal static IEnumerable<Object> FindLive(Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)))
            {
                foreach (GameObject go in LiveObjects())
                    if (go.activeInHierarchy) yield return go;
                if (type == typeof(GameObject)) yield break;
            }
            foreach (Component c in s_components.ToArray())
                if (!c.m_destroyed && type.IsInstanceOfType(c) && c.m_gameObject.activeInHierarchy) yield return c;
        }

        // A live object moved under an asset becomes part of that asset.
        internal static void MakeAsset(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.isAsset = true;
                s_objects.Remove(go);
                foreach (Component c in go.m_components)
                    s_components.Remove(c);
            }
        }

        // Clones built by Instantiate join the scene here.
        internal static void RegisterTree(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.isAsset = false;
                s_objects.Add(go);
                foreach (Component c in go.m_components)
                    s_components.Add(c);
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            AddSubtree(root, list);
            return list;
        }

        static void AddSubtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform t in go.transform.m_children)
                AddSubtree(t.m_gameObject, list);
        }

        // ---- lifecycle ----

        static MethodInfo[] Lifecycle(Type type)
        {
            if (s_lifecycle.TryGetValue(type, out MethodInfo[] found)) return found;
            MethodInfo[] ms = new MethodInfo[(int)Msg.Count];
            for (int i = 0; i < ms.Length; i++)
                foreach (MethodInfo m in FindMethods(type, ((Msg)i).ToString()))
                    if (m.GetParameters().Length == 0) { ms[i] = m; break; }
            s_lifecycle[type] = ms;
            return ms;
        }

        // The most-derived declarations of a method name, any visibility, up to (not into) the engine base classes.
        internal static List<MethodInfo> FindMethods(Type type, string name)
        {
            if (s_methods.TryGetValue((type, name), out List<MethodInfo> found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    if (m.Name == name && !m.IsGenericMethodDefinition && !list.Exists(o => SameParams(o, m))) list.Add(m);
            }
            s_methods[(type, name)] = list;
            return list;
        }

        static bool SameParams(MethodInfo a, MethodInfo b)
        {
            ParameterInfo[] pa = a.GetParameters(), pb = b.GetParameters();
            if (pa.Length != pb.Length) return false;
            for (int i = 0; i < pa.Length; i++)
                if (pa[i].ParameterType != pb[i].ParameterType) return false;
            return true;
        }

        static void Call(Component c, Msg msg)
        {
            MethodInfo m = Lifecycle(c.GetType())[(int)msg];
            if (m != null) Invoke(c, m, null);
        }

        // Runs game code; exceptions are printed and the engine goes on, as Unity does.
        static object Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && c is MonoBehaviour mb && !c.m_destroyed)
                    StartCoroutine(mb, e, m.Name);
                return r;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        static bool Live(Component c) { return !c.m_destroyed && c.m_gameObject != null && !c.m_gameObject.isAsset; }

        // Awake (all first), then OnEnable for every component of the now-active hierarchy.
        internal static void Activate(GameObject root)
        {
            List<Component> list = new List<Component>(root.Hierarchy(false));
            AwakeAndEnable(list);
        }

        static void AwakeAndEnable(List<Component> list)
        {
            foreach (Component c in list)
                if (Live(c) && !c.m_awoken && c.m_gameObject.activeInHierarchy)
                {
                    c.m_awoken = true;
                    Call(c, Msg.Awake);
                }
            foreach (Component c in list)
                Enable(c);
        }

        static void Enable(Component c)
        {
            if (!Live(c) || !c.m_awoken || c.m_enabledState || !c.IsEnabled || !c.m_gameObject.activeInHierarchy) return;
            c.m_enabledState = true;
            if (!c.m_started && !s_pendingStart.Contains(c)) s_pendingStart.Add(c);
            Call(c, Msg.OnEnable);
        }

        static void Disable(Component c)
        {
            if (!c.m_enabledState) return;
            c.m_enabledState = false;
            Call(c, Msg.OnDisable);
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                StopCoroutines(co => ReferenceEquals(co.m_owner.m_gameObject, go));
                foreach (Component c in go.m_components.ToArray())
                    if (!c.m_destroyed) Disable(c);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            s_components.Add(c);
            if (c.m_gameObject.activeInHierarchy)
                AwakeAndEnable(new List<Component> { c });
        }

        internal static void EnabledChanged(Component c)
        {
            if (!Live(c)) return;
            if (c.IsEnabled) Enable(c);
            else Disable(c);
        }

        // ---- messages ----

        internal static bool SendMessageTo(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (Component c in go.m_components.ToArray())
            {
                if (c.m_destroyed) continue;
                MethodInfo best = null;
                foreach (MethodInfo m in FindMethods(c.GetType(), name))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        best = m;
                        break;
                    }
                    if (ps.Length == 0 && best == null) best = m;
                }
                if (best == null) continue;
                received = true;
                Invoke(c, best, best.GetParameters().Length == 0 ? null : new[] { value });
            }
            return received;
        }

        internal static void SendApplicationQuit()
        {
            foreach (Component c in s_components.ToArray())
                if (Live(c) && c.m_awoken) Call(c, Msg.OnApplicationQuit);
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            if (owner.m_gameObject == null || !owner.m_gameObject.activeInHierarchy || owner.m_destroyed)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = owner, m_routine = routine, m_methodName = methodName, m_lastFrame = Time.frameCount };
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.m_lastFrame = Time.frameCount;
            co.m_wait = null;
            while (!co.m_done)
            {
                if (co.m_stack.Count == 0)
                {
                    co.m_done = true;
                    return;
                }
                IEnumerator top = co.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.m_done = true;
                    return;
                }
                if (co.m_done) return;
                if (!moved)
                {
                    co.m_stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !HasIsDone(y))
                {
                    co.m_stack.Push(nested);
                    continue;
                }
                co.m_wait = y;
                if (y is WaitForSeconds ws) co.m_resumeAt = Time.time + ws.m_Seconds;
                return;
            }
        }

        static bool HasIsDone(object y) { return IsDoneProperty(y.GetType()) != null; }

        static PropertyInfo IsDoneProperty(Type t)
        {
            if (s_isDone.TryGetValue(t, out PropertyInfo p)) return p;
            p = t.GetProperty("isDone", BindingFlags.Public | BindingFlags.Instance);
            if (p != null && p.PropertyType != typeof(bool)) p = null;
            s_isDone[t] = p;
            return p;
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.m_wait;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update || co.m_lastFrame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_resumeAt;
            if (w is Coroutine other) return other.m_done;
            if (w == null) return true;
            PropertyInfo p = IsDoneProperty(w.GetType());
            if (p == null) return true;
            try
            {
                return (bool)p.GetValue(w);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return true;
            }
        }

        static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine co in s_coroutines.ToArray())
                if (!co.m_done && Ready(co, phase)) Step(co);
            s_coroutines.RemoveAll(co => co.m_done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            StopCoroutines(co => ReferenceEquals(co.m_owner, owner) && match(co));
        }

        static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_coroutines)
                if (!co.m_done && match(co)) co.m_done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in s_invokes)
                if (ReferenceEquals(e.owner, owner) && (method == null || e.method == method)) e.cancelled = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_invokes.Exists(e => !e.cancelled && ReferenceEquals(e.owner, owner) && (method == null || e.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (e.cancelled || Time.time < e.due) continue;
                if (e.owner.m_destroyed)
                {
                    e.cancelled = true;
                    continue;
                }
                if (e.repeat > 0f) e.due += e.repeat;
                else e.cancelled = true;
                MethodInfo m = FindMethods(e.owner.GetType(), e.method).Find(x => x.GetParameters().Length == 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
                else Invoke(e.owner, m, null);
            }
            s_invokes.RemoveAll(e => e.cancelled);
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t, bool allowAssets)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            s_destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        static bool IsAsset(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.m_gameObject;
            return go != null && go.isAsset;
        }

        internal static void DestroyNow(Object obj, bool allowAssets)
        {
            if (ReferenceEquals(obj, null) || obj.m_destroyed) return;
            if (IsAsset(obj) && !allowAssets)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                List<Component> comps = new List<Component>();
                foreach (GameObject g in tree)
                    comps.AddRange(g.m_components);
                StopCoroutines(co => comps.Contains(co.m_owner));
                foreach (Component c in comps)
                    if (!c.m_destroyed) Disable(c);
                foreach (Component c in comps)
                    if (!c.m_destroyed && c.m_awoken) Call(c, Msg.OnDestroy);
                foreach (Component c in comps)
                    c.m_destroyed = true;
                foreach (GameObject g in tree)
                    g.m_destroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
                    return;
                }
                StopCoroutines(co => ReferenceEquals(co.m_owner, c));
                Disable(c);
                if (c.m_awoken) Call(c, Msg.OnDestroy);
                c.m_destroyed = true;
                c.m_gameObject.m_components.Remove(c);
            }
            else
            {
                obj.m_destroyed = true;
            }
        }

        static void RunDestroyQueue()
        {
            // OnDestroy may queue more; those go in the same frame.
            while (true)
            {
                List<KeyValuePair<Object, float>> due = s_destroyQueue.FindAll(p => p.Value <= Time.time);
                if (due.Count == 0) return;
                s_destroyQueue.RemoveAll(p => p.Value <= Time.time);
                foreach (KeyValuePair<Object, float> p in due)
                    DestroyNow(p.Key, false);
            }
        }

        static void Compact()
        {
            s_objects.RemoveAll(go => go.m_destroyed);
            s_components.RemoveAll(c => c.m_destroyed);
            s_pendingStart.RemoveAll(c => c.m_destroyed);
        }

        // ---- the frame ----

        static void RunStarts()
        {
            while (s_pendingStart.Count > 0)
            {
                Component[] batch = s_pendingStart.ToArray();
                s_pendingStart.Clear();
                foreach (Component c in batch)
                {
                    if (!Live(c) || c.m_started || !c.m_enabledState) continue;
                    c.m_started = true;
                    Call(c, Msg.Start);
                }
            }
        }

        static void RunUpdates(Msg msg)
        {
            foreach (Component c in s_components.ToArray())
                if (Live(c) && c.m_started && c.m_enabledState && Lifecycle(c.GetType())[(int)msg] != null)
                    Call(c, msg);
        }

        public static void Tick(float dt)
        {
            Time.Advance(dt);
            RunStarts();
            // Each Tick runs FixedUpdate, and the coroutines waiting on WaitForFixedUpdate,
            // exactly once, whatever dt is. Unity instead runs the fixed step zero or more times
            // per frame to keep a fixed timestep.
            RunUpdates(Msg.FixedUpdate);
            RunCoroutines(Phase.Fixed);
            RunStarts();
            RunUpdates(Msg.Update);
            RunInvokes();
            RunCoroutines(Phase.Update);
            RunUpdates(Msg.LateUpdate);
            RunCoroutines(Phase.EndOfFrame);
            RunDestroyQueue();
            if (s_pendingScene != null)
                LoadPendingScene();
            Compact();
        }

        static void LoadPendingScene()
        {
            string name = s_pendingScene;
            s_pendingScene = null;
            foreach (GameObject root in new List<GameObject>(RootObjects))
                if (!root.m_dontDestroy) DestroyNow(root, false);
            Compact();
            Time.timeSinceLevelLoad = 0f;
            try
            {
                SceneBuilder?.Invoke(name);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            Report("scene", name);
        }

        // Destroys every live object (also DontDestroyOnLoad ones) and resets Time; for tests.
        public static void Reset()
        {
            foreach (GameObject root in new List<GameObject>(RootObjects))
                DestroyNow(root, false);
            s_objects.Clear();
            s_components.Clear();
            s_pendingStart.Clear();
            s_coroutines.Clear();
            s_invokes.Clear();
            s_destroyQueue.Clear();
            s_pendingScene = null;
            Reported = null;
            Application.quitRequested = false;
            AdService.VideoInitialised = false;
            Time.ResetTime();
        }
    }
}
