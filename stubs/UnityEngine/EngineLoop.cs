// Stand-in for the Unity player's engine loop (no Unity counterpart as a type): the scene and
// prefab registries, the frame loop over simulated time, lifecycle message dispatch by
// reflection, Destroy/Instantiate, coroutines and the scene-load fill of unset serialized fields.
//
// Frame order (Step): the finger's touch (Input), Start for components that have not started,
// FixedUpdate (+ 2D trigger contacts) once per 1/60 s of scaled time, Update, coroutines,
// FrameTick, LateUpdate, end-of-frame coroutines, pending Destroy, pending scene loads.
// An exception thrown by a message or coroutine is printed to stderr and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<GameObject> roots = new List<GameObject>();           // scene roots, in order
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<(Object obj, double at)> timedDestroy = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(string name, AsyncOperation op, int frame)> pendingLoads = new List<(string, AsyncOperation, int)>();
        static readonly List<GameObject> createdWhileDeferred = new List<GameObject>();
        static int deferDepth;        // > 0 while a scene/prefab builder (or a clone) runs: no lifecycle messages
        static bool inEndPhase;
        static double fixedAccum;

        /// <summary>Name of the scene loaded last.</summary>
        public static string ActiveScene { get; private set; }
        /// <summary>Where the engine's own standard-output lines go (Application.OpenURL); default Console.Out. The Player may point it at its output.</summary>
        public static TextWriter Out { get => output ?? Console.Out; set => output = value; }
        static TextWriter output;
        /// <summary>Set by Application.Quit and SendApplicationQuit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Raised once every frame, after Update and coroutines, before LateUpdate.</summary>
        public static event Action FrameTick;
        static readonly List<KeyValuePair<int, Action>> later = new List<KeyValuePair<int, Action>>();
        /// <summary>Runs the action at the FrameTick of the frame `frames` after the current one (an SDK answering later).</summary>
        public static void After(int frames, Action action) { later.Add(new KeyValuePair<int, Action>(Time.frameCount + frames, action)); }

        // ------------------------------------------------------------------ settings
        static string resourcesRoot, dataPath;
        public static string ResourcesRoot
        {
            get
            {
                if (resourcesRoot != null) return resourcesRoot;
                string p = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");
                if (!Directory.Exists(p))
                    for (var d = new DirectoryInfo(Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    {
                        string q = Path.Combine(d.FullName, "Assets", "Resources");
                        if (Directory.Exists(q)) { p = q; break; }
                    }
                return resourcesRoot = p;
            }
            set => resourcesRoot = value;
        }
        public static string DataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                    dataPath = !string.IsNullOrEmpty(env) ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "wizard-duel");
                }
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        // ------------------------------------------------------------------ registries
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string resourcesPath, Func<GameObject> build)
        {
            prefabBuilders[NormPath(resourcesPath)] = build;
            prefabs.Remove(NormPath(resourcesPath));
        }
        internal static string NormPath(string p) => (p ?? "").Replace('\\', '/').Trim('/');
        internal static bool HasPrefab(string path) => prefabBuilders.ContainsKey(NormPath(path));

        /// <summary>The prefab registered for a Resources path, built (and filled) once; null if none.</summary>
        internal static GameObject LoadPrefab(string path)
        {
            path = NormPath(path);
            if (prefabs.TryGetValue(path, out var cached) && !Object.IsNull(cached)) return cached;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            GameObject g = null;
            deferDepth++;
            int mark = createdWhileDeferred.Count;
            try
            {
                g = build();
                if (g != null)
                {
                    if (g.transform.parentTr != null) g.transform.SetParent(null, false);
                    if (!g.isAssetRoot) { roots.Remove(g); g.isAssetRoot = true; }
                    foreach (var o in Walk(g)) FillObject(o, 0);
                }
            }
            catch (Exception e) { Report(e, "prefab builder '" + path + "'"); }
            finally { EndDefer(); }
            if (g != null) prefabs[path] = g;
            return g;
        }

        /// <summary>A root outside every scene (an asset): no messages, survives scene loads, not in AllObjects.</summary>
        public static GameObject NewPrefab(string name)
        {
            var g = new GameObject(name);
            roots.Remove(g);
            g.isAssetRoot = true;
            return g;
        }

        /// <summary>Ends a deferral; at the outermost level, scene objects made meanwhile get Awake/OnEnable (in creation order).</summary>
        static void EndDefer()
        {
            if (--deferDepth > 0) return;
            var made = createdWhileDeferred.ToArray();
            createdWhileDeferred.Clear();
            foreach (var g in made)
                if (!g.destroyed && !IsAsset(g))
                    foreach (var c in g.components.ToArray()) Refresh(c);
        }

        internal static bool IsAsset(GameObject g)
        {
            var t = g.transform;
            while (t.parentTr != null) t = t.parentTr;
            return t.go.isAssetRoot;
        }

        // ------------------------------------------------------------------ hierarchy bookkeeping
        internal static void OnCreated(GameObject g)
        {
            roots.Add(g);
            if (deferDepth > 0) createdWhileDeferred.Add(g);
        }
        internal static void OnParentChanged(GameObject g, Transform oldParent)
        {
            if (g.transform.parentTr == null) { if (!g.isAssetRoot && !g.destroyed && !roots.Contains(g)) roots.Add(g); }
            else roots.Remove(g);
        }
        internal static int RootIndex(GameObject g) => roots.IndexOf(g);
        internal static void SetRootIndex(GameObject g, int index)
        {
            if (!roots.Remove(g)) return;
            roots.Insert(Math.Max(0, Math.Min(index, roots.Count)), g);
        }

        /// <summary>Live scene objects (DontDestroyOnLoad ones too), hierarchy order, depth first.</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get
            {
                var l = new List<GameObject>();
                foreach (var r in roots.ToArray()) if (!r.destroyed) l.AddRange(Walk(r));
                return l;
            }
        }
        internal static List<GameObject> Walk(GameObject g)
        {
            var l = new List<GameObject>();
            void Rec(GameObject o) { if (o.destroyed) return; l.Add(o); foreach (var c in o.transform.children.ToArray()) Rec(c.go); }
            Rec(g);
            return l;
        }
        /// <summary>Components on active objects, hierarchy order.</summary>
        internal static List<Component> ActiveComponents()
        {
            var l = new List<Component>();
            void Rec(GameObject o)
            {
                if (o.destroyed || !o.active) return;
                l.AddRange(o.components);
                foreach (var c in o.transform.children) Rec(c.go);
            }
            foreach (var r in roots.ToArray()) Rec(r);
            return l;
        }

        // ------------------------------------------------------------------ components and lifecycle
        internal static Component AddComponent(GameObject g, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + type + "' is not a component type");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return g.transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (t != null && !t.IsAbstract && g.GetComponent(t) == null) AddComponent(g, t);
            var c = CreateComponent(g, type);
            Refresh(c);
            return c;
        }
        /// <summary>Makes the component with gameObject already set, so constructors may use it.</summary>
        static Component CreateComponent(GameObject g, Type type)
        {
            var c = (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.go = g;
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            try { ctor?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Report(e, type.Name + " constructor"); }
            g.components.Add(c);
            return c;
        }

        /// <summary>Brings one component's Awake/OnEnable/OnDisable state in line with its object.</summary>
        internal static void Refresh(Component c)
        {
            if (deferDepth > 0 || c.destroyed || c.go == null || c.go.destroyed || IsAsset(c.go)) return;
            if (!c.go.activeInHierarchy)
            {
                if (c.live) { c.live = false; Send(c, "OnDisable"); }
                if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                if (c.destroyed || !c.go.activeInHierarchy) return;
            }
            bool want = !(c is Behaviour b) || b.enabled;
            if (want && !c.live) { c.live = true; Send(c, "OnEnable"); }
            else if (!want && c.live) { c.live = false; Send(c, "OnDisable"); }
        }
        internal static void OnActivationChanged(GameObject g)
        {
            if (deferDepth > 0 || IsAsset(g)) return;
            RefreshTree(g);
        }
        static void RefreshTree(GameObject g)
        {
            foreach (var o in Walk(g))
                foreach (var c in o.components.ToArray()) Refresh(c);
        }

        // ------------------------------------------------------------------ message dispatch
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>An instance method of that name (any access, base classes too) taking argc or no parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          .Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
                m = ms.FirstOrDefault(x => x.GetParameters().Length == argc) ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (m != null) break;
            }
            return methodCache[key] = m;
        }

        /// <summary>Calls the message on one component; exceptions are printed, not thrown.</summary>
        internal static void Send(Component c, string message, params object[] args)
        {
            var m = FindMethod(c.GetType(), message, args.Length);
            if (m == null) return;
            try
            {
                object r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
                if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e, message);
            }
            catch (Exception e) { Report(e, c.GetType().Name + "." + message + " on '" + SafeName(c) + "'"); }
        }
        static string SafeName(Object o) { try { return o.name; } catch { return "?"; } }

        /// <summary>Prints an exception as Unity's console would: type, message, top of the stack.</summary>
        internal static void Report(Exception e, string where)
        {
            string top = (e.StackTrace ?? "").Split('\n').Select(s => s.Trim()).FirstOrDefault(s => s.Length > 0) ?? "";
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n  " + top + "\n  (in " + where + ")");
        }

        /// <summary>
        /// Components are visited in hierarchy order, so FixedUpdate, Update and LateUpdate reach a
        /// parent before its children and an earlier root before a later one. Unity does not define
        /// the order between different scripts unless a script execution order is set, so code that
        /// works here may still depend on an order Unity does not promise.
        /// </summary>
        static void Broadcast(string message, bool needStarted)
        {
            foreach (var c in ActiveComponents())
            {
                if (!c.live || c.destroyed || (needStarted && !c.started)) continue;
                if (FindMethod(c.GetType(), message, 0) == null) continue;
                if (!c.go.activeInHierarchy) continue;
                Send(c, message);
            }
        }
        static void SendToAwake(string message, params object[] args)
        {
            foreach (var c in ActiveComponents())
                if (c.awoken && !c.destroyed && c.go.activeInHierarchy && FindMethod(c.GetType(), message, args.Length) != null)
                    Send(c, message, args);
        }
        public static void SendApplicationPause(bool paused) => SendToAwake("OnApplicationPause", paused);
        public static void SendApplicationFocus(bool focus) => SendToAwake("OnApplicationFocus", focus);
        /// <summary>OnApplicationQuit to every component, then every scene object is destroyed (OnDisable/OnDestroy), as at player exit.</summary>
        public static void SendApplicationQuit()
        {
            SendToAwake("OnApplicationQuit");
            QuitRequested = true;
            foreach (var r in roots.ToArray()) DestroyNow(r);
        }

        // ------------------------------------------------------------------ frame loop
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / FrameTime);
            if (n == 0 && seconds > 0) n = 1;
            for (int i = 0; i < n; i++) Step();
        }

        public static void Step()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTimeD += FrameTime;
            float dt = FrameTime * Time.timeScale;
            Time.deltaTime = dt;
            Time.timeD += dt;
            Input.NextFrame();

            for (int i = timedDestroy.Count - 1; i >= 0; i--)
                if (timedDestroy[i].at <= Time.timeD + 1e-6) { DestroyDeferred(timedDestroy[i].obj); timedDestroy.RemoveAt(i); }

            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = ActiveComponents().Where(c => c.live && !c.started && !c.destroyed).ToList();
                if (toStart.Count == 0) break;
                foreach (var c in toStart)
                    if (c.live && !c.started && !c.destroyed) { c.started = true; Send(c, "Start"); }
            }

            fixedAccum += dt;
            for (int n = 0; fixedAccum >= Time.fixedDeltaTime - 1e-7 && n < 8; n++)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate", true);
                Physics2D.Simulate();
                Time.deltaTime = dt;
            }
            Broadcast("Update", true);
            RunCoroutines(false);
            if (FrameTick != null)
                foreach (Action a in FrameTick.GetInvocationList())
                    try { a(); } catch (Exception e) { Report(e, "FrameTick handler " + a.Method.DeclaringType?.Name + "." + a.Method.Name); }
            foreach (KeyValuePair<int, Action> item in later.Where(i => i.Key <= Time.frameCount).ToList())
            {
                later.Remove(item);
                try { item.Value(); } catch (Exception e) { Report(e, "answer of " + item.Value.Method.DeclaringType?.Name); }
            }
            Broadcast("LateUpdate", true);
            RunCoroutines(true);
            ProcessDestroys();
            ProcessLoads();
        }

        // ------------------------------------------------------------------ destroy
        internal static void DestroyDeferred(Object obj, float delay = 0f)
        {
            if (Object.IsNull(obj) || obj.destroyPending) return;
            if (obj is GameObject g && IsAsset(g) || obj is Component c && c.go != null && IsAsset(c.go))
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (delay > 0f) { timedDestroy.Add((obj, Time.timeD + delay)); return; }
            obj.destroyPending = true;
            pendingDestroy.Add(obj);
        }
        static void ProcessDestroys()
        {
            for (int guard = 0; guard < 100 && pendingDestroy.Count > 0; guard++)
            {
                var batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            switch (obj)
            {
                case GameObject g:
                    var all = Walk(g);
                    foreach (var o in all)
                        foreach (var c in o.components.ToArray())
                            if (c.live) { c.live = false; Send(c, "OnDisable"); }
                    foreach (var o in all)
                        foreach (var c in o.components.ToArray())
                        {
                            if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
                            if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
                        }
                    foreach (var o in all)
                    {
                        foreach (var c in o.components) c.destroyed = true;
                        o.destroyed = true;
                    }
                    g.transform.parentTr?.children.Remove(g.transform);
                    roots.Remove(g);
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    if (c.live) { c.live = false; Send(c, "OnDisable"); }
                    if (c is MonoBehaviour mb2) StopCoroutines(mb2, _ => true);
                    if (c.awoken) Send(c, "OnDestroy");
                    c.destroyed = true;
                    c.go?.components.Remove(c);
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        internal static void MarkDontDestroy(Object target)
        {
            var g = target as GameObject ?? (target as Component)?.go;
            if (Object.IsNull(g)) return;
            if (g.transform.parentTr != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            g.dontDestroy = true;
        }

        // ------------------------------------------------------------------ scenes
        /// <summary>Synchronous load: destroys every scene object not under a DontDestroyOnLoad root, builds the scene, fills it, then Awake/OnEnable.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return;
            }
            // The old roots are destroyed and the new scene is built inside this call, in the
            // middle of the caller's frame. The new objects have had Awake/OnEnable before it
            // returns. In Unity, a SceneManager.LoadScene call takes effect in the following
            // frame, not at once.
            foreach (var r in roots.ToArray()) if (!r.dontDestroy) DestroyNow(r);
            ActiveScene = name;
            deferDepth++;
            try { build(); }
            catch (Exception e) { Report(e, "scene builder '" + name + "'"); }
            try
            {
                foreach (var g in createdWhileDeferred.ToArray())
                    if (!g.destroyed) FillObject(g, 0);   // NewPrefab assets made by the builder too
            }
            finally { deferDepth--; if (deferDepth == 0) createdWhileDeferred.Clear(); }
            if (deferDepth == 0)
                foreach (var r in roots.ToArray()) if (!r.destroyed) RefreshTree(r);
        }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered.");
                return null;
            }
            var op = new AsyncOperation();
            pendingLoads.Add((name, op, Time.frameCount));
            return op;
        }
        static void ProcessLoads()
        {
            if (pendingLoads.Count == 0) return;
            var (name, op, frame) = pendingLoads[0];
            if (frame >= Time.frameCount) return;        // at the earliest at the end of the next frame
            if (!op.allowSceneActivation) { op.SetProgress(0.9f); return; }
            pendingLoads.RemoveAt(0);
            LoadScene(name);
            op.SetDone();
        }

        // ------------------------------------------------------------------ fill of unset serialized fields
        static void FillObject(GameObject g, int depth)
        {
            foreach (var c in g.components.ToArray())
                if (!(c is Transform)) FillFields(c, depth, g);
        }

        /// <summary>Unset serialized fields get what a scene file would hold.</summary>
        static void FillFields(object obj, int depth, GameObject host)
        {
            foreach (var f in SerializedFields.Of(obj.GetType()))
            {
                if (SerializedFields.IsEngineType(f.DeclaringType)) continue;
                object cur = f.GetValue(obj);
                if (cur != null)
                {
                    if (!(cur is Object) && depth < 6 && cur.GetType().IsClass && SerializedFields.IsSerializableClass(cur.GetType()))
                        FillFields(cur, depth + 1, host);
                    continue;
                }
                object v = MakeBlank(f.FieldType, f.Name, depth, host);
                if (v != null) f.SetValue(obj, v);
            }
        }
        static object MakeBlank(Type ft, string fieldName, int depth, GameObject host)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
            if (typeof(Object).IsAssignableFrom(ft))
            {
                if (ft.IsAbstract) return null;
                if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                {
                    // Unity leaves an unset GameObject or component reference in a scene as null.
                    // Here, within depth 3 and only when a host exists, a child object named after
                    // the field is made under the host. It gets the component type, and that child
                    // is filled in turn, one level deeper. Beyond depth 3 or without a host, the
                    // field stays null as in Unity.
                    if (depth >= 3 || host == null) return null;
                    var g = new GameObject(fieldName);
                    g.transform.SetParent(host.transform, false);
                    if (ft == typeof(GameObject)) return g;
                    if (typeof(Transform).IsAssignableFrom(ft)) return g.transform;
                    var comp = AddComponent(g, ft);
                    FillObject(g, depth + 1);
                    return comp;
                }
                // a plain asset (Sprite, AudioClip, ...): a blank placeholder named after the field
                if (ft.GetConstructor(Type.EmptyTypes) == null) return null;
                // Unity leaves an unset asset reference, such as a Sprite or AudioClip, as null.
                // Here any non-abstract Object type with a public parameterless constructor gets a
                // fresh instance instead, so such fields are never null after the fill.
                var a = (Object)Activator.CreateInstance(ft);
                a.name = fieldName;
                return a;
            }
            if (depth < 6 && ft.IsClass && !ft.IsAbstract && SerializedFields.IsSerializableClass(ft))
            {
                var o = SerializedFields.New(ft);
                if (o != null) FillFields(o, depth + 1, host);
                return o;
            }
            return null;
        }

        // ------------------------------------------------------------------ instantiate
        /// <summary>Clones a GameObject hierarchy (or the hierarchy of a component) into the current scene; plain assets are copied shallowly.</summary>
        internal static Object Clone(Object original, Transform parent, bool parentGiven)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.go;
            if (srcGo == null) return original.CloneAsset();

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component src, Component dst)>();
            GameObject root;
            deferDepth++;
            try
            {
                GameObject CloneGo(GameObject s, Transform p)
                {
                    var g = new GameObject(s.name) { tag = s.tag, layer = s.layer };
                    g.active = s.active;
                    map[s] = g;
                    map[s.transform] = g.transform;
                    if (p != null) g.transform.SetParent(p, false);
                    g.transform.CopyFrom(s.transform);
                    foreach (var c in s.components)
                    {
                        if (c is Transform || c.destroyed) continue;
                        var n = CreateComponent(g, c.GetType());
                        map[c] = n;
                        pairs.Add((c, n));
                    }
                    foreach (var ch in s.transform.children) if (!ch.destroyed) CloneGo(ch.go, g.transform);
                    return g;
                }
                root = CloneGo(srcGo, null);
                root.name = srcGo.name + "(Clone)";
                foreach (var (s, d) in pairs)
                {
                    if (s is Behaviour sb) ((Behaviour)d).enabled = sb.enabled;
                    foreach (var f in SerializedFields.CopiedOf(s.GetType()))
                        f.SetValue(d, CopyValue(f.GetValue(s), map, 0));
                }
                if (parentGiven && parent != null) root.transform.SetParent(parent, false);
                else { root.transform.position = srcGo.transform.position; root.transform.rotation = srcGo.transform.rotation; }
            }
            finally { EndDefer(); }
            return (Object)map[original];
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsValueType || v is string) return v;
            if (v is Delegate d) return RemapDelegate(d, map);
            if (depth > 10) return v;
            if (v is Array arr && t.GetArrayRank() == 1)
            {
                var n = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) n.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) n.Add(CopyValue(e, map, depth + 1));
                return n;
            }
            if (SerializedFields.IsSerializableClass(t))
            {
                var n = SerializedFields.New(t);
                if (n == null) return v;
                foreach (var f in SerializedFields.CopiedOf(t)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (var x in d.GetInvocationList())
            {
                var nx = x;
                if (x.Target is Object o && map.TryGetValue(o, out var mt))
                    try { nx = Delegate.CreateDelegate(x.GetType(), mt, x.Method); } catch { nx = x; }
                result = Delegate.Combine(result, nx);
            }
            return result;
        }

        // ------------------------------------------------------------------ coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null."); return null; }
            if (Object.IsNull(owner) || owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + SafeName(owner) + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, method = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in coroutines) if (co.owner == (object)owner && !co.done && which(co)) co.done = true;
        }
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e, "coroutine " + (co.method ?? co.root.GetType().Name) + " of '" + SafeName(co.owner) + "'"); co.done = true; break; }
                if (co.done) break;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { co.done = true; break; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitInEndPhase = inEndPhase;
                if (y is WaitForSeconds w) co.waitUntil = Time.timeD + w.seconds;
                break;
            }
        }
        static readonly Dictionary<Type, PropertyInfo> isDoneProps = new Dictionary<Type, PropertyInfo>();
        static bool Ready(Coroutine co, bool endPhase)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endPhase && (co.waitFrame < Time.frameCount || !co.waitInEndPhase);
            if (endPhase || co.waitFrame >= Time.frameCount) return false;
            switch (w)
            {
                case null: return true;
                case WaitForSeconds _: return Time.timeD >= co.waitUntil - 1e-6;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
            }
            var t = w.GetType();
            if (!isDoneProps.TryGetValue(t, out var p))
            {
                p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.PropertyType != typeof(bool)) p = null;
                isDoneProps[t] = p;
            }
            if (p == null) return true;
            try { return (bool)p.GetValue(w); } catch { return true; }
        }
        static void RunCoroutines(bool endPhase)
        {
            inEndPhase = endPhase;
            try
            {
                foreach (var co in coroutines.ToArray())
                {
                    if (co.done) continue;
                    if (Object.IsNull(co.owner) || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                    if (Ready(co, endPhase)) Advance(co);
                }
                coroutines.RemoveAll(c => c.done);
            }
            finally { inEndPhase = false; }
        }
    }

    /// <summary>Unity's serialization field rules, shared by the scene fill, Instantiate and JsonUtility.</summary>
    internal static class SerializedFields
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsEngineType(Type t) => t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        static bool IsBase(Type t) => t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                                      || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(RectTransform);

        internal static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t != typeof(string)
            && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray
            && !(t.Namespace != null && t.Namespace.StartsWith("System"));

        /// <summary>Types Unity's serializer writes: primitives, enums, string, Unity structs, [Serializable] classes/structs, Objects, arrays and List&lt;T&gt; of those.</summary>
        internal static bool IsSerializableType(Type t, bool inCollection = false)
        {
            // decimal is treated as serializable here, so decimal fields are filled, copied by
            // Instantiate and counted as serialized. Unity's serializer does not write
            // System.Decimal fields.
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !inCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return !inCollection && IsSerializableType(t.GetGenericArguments()[0], true);
            if (t.IsValueType) return IsEngineType(t) || t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType;
            return IsSerializableClass(t);
        }

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsLiteral && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
            && IsSerializableType(f.FieldType);

        /// <summary>The serialized fields of a type, base class fields first, engine base classes excluded.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            if (serialized.TryGetValue(type, out var r)) return r;
            var chain = new List<Type>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType) chain.Insert(0, t);
            r = chain.SelectMany(t => t.GetFields(All)).Where(IsSerialized).ToArray();
            return serialized[type] = r;
        }

        /// <summary>What Instantiate copies: serialized fields of game types; every field of engine (UnityEngine.*) stand-in types.</summary>
        internal static FieldInfo[] CopiedOf(Type type)
        {
            if (copied.TryGetValue(type, out var r)) return r;
            var chain = new List<Type>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType) chain.Insert(0, t);
            r = chain.SelectMany(t => t.GetFields(All))
                     .Where(f => !f.IsStatic && !f.IsLiteral && (IsEngineType(f.DeclaringType) || IsSerialized(f))).ToArray();
            return copied[type] = r;
        }

        internal static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
            catch (Exception e) { EngineLoop.Report(e, t.Name + " constructor"); return null; }
        }
    }
}
