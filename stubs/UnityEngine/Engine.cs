// Stand-in for the Unity engine: the player loop the host drives. It keeps the scene's objects,
// wakes and starts behaviours, runs Update, coroutines, OnGUI and the OnMouse messages a frame at a
// time on a fixed time step, destroys at the end of the frame and loads the scene that
// Application.LoadLevel names through the builder the host registered for it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// isDone is always true and progress always 1 in this stub, unlike Unity, where an
        /// operation reports false and partial progress until its load finishes.
        /// </summary>
        public bool isDone => true;
        public float progress => 1f;
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal float resumeAt;
        internal bool endOfFrame;
        internal Coroutine waitFor;
    }

    public static class Engine
    {
        public const float Step = 1f / 30f;
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static Dictionary<string, Object> ResourceTable = new Dictionary<string, Object>();
        public static TextWriter Output = Console.Out;
        public static string PendingLevel;
        public static bool BuildingAssets;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly List<(string target, string method, string arg)> messages = new List<(string, string, string)>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static int deferAwake;
        static GameObject mouseTarget;
        public static event Action BeforeFrame;

        public static void Log(string line)
        {
            lock (Output) Output.WriteLine(line);
        }

        internal static void Register(GameObject g) { if (!g.isAsset) objects.Add(g); }
        internal static void SetAsset(GameObject g, bool asset)
        {
            foreach (var t in AllIn(g))
            {
                t.isAsset = asset;
                if (asset) objects.Remove(t); else if (!objects.Contains(t)) objects.Add(t);
            }
        }
        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();
        static IEnumerable<GameObject> AllIn(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(c => AllIn(c.gameObject)));

        // Builds objects that stay out of the scene (prefabs, resources, bundle contents).
        public static T BuildAsset<T>(Func<T> build)
        {
            bool was = BuildingAssets;
            BuildingAssets = true;
            try { return build(); } finally { BuildingAssets = was; }
        }

        public static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var g in objects.ToArray())
            {
                if (g.destroyed || g.name != parts[0] || !g.activeInHierarchy) continue;
                if (rooted && g.transform.parent != null) continue;
                if (parts.Length == 1) return g;
                var t = g.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
        public static Type FindType(string name)
        {
            if (typeCache.TryGetValue(name, out var t)) return t;
            t = AppDomain.CurrentDomain.GetAssemblies()
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); } })
                .Where(x => x.FullName == name || x.Name == name)
                .OrderBy(x => x.Namespace == null ? 0 : 1).FirstOrDefault();
            if (t != null) typeCache[name] = t;
            return t;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && (x.GetParameters().Length == args || (args == 1 && x.GetParameters().Length == 0)));
            return methodCache[key] = m;
        }

        // Calls a message method by name; false when the behaviour has none.
        internal static bool Invoke(MonoBehaviour mb, string method, object arg = null, bool withArg = false)
        {
            var m = FindMethod(mb.GetType(), method, withArg ? 1 : 0);
            if (m == null) return false;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { ConvertArg(arg, ps[0].ParameterType) };
                var r = m.Invoke(mb, args);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            catch (ArgumentException e) { Report(e); }
            return true;
        }
        static object ConvertArg(object arg, Type t)
        {
            if (arg == null || t.IsInstanceOfType(arg)) return arg;
            return Convert.ChangeType(arg, t);
        }
        public static void Report(Exception e)
        {
            var frame = e.StackTrace == null ? null : string.Join(" ", e.StackTrace.Split('\n').Take(4).Select(l => l.Trim()));
            Log("Exception: " + e.GetType().Name + ": " + e.Message + (frame == null ? "" : " " + frame));
        }

        // ---- life cycle
        internal static void Added(Component c)
        {
            if (!c.go.isAsset && c.go.activeInHierarchy)
            {
                if (deferAwake > 0) pendingAwake.Add(c);
                else Wake(c);
            }
        }
        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed || c.go.destroyed) return;
            c.awoken = true;
            if (!(c is MonoBehaviour mb)) { c.Activate(); return; }
            Invoke(mb, "Awake");
            if (mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) Invoke(mb, "OnEnable");
        }
        internal static void ActivityChanged(GameObject g, bool was)
        {
            if (g.isAsset || g.activeInHierarchy == was) return;
            bool now = g.activeInHierarchy;
            foreach (var c in Components(g, !now))
            {
                if (!(c is MonoBehaviour mb)) { if (now && !c.awoken) { if (deferAwake > 0) pendingAwake.Add(c); else Wake(c); } continue; }
                if (now)
                {
                    if (!mb.awoken) { if (deferAwake > 0) pendingAwake.Add(mb); else Wake(mb); }
                    else if (mb.enabled) Invoke(mb, "OnEnable");
                }
                else
                {
                    if (mb.awoken && mb.enabled) Invoke(mb, "OnDisable");
                    coroutines.RemoveAll(c => c.owner == mb);
                }
            }
        }
        static IEnumerable<Component> Components(GameObject g, bool all)
        {
            var list = new List<Component>();
            void Walk(GameObject x)
            {
                if (!all && !x.activeSelf) return;
                list.AddRange(x.comps.Where(c => !c.destroyed));
                foreach (var ch in x.transform.children.ToArray()) Walk(ch.gameObject);
            }
            Walk(g);
            return list;
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.go.activeInHierarchy) return;
            Invoke(mb, b.enabled ? "OnEnable" : "OnDisable");
        }

        public static void Defer(Action build)
        {
            deferAwake++;
            try { build(); }
            finally
            {
                if (--deferAwake == 0)
                {
                    var list = pendingAwake.ToList();
                    pendingAwake.Clear();
                    foreach (var c in list) if (!c.go.isAsset && c.go.activeInHierarchy) Wake(c);
                }
            }
        }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (routine == null) { c.done = true; return c; }
            coroutines.Add(c);
            Advance(c);
            return c;
        }
        static void Advance(Coroutine c)
        {
            c.resumeAt = 0; c.endOfFrame = false; c.waitFor = null;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { c.done = true; coroutines.Remove(c); return; }
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: c.endOfFrame = true; break;
                case Coroutine inner: c.waitFor = inner; break;
                case IEnumerator nested: c.waitFor = StartCoroutine(c.owner, nested); break;
            }
        }
        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || !coroutines.Contains(c)) continue;
                if (c.owner.destroyed || c.owner.go.destroyed || !c.owner.go.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (endOfFrame != c.endOfFrame) continue;
                if (c.waitFor != null && !c.waitFor.done) continue;
                if (c.resumeAt > Time.time + 1e-4f) continue;
                Advance(c);
            }
        }
        internal static void StopCoroutines(MonoBehaviour owner) => coroutines.RemoveAll(c => c.owner == owner);

        // ---- destroy and clone
        internal static void Destroy(Object o, float t)
        {
            if (o is null) return;
            toDestroy.Add((o, Time.time + t));
        }
        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in g.comps.ToArray()) if (c is MonoBehaviour mb && mb.awoken) { if (mb.enabled && g.activeInHierarchy) Invoke(mb, "OnDisable"); Invoke(mb, "OnDestroy"); }
                g.transform.parentT?.children.Remove(g.transform);
                foreach (var c in g.comps) c.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
                coroutines.RemoveAll(c => c.owner.go == g);
            }
            else if (o is Component c)
            {
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c is MonoBehaviour mb && mb.awoken) Invoke(mb, "OnDestroy");
                c.destroyed = true;
                c.go.comps.Remove(c);
                coroutines.RemoveAll(x => x.owner == c);
            }
            else o.destroyed = true;
        }

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Component comp)
            {
                var copyGo = (GameObject)Clone(comp.go, pos, rot);
                return copyGo.comps[comp.go.comps.IndexOf(comp)];
            }
            var src = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject root = null;
            bool wasAssets = BuildingAssets;
            BuildingAssets = false;
            Defer(() =>
            {
                root = CopyTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var kv in map.ToList())
                    if (kv.Key is Component a) CopyFields(a, (Component)kv.Value, map);
                if (pos.HasValue) root.transform.position = pos.Value;
                if (rot.HasValue) root.transform.rotation = rot.Value;
                root.selfActive = false;
                root.SetActive(src.selfActive);
            });
            BuildingAssets = wasAssets;
            return root;
        }
        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (var c in src.comps.Skip(1).Where(c => !c.destroyed))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(copy);
                map[c] = copy;
            }
            g.selfActive = true;
            foreach (var ch in src.transform.children.ToArray())
            {
                var cg = CopyTree(ch.gameObject, map);
                cg.selfActive = ch.gameObject.selfActive;
                cg.transform.parentT = g.transform;
                g.transform.children.Add(cg.transform);
            }
            return g;
        }
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            bool engine = from.GetType().Assembly == typeof(Engine).Assembly;
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool own = engine || t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Attributes.HasFlag(FieldAttributes.NotSerialized) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!own && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!own && (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>) || f.FieldType == typeof(Hashtable))) continue;
                    f.SetValue(to, MapValue(f.GetValue(from), map));
                }
            }
            if (to is MonoBehaviour mb) mb.enabled = ((Behaviour)from).enabled;
            else if (to is Behaviour b) b.enabled = ((Behaviour)from).enabled;
        }
        static object MapValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out var r) ? r : o;
                case Array a when a.Rank == 1 && !a.GetType().GetElementType().IsValueType:
                    var na = (Array)a.Clone();
                    for (int i = 0; i < na.Length; i++) na.SetValue(MapValue(na.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(MapValue(x, map));
                    return nl;
                // Arrays of value types such as int[] and instances of plain serializable classes
                // land here, so the clone shares the original's instance; Unity's Instantiate
                // gives the clone its own copies of both.
                default: return v;
            }
        }

        // ---- messages from the Android side, delivered at the next frame
        public static void SendMessageNextFrame(string target, string method, string arg)
        {
            lock (messages) messages.Add((target, method, arg));
        }

        // ---- the frame
        public static void Frame()
        {
            Time.frameCount++;
            // deltaTime is fixed at Step, a thirtieth of a second, on every frame in this stub,
            // unlike Unity, where it is the measured duration of the previous frame.
            Time.deltaTime = Step;
            Time.time += Step;
            // realtimeSinceStartup advances by the same fixed step in this stub, unlike Unity,
            // where it follows the wall clock whatever the frame rate or time scale.
            Time.realtimeSinceStartup += Step;
            BeforeFrame?.Invoke();
            List<(string target, string method, string arg)> msgs;
            lock (messages) { msgs = messages.ToList(); messages.Clear(); }
            foreach (var (target, method, arg) in msgs)
            {
                var g = Find(target);
                if (g == null) Log("SendMessage: object " + target + " not found");
                else g.SendMessage(method, arg);
            }
            var behaviours = Live().ToList();
            foreach (var mb in behaviours)
                if (!mb.started && Alive(mb))
                {
                    mb.started = true;
                    Invoke(mb, "Start");
                }
            MouseMessages();
            foreach (var mb in behaviours) if (mb.started && Alive(mb)) Invoke(mb, "Update");
            Resume(false);
            foreach (var mb in behaviours) if (mb.started && Alive(mb)) Invoke(mb, "LateUpdate");
            var gui = Live().Where(Alive).ToList();
            foreach (var ev in GUI.BeginFrame())
            {
                Event.current = ev;
                foreach (var mb in gui) if (Alive(mb)) Invoke(mb, "OnGUI");
            }
            Resume(true);
            foreach (var d in toDestroy.ToList())
                if (d.at <= Time.time + 1e-4f) { toDestroy.Remove(d); DestroyNow(d.obj); }
            Input.EndFrame();
            if (PendingLevel != null) LoadNow();
        }
        static bool Alive(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.awoken && mb.go.activeInHierarchy;
        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.comps.OfType<MonoBehaviour>().ToList());

        // The front-most camera's hit under the mouse, as Unity finds the OnMouse target.
        static GameObject UnderMouse()
        {
            foreach (var cam in Camera.allCameras.OrderByDescending(c => c.depth))
                if (Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit, float.PositiveInfinity, cam.cullingMask & ~4))
                    return hit.collider.gameObject;
            return null;
        }
        static void MouseMessages()
        {
            if (Input.GetMouseButtonDown(0))
            {
                mouseTarget = UnderMouse();
                if (mouseTarget != null) mouseTarget.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            }
            if (Input.GetMouseButtonUp(0) && mouseTarget != null)
            {
                var target = mouseTarget;
                mouseTarget = null;
                if (target == null) return;
                target.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
                if (UnderMouse() == target) target.SendMessage("OnMouseUpAsButton", SendMessageOptions.DontRequireReceiver);
            }
        }

        // Builds the named scene now (the host's start, or a LoadLevel at the end of a frame).
        public static void LoadNow(string level = null)
        {
            level ??= PendingLevel;
            PendingLevel = null;
            foreach (var g in objects.ToList()) if (g.transform.parent == null && !g.keepOnLoad) DestroyNow(g);
            toDestroy.Clear();
            Application.loadedLevelName = level;
            if (!Scenes.TryGetValue(level, out var build)) { Debug.LogError("Level '" + level + "' couldn't be loaded"); return; }
            Defer(build);
        }

        // What `dump` prints: each active object by path with what its components show.
        public static string Dump()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var g in objects.ToList().Where(g => !g.destroyed && g.activeInHierarchy))
            {
                var parts = g.comps.Where(c => !c.destroyed && (!(c is Behaviour b) || b.enabled)).Select(c => c.Describe()).Where(s => s.Length > 0).ToList();
                if (parts.Count > 0) sb.Append(PathOf(g)).Append(": ").AppendLine(string.Join("; ", parts));
            }
            foreach (var l in GUI.Drawn) sb.AppendLine("GUI: " + l);
            return sb.ToString();
        }
        public static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        // Clears everything between two runs in one process (tests).
        public static void Reset()
        {
            foreach (var g in objects.ToList()) DestroyNow(g);
            objects.Clear(); coroutines.Clear(); toDestroy.Clear(); messages.Clear(); pendingAwake.Clear();
            ResourceTable.Clear(); Scenes.Clear();
            PendingLevel = null; mouseTarget = null; BeforeFrame = null;
            Time.time = 0; Time.frameCount = 0; Time.realtimeSinceStartup = 0;
            Input.Reset();
            PlayerPrefs.Load();
        }
    }
}
