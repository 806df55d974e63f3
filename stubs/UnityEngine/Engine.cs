// Stand-in for the Unity player loop. Not part of Unity's API: the host, the scene builders and
// the tests drive the engine through this class (frames, scenes, prefabs and quit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static string pendingScene;
        static int nextSceneHandle = 1;
        internal static Scene activeScene = new Scene(0);
        internal static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string> { [0] = "" };

        static readonly List<Action> nextFrame = new List<Action>();

        /// <summary>Runs the action on the next frame after Update, as a service's answer arrives (ads, billing, sign-in).</summary>
        public static void NextFrame(Action action) => nextFrame.Add(action);

        /// <summary>Raised after the Update messages each frame (tween engines, timers, UniRx).</summary>
        public static event Action Updating;
        /// <summary>Raised before Update each frame, after the fixed step messages (physics).</summary>
        public static event Action FixedStepping;
        /// <summary>Raised at the very end of each frame (the host clears its one-frame input).</summary>
        public static event Action FrameEnded;
        /// <summary>Every error and exception logged, for tests to read.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static bool QuitRequested { get; internal set; }

        // ---------------- scenes ----------------
        public static void RegisterScene(string name, Action builder)
        {
            if (!sceneBuilders.ContainsKey(name)) sceneOrder.Add(name);
            sceneBuilders[name] = builder;
        }
        internal static string SceneAt(int index) => index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null;
        internal static void RequestScene(string name)
        {
            if (!sceneBuilders.ContainsKey(name))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingScene = name;
        }

        /// <summary>Loads a scene now (the host's first scene), as LoadScene does at the end of a frame.</summary>
        public static void LoadSceneNow(string name) { RequestScene(name); FlushSceneLoad(); }

        static void FlushSceneLoad()
        {
            while (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                var old = activeScene;
                foreach (var go in objects.ToList())
                    if (!go.destroyed && go.transform.parentTf == null && !go.keepOnLoad && go.sceneHandle == old.handle)
                        DestroyNow(go);
                activeScene = new Scene(nextSceneHandle++);
                sceneNames[activeScene.handle] = name;
                try { sceneBuilders[name](); }
                catch (Exception e) { Debug.LogException(e); }
                SceneManager.RaiseLoaded(activeScene, old);
            }
        }

        // ---------------- objects ----------------
        internal static void Register(GameObject go) { go.sceneHandle = activeScene.handle; objects.Add(go); }

        /// <summary>A prefab: a GameObject built by code and kept out of the scene until instantiated.</summary>
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name) { isPrefab = true };
            return go;
        }

        internal static IEnumerable<GameObject> SceneGameObjects() =>
            objects.Where(g => !g.destroyed && !g.constructing && !g.transform.root.gameObject.isPrefab).ToList();

        /// <summary>Root objects of the running game (the active scene's, then the kept ones).</summary>
        public static List<GameObject> Roots() =>
            SceneGameObjects().Where(g => g.transform.parentTf == null).OrderBy(g => g.keepOnLoad ? 1 : 0).ToList();

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (var go in SceneGameObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { yield return go; continue; }
                foreach (var c in go.components.ToList())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static GameObject FindByName(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var r in Roots())
                {
                    if (r.name != parts[0]) continue;
                    var t = parts.Length > 1 ? r.transform.Find(parts[1]) : r.transform;
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return SceneGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.keepOnLoad = true;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return go.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(rc.m_Type0) == null) AddComponent(go, rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (go.activeInHierarchy) Wake(c);
            return c;
        }

        // ---------------- activation ----------------
        static void Wake(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabledFlag && !b.onEnableCalled && !b.destroyed && b.go.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool was = go.activeInHierarchy;
            go.activeSelfFlag = value;
            HierarchyChanged(go, was);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (wasActive == now) return;
            if (now) ActivateTree(go.transform); else DeactivateTree(go.transform);
        }

        static void ActivateTree(Transform t)
        {
            if (!t.gameObject.activeInHierarchy) return;
            foreach (var c in t.gameObject.components.ToList())
            {
                if (!t.gameObject.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var child in t.children.ToList()) ActivateTree(child);
        }

        static void DeactivateTree(Transform t)
        {
            foreach (var c in t.gameObject.components.ToList())
            {
                if (c is Behaviour b && b.onEnableCalled)
                {
                    b.onEnableCalled = false;
                    Send(b, "OnDisable");
                }
                if (c is MonoBehaviour mb) StopAllCoroutines(mb);
            }
            foreach (var child in t.children.ToList())
                if (!child.gameObject.activeInHierarchy) DeactivateTree(child);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.destroyed || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabledFlag && !b.onEnableCalled) { b.onEnableCalled = true; Send(b, "OnEnable"); }
            else if (!b.enabledFlag && b.onEnableCalled) { b.onEnableCalled = false; Send(b, "OnDisable"); }
        }

        // ---------------- destruction ----------------
        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj.destroyQueued) return;
            obj.destroyQueued = true;
            pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            // Destroying a Transform destroys its whole GameObject here, whereas Unity refuses to
            // destroy a Transform, logs an error and destroys nothing.
            if (obj is GameObject go)
            {
                var all = go.transform.SelfAndDescendants().ToList();
                if (go.activeInHierarchy) { go.activeSelfFlag = false; DeactivateTree(go.transform); } // children too get OnDisable
                foreach (var t in all)
                    foreach (var c in t.gameObject.components.ToList())
                        if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                go.transform.parentTf?.children.Remove(go.transform);
                go.transform.parentTf = null;
                foreach (var t in all)
                {
                    foreach (var c in t.gameObject.components) Forget(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.onEnableCalled) { b.onEnableCalled = false; Send(b, "OnDisable"); }
                if (c.awoken) Send(c, "OnDestroy");
                Forget(c);
                c.go.components.Remove(c);
            }
            else
            {
                if (obj is ScriptableObject) Send(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopAllCoroutines(mb);
                invokes.RemoveAll(i => i.owner == (object)mb);
            }
        }

        /// <summary>Destroys every object, the kept ones included (a test's fresh start).</summary>
        public static void DestroyAll()
        {
            foreach (var go in objects.ToList())
                if (!go.destroyed && go.transform.parentTf == null) DestroyNow(go);
            pendingDestroy.Clear();
            pendingScene = null;
        }

        // ---------------- messages ----------------
        static readonly HashSet<Type> baseTypes = new HashSet<Type>
        { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject), typeof(object) };

        /// <summary>Finds a method by name as Unity does: the most derived declaration, any access.</summary>
        public static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && !baseTypes.Contains(t); t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            methodCache[key] = m;
            return m;
        }

        internal static object Send(object target, string message, params object[] args)
        {
            var m = FindMethod(target.GetType(), message, args.Length);
            if (m == null) return null;
            var result = Call(target, m, args);
            if (result is IEnumerator e && target is MonoBehaviour mb && message == "Start") StartCoroutine(mb, e);
            return result;
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args.Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>Sends a message to every active and enabled behaviour (OnApplicationQuit).</summary>
        static void Broadcast(string message, params object[] args)
        {
            foreach (var b in behaviours.ToList())
                if (!b.destroyed && b.awoken && b.isActiveAndEnabled) Send(b, message, args);
        }

        // ---------------- frame loop ----------------
        /// <summary>Runs one frame (1/60 s of game time).</summary>
        public static void Step()
        {
            if (!hooked) { hooked = true; Physics2D.Init(); Input.EndFrame(); }
            // Game time always advances by a fixed 1/60 s per frame, whatever the real time spent,
            // whereas in Unity deltaTime follows the real frame duration, capped by
            // maximumDeltaTime.
            Time.Advance(FrameTime);
            RunStarts();
            // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
            // times per frame at its own fixed timestep.
            foreach (var b in behaviours.ToList()) if (Runnable(b)) Send(b, "FixedUpdate");
            Safe(FixedStepping);
            RunStarts();
            foreach (var b in behaviours.ToList()) if (Runnable(b)) Send(b, "Update");
            RunInvokes();
            RunRoutines(false);
            Safe(Updating);
            var due = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (var a in due) Safe(a);
            foreach (var b in behaviours.ToList()) if (Runnable(b)) Send(b, "LateUpdate");
            // OnGUI is sent once per frame here, whereas Unity calls it several times per frame,
            // once for each GUI event such as layout and repaint.
            foreach (var b in behaviours.ToList()) if (Runnable(b)) Send(b, "OnGUI");
            RunRoutines(true);
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToList();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            FlushSceneLoad();
            Safe(FrameEnded);
        }

        /// <summary>Runs frames for that many seconds of game time (no real sleeping).</summary>
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        static bool hooked;
        static void Safe(Action a)
        {
            if (a == null) return;
            foreach (Action d in a.GetInvocationList())
            {
                try { d(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static bool Runnable(MonoBehaviour b) => !b.destroyed && b.started && b.enabledFlag && b.go.activeInHierarchy;

        /// <summary>Runs the Start of every behaviour due to start, as Unity does before a frame's input.</summary>
        public static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var pending = behaviours.Where(b => !b.started && b.awoken && !b.destroyed && b.enabledFlag && b.go.activeInHierarchy).ToList();
                if (pending.Count == 0) return;
                foreach (var b in pending)
                {
                    if (b.started || b.destroyed || !b.enabledFlag || !b.go.activeInHierarchy) continue;
                    b.started = true;
                    Send(b, "Start");
                }
            }
        }

        /// <summary>Quits as the player does: OnApplicationQuit, then every object is destroyed.</summary>
        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            DestroyAll();
            QuitRequested = true;
        }
        internal static void RequestQuit() => QuitRequested = true;
        /// <summary>A new run after a quit (a test's restart), as a new process: its clocks start at 0.</summary>
        public static void ClearQuit() { QuitRequested = false; Time.Restart(); }

        // ---------------- invoke ----------------
        class InvokeEntry { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        internal static void Invoke(MonoBehaviour mb, string method, float time, float repeat)
        {
            if (FindMethod(mb.GetType(), method, 0) == null)
            {
                Debug.LogError($"Trying to Invoke method: {mb.GetType().Name}.{method} couldn't be called.");
                return;
            }
            invokes.Add(new InvokeEntry { owner = mb, method = method, at = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.owner == (object)mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var e in invokes.ToList())
            {
                if (!invokes.Contains(e)) continue;
                if (e.owner.destroyed) { invokes.Remove(e); continue; }
                if (Time.time < e.at) continue;
                if (e.repeat > 0) e.at += e.repeat; else invokes.Remove(e);
                Call(e.owner, FindMethod(e.owner.GetType(), e.method, 0), new object[0]);
            }
        }

        // ---------------- coroutines ----------------
        internal class Routine
        {
            public MonoBehaviour owner;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Coroutine handle;
            public bool done, endOfFrame;
            public int readyFrame;
            public float until = -1;
            public bool realtime;
            public Func<bool> waiting;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (!mb.go.activeInHierarchy || mb.destroyed)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{mb.name}' is inactive!");
                return null;
            }
            var r = new Routine { owner = mb };
            r.handle = new Coroutine { routine = r };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Finish(Routine r) { r.done = true; routines.Remove(r); }

        static void Advance(Routine r)
        {
            while (!r.done)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); Finish(r); return; }
                if (r.done) return;
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { Finish(r); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { r.stack.Push(nested); continue; }
                SetWait(r, y);
                return;
            }
        }

        static void SetWait(Routine r, object y)
        {
            r.endOfFrame = false; r.until = -1; r.waiting = null;
            r.readyFrame = Time.frameCount + 1;
            switch (y)
            {
                case WaitForSeconds w: r.until = Time.time + w.seconds; r.realtime = false; break;
                case WaitForSecondsRealtime w: r.until = Time.realtimeSinceStartup + w.waitTime; r.realtime = true; break;
                case WaitForEndOfFrame _: r.endOfFrame = true; r.readyFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount; break;
                case CustomYieldInstruction c: r.waiting = () => c.keepWaiting; break;
                case Coroutine c: var other = c.routine; r.waiting = () => other != null && !other.done; break;
            }
        }

        static bool inEndOfFrame;
        static void RunRoutines(bool endOfFrame)
        {
            inEndOfFrame = endOfFrame;
            foreach (var r in routines.ToList())
            {
                if (r.done || r.endOfFrame != endOfFrame) continue;
                if (r.owner.destroyed || !r.owner.go.activeInHierarchy) { Finish(r); continue; }
                if (Time.frameCount < r.readyFrame) continue;
                if (r.until >= 0 && (r.realtime ? Time.realtimeSinceStartup : Time.time) < r.until) continue;
                if (r.waiting != null)
                {
                    bool wait;
                    try { wait = r.waiting(); } catch (Exception ex) { Debug.LogException(ex); Finish(r); continue; }
                    if (wait) continue;
                }
                Advance(r);
            }
            inEndOfFrame = false;
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine c) { if (c?.routine != null && c.routine.owner == (object)mb) Finish(c.routine); }
        internal static void StopAllCoroutines(MonoBehaviour mb)
        {
            foreach (var r in routines.Where(r => r.owner == (object)mb).ToList()) Finish(r);
        }

        // ---------------- instantiate ----------------
        internal static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot, bool worldStays)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(srcGo.transform, map);
            root.constructing = true;
            foreach (var pair in map.ToList())
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, map, 0);
            root.name = srcGo.name + "(Clone)";
            var rt = root.transform;
            // The worldStays argument is ignored: the clone is always parented keeping its local
            // position, rotation and scale. Unity's Instantiate with instantiateInWorldSpace set
            // to true instead keeps the original's world position.
            if (parent != null) rt.SetParent(parent, false);
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            else if (parent == null) { rt.position = srcGo.transform.position; rt.rotation = srcGo.transform.rotation; }
            root.constructing = false;
            if (root.activeInHierarchy) ActivateTree(rt);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<object, object> map)
        {
            var sg = src.gameObject;
            var go = new GameObject(sg.name) { tag = sg.tag };
            go.activeSelfFlag = sg.activeSelfFlag;
            go.constructing = true;
            go.transform.CopyFrom(src);
            if (src is RectTransform srt && go.transform is RectTransform drt) drt.CopyRect(srt);
            map[sg] = go;
            map[src] = go.transform;
            foreach (var c in sg.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                if (nc is Behaviour nb) nb.enabledFlag = ((Behaviour)c).enabledFlag;
                if (nc is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (var child in src.children)
            {
                var cg = CloneTree(child, map);
                cg.transform.parentTf = go.transform;
                go.transform.children.Add(cg.transform);
            }
            go.constructing = false;
            return go;
        }

        static readonly Assembly stubAssembly = typeof(Engine).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity would serialize (public or [SerializeField]); all fields of stand-in types.</summary>
        static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !baseTypes.Contains(t) && t != typeof(Transform); t = t.BaseType)
            {
                bool stub = t.Assembly == stubAssembly;
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (fi.IsInitOnly || fi.IsLiteral || fi.IsNotSerialized && !stub) continue;
                    if (stub || fi.IsPublic || fi.IsDefined(typeof(SerializeField), true)) list.Add(fi);
                }
            }
            return fieldCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (var fi in SerializedFields(src.GetType()))
                fi.SetValue(dst, CloneValue(fi.GetValue(src), map, depth));
        }

        static object CloneValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Type) return v;
            if (map.TryGetValue(v, out var done)) return done;
            // Delegates are copied here, with each target that was cloned swapped for its clone,
            // whereas Unity does not serialize plain C# delegates, so its clones do not carry them
            // over.
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (var part in d.GetInvocationList())
                {
                    var target = part.Target is Object to && map.TryGetValue(to, out var nt) ? nt : part.Target;
                    var nd = target == part.Target ? part : Delegate.CreateDelegate(part.GetType(), target, part.Method);
                    result = Delegate.Combine(result, nd);
                }
                return result;
            }
            if (depth > 10) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(CloneValue(e, map, depth + 1));
                return nl;
            }
            // Dictionaries are deep-copied here, whereas Unity does not serialize Dictionary
            // fields, so its clone keeps whatever its field initializer set.
            if (v is IDictionary dict && t.IsGenericType)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
                return nd;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                map[v] = copy;
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            // An instance of a class without [Serializable] is shared by reference with the clone
            // here, whereas Unity does not serialize such a field, so its clone keeps its own
            // initial value.
            return v;
        }
    }
}
