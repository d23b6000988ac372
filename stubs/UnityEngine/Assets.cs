// Stand-in for the Unity engine: WWW on file URLs, asset bundles in the stand-in's text format
// (README, "Bundle format"), and the Java bridge, which hands each call to the class of the
// Android side stand-in that carries the Java class's full name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        public readonly string url;
        public byte[] bytes;
        public string error;
        /// <summary>
        /// isDone is fixed at true and progress at 1 in this stub, because the constructor has
        /// already read the whole file; Unity's WWW downloads in the background and reports both as
        /// it goes.
        /// </summary>
        public bool isDone => true;
        public float progress => 1f;
        public WWW(string url)
        {
            this.url = url;
            try
            {
                // Any URL that does not begin with file: ends in an error here, unlike Unity's
                // WWW, which also fetches http and https addresses.
                if (!url.StartsWith("file:")) throw new IOException("only file: URLs are read here");
                var path = "/" + url.Substring(5).TrimStart('/');
                bytes = File.ReadAllBytes(Uri.UnescapeDataString(path));
            }
            catch (Exception e)
            {
                bytes = new byte[0];
                error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Couldn't open file " + url : e.Message;
            }
        }
        public string text => Encoding.UTF8.GetString(bytes);
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(url) };
                t.LoadImage(bytes);
                return t;
            }
        }
        public AssetBundle assetBundle => error == null ? AssetBundle.CreateFromMemoryImmediate(bytes) : null;
        public void Dispose() { }
    }

    public class AssetBundleCreateRequest : AsyncOperation { public AssetBundle assetBundle; }

    // A bundle is text: one line an object of the prefab tree, its path first, then its components:
    //   path/of/object | Type name=value name=value | Type ...
    // The first line is the root, the bundle's main asset. "GameObject" sets the object's own
    // active, tag and layer; other types are added by name and their fields or properties set.
    public class AssetBundle : Object
    {
        public Object mainAsset;
        readonly Dictionary<string, Object> named = new Dictionary<string, Object>();

        public static AssetBundle CreateFromMemoryImmediate(byte[] data)
        {
            var text = Encoding.UTF8.GetString(data);
            var lines = text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")).ToList();
            if (lines.Count == 0 || lines.Any(l => l.Any(ch => char.IsControl(ch) && ch != '\t')))
            {
                Debug.LogError("The AssetBundle can't be loaded because it is not a bundle");
                return null;
            }
            var bundle = new AssetBundle();
            Engine.BuildAsset(() =>
            {
                GameObject root = null;
                var byPath = new Dictionary<string, GameObject>();
                foreach (var line in lines)
                {
                    var parts = line.Split('|').Select(p => p.Trim()).ToArray();
                    var path = parts[0];
                    int cut = path.LastIndexOf('/');
                    var g = new GameObject(cut < 0 ? path : path.Substring(cut + 1));
                    if (root == null) root = g;
                    else g.transform.SetParent(byPath[path.Substring(0, cut)].transform, false);
                    byPath[path] = g;
                    bundle.named[g.name] = g;
                    foreach (var comp in parts.Skip(1)) AddParsed(g, comp, bundle);
                }
                bundle.mainAsset = root;
                return root;
            });
            return bundle;
        }

        static void AddParsed(GameObject g, string spec, AssetBundle bundle)
        {
            var tokens = Tokens(spec);
            object target = g;
            if (tokens[0] == "Transform") target = g.transform;
            else if (tokens[0] != "GameObject")
            {
                var t = Engine.FindType(tokens[0]);
                if (t == null) { Debug.LogError("bundle: no component type " + tokens[0]); return; }
                target = g.AddComponent(t);
            }
            foreach (var kv in tokens.Skip(1))
            {
                int eq = kv.IndexOf('=');
                if (eq < 0) continue;
                Set(target, kv.Substring(0, eq), kv.Substring(eq + 1), bundle);
            }
        }
        static List<string> Tokens(string s)
        {
            var list = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (var ch in s)
            {
                if (ch == '"') { quoted = !quoted; continue; }
                if (ch == ' ' && !quoted) { if (sb.Length > 0) list.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(ch);
            }
            if (sb.Length > 0) list.Add(sb.ToString());
            return list;
        }
        static void Set(object target, string name, string value, AssetBundle bundle)
        {
            var t = target.GetType();
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var p = f == null ? t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public) : null;
            var type = f?.FieldType ?? p?.PropertyType;
            if (type == null) { Debug.LogError("bundle: " + t.Name + " has no " + name); return; }
            var v = Parse(type, value, bundle);
            if (f != null) f.SetValue(target, v); else p.SetValue(target, v);
        }
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        static object Parse(Type type, string v, AssetBundle bundle)
        {
            if (type == typeof(string)) return v;
            if (type == typeof(float)) return F(v);
            if (type == typeof(int)) return int.Parse(v);
            if (type == typeof(bool)) return bool.Parse(v);
            if (type.IsEnum) return Enum.Parse(type, v);
            var n = v.Split(',');
            if (type == typeof(Vector3)) return new Vector3(F(n[0]), F(n[1]), F(n[2]));
            if (type == typeof(Vector2)) return new Vector2(F(n[0]), F(n[1]));
            if (type == typeof(Quaternion)) return Quaternion.Euler(F(n[0]), F(n[1]), F(n[2]));
            if (type == typeof(Color)) return new Color(F(n[0]), F(n[1]), F(n[2]), n.Length > 3 ? F(n[3]) : 1f);
            if (type.IsArray)
            {
                var items = n.Select(x => Parse(type.GetElementType(), x, bundle)).ToArray();
                var arr = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                return arr;
            }
            var nl = v.Split(':');
            float len = nl.Length > 1 ? F(nl[1]) : 1f;
            if (type == typeof(AnimationClip)) return new AnimationClip(nl[0], len) { wrapMode = nl.Length > 2 ? Enum.Parse<WrapMode>(nl[2]) : WrapMode.Default };
            if (type == typeof(AudioClip)) return new AudioClip(nl[0], len);
            if (type == typeof(Material)) return new Material { name = v };
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2) { name = v };
            if (typeof(Object).IsAssignableFrom(type))
                return bundle.named.TryGetValue(v, out var o) ? (o is GameObject g && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : o) : null;
            throw new FormatException("bundle: cannot read " + type.Name);
        }

        public Object Load(string name) => named.TryGetValue(name, out var o) ? o : null;
        /// <summary>
        /// The type argument is ignored in this stub, so an object of another type under the same
        /// name is still returned; Unity's Load returns only an asset of the given type.
        /// </summary>
        public Object Load(string name, Type type) => Load(name);
        public bool Contains(string name) => named.ContainsKey(name);
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects && mainAsset is GameObject g) Engine.DestroyNow(g);
            destroyed = true;
        }
    }

    public static class AndroidJNI
    {
        /// <summary>
        /// Does nothing in this stub; Unity's DeleteLocalRef frees a JNI local reference.
        /// </summary>
        public static void DeleteLocalRef(IntPtr p) { }
    }

    // Hands each call to a public member of the stand-in class that has the Java class's name.
    public class AndroidJavaObject : IDisposable
    {
        protected readonly Type type;
        protected readonly object instance;
        internal AndroidJavaObject(Type type, object instance) { this.type = type; this.instance = instance; }
        public AndroidJavaObject(string className, params object[] args)
        {
            type = Engine.FindType(className) ?? throw new Exception("java.lang.ClassNotFoundException: " + className);
            instance = Activator.CreateInstance(type, args);
        }
        static object Wrap(object v, Type want)
        {
            if (want == typeof(AndroidJavaObject) && v != null && !(v is AndroidJavaObject)) return new AndroidJavaObject(v.GetType(), v);
            return v;
        }
        object Run(bool isStatic, string method, object[] args)
        {
            args ??= new object[0];
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // The method is chosen by name and argument count only, ignoring argument types, so
            // the first public overload with that count wins; Unity builds a JNI signature from
            // the argument types to pick the Java method.
            var m = type.GetMethods(flags).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: no method with name='" + method + "' in class " + type.FullName);
            try { return m.Invoke(isStatic ? null : instance, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
        public void Call(string method, params object[] args) => Run(false, method, args);
        public T Call<T>(string method, params object[] args) => (T)Wrap(Run(false, method, args), typeof(T));
        public void CallStatic(string method, params object[] args) => Run(true, method, args);
        public T CallStatic<T>(string method, params object[] args) => (T)Wrap(Run(true, method, args), typeof(T));
        object Member(string field, bool isStatic)
        {
            var flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            var f = type.GetField(field, flags);
            if (f != null) return f.GetValue(instance);
            var p = type.GetProperty(field, flags) ?? throw new Exception("java.lang.NoSuchFieldError: " + field);
            return p.GetValue(instance);
        }
        public T GetStatic<T>(string field) => (T)Wrap(Member(field, true), typeof(T));
        /// <summary>
        /// Empty in this stub; Unity's Dispose releases the reference it holds to the Java object.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
            : base(Engine.FindType(className) ?? throw new Exception("java.lang.ClassNotFoundException: " + className), null) { }
    }
}
