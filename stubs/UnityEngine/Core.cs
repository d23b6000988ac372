// Stand-in for the Unity engine (no renderer): objects with Unity's null, game objects, components,
// transforms and the MonoBehaviour life cycle. The frame loop that drives them is Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum Space { World, Self }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    /// <summary>
    /// The required type is ignored in this stub, so AddComponent never adds dependencies; Unity
    /// adds each component named by RequireComponent when the component carrying it is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type t) { } }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string s) { } }

    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static void Destroy(Object o) => Engine.Destroy(o, 0f);
        public static void Destroy(Object o, float t) => Engine.Destroy(o, t);
        public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
        public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
        public static Object FindObjectOfType(Type t) => FindObjectsOfType(t).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        /// <summary>
        /// Only components are searched, so asking for GameObject gives an empty array in this
        /// stub; Unity returns the active game objects for that type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type t) =>
            Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.comps).Where(c => t.IsInstanceOfType(c) && !c.destroyed).Cast<Object>().ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool selfActive = true, isAsset, keepOnLoad;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            isAsset = Engine.BuildingAssets;
            Attach(new Transform());
            Engine.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)comps[0];
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && selfActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public bool isStatic;
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (value == selfActive) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActivityChanged(this, was);
        }
        public void SetActiveRecursively(bool value)
        {
            SetActive(value);
            foreach (Transform c in transform.children.ToArray()) c.gameObject.SetActiveRecursively(value);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
        }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            Engine.Added(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(string className)
        {
            var t = Engine.FindType(className);
            if (t == null) { Debug.LogError("Can't add component because class '" + className + "' doesn't exist!"); return null; }
            return AddComponent(t);
        }

        public Component GetComponent(Type t) => comps.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T GetComponent<T>() where T : class => GetComponent(typeof(T)) as T;
        public Component GetComponent(string className) => comps.FirstOrDefault(c => !c.destroyed && c.GetType().Name == className);
        public Component[] GetComponents(Type t) => comps.Where(c => t.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T[] GetComponents<T>() where T : class => comps.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>() where T : class => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(this, t, includeInactive, list);
            return list.ToArray();
        }
        static void Collect(GameObject g, Type t, bool inactive, List<Component> list)
        {
            if (!inactive && !g.activeSelf) return;
            list.AddRange(g.comps.Where(c => t.IsInstanceOfType(c) && !c.destroyed));
            foreach (var ch in g.transform.children) Collect(ch.gameObject, t, inactive, list);
        }
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>(false).FirstOrDefault();
        public Component GetComponentInChildren(Type t) => GetComponentsInChildren(t, false).FirstOrDefault();

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            bool any = false;
            foreach (var c in comps.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) any |= Engine.Invoke(mb, method, value, true);
            if (!any && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver!");
        }
        public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            // The options argument is ignored, so no error is logged when nothing receives the
            // message; Unity logs one under RequireReceiver, which is the default here too.
            foreach (var c in GetComponentsInChildren<MonoBehaviour>()) Engine.Invoke(c, method, value, true);
        }

        public Renderer renderer => GetComponent<Renderer>();
        public Collider collider => GetComponent<Collider>();
        public Camera camera => GetComponent<Camera>();
        public Animation animation => GetComponent<Animation>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public GUIText guiText => GetComponent<GUIText>();
        public GUITexture guiTexture => GetComponent<GUITexture>();

        public static GameObject Find(string name) => Engine.Find(name);
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.SceneObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }


    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken;
        internal virtual void Activate() { }
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go == null ? base.name : go.name; set { if (go == null) base.name = value; else go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;

        public Component GetComponent(Type t) => go.GetComponent(t);
        public T GetComponent<T>() where T : class => go.GetComponent<T>();
        public Component GetComponent(string className) => go.GetComponent(className);
        public T[] GetComponents<T>() where T : class => go.GetComponents<T>();
        public Component[] GetComponents(Type t) => go.GetComponents(t);
        public T GetComponentInChildren<T>() where T : class => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : class => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => go.GetComponentsInChildren(t, includeInactive);
        public void SendMessage(string method) => go.SendMessage(method);
        public void SendMessage(string method, object value) => go.SendMessage(method, value);
        public void SendMessage(string method, object value, SendMessageOptions o) => go.SendMessage(method, value, o);
        public void SendMessage(string method, SendMessageOptions o) => go.SendMessage(method, o);
        public void BroadcastMessage(string method, object value = null) => go.BroadcastMessage(method, value);

        public Renderer renderer => go.renderer;
        public Collider collider => go.collider;
        public Camera camera => go.camera;
        public Animation animation => go.animation;
        public AudioSource audio => go.audio;
        public Rigidbody rigidbody => go.rigidbody;
        public GUIText guiText => go.guiText;
        public GUITexture guiTexture => go.guiTexture;

        // What `dump` shows of this component; empty for none.
        protected internal virtual string Describe() => "";
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                Engine.EnabledChanged(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            // Unity refuses a parent inside the object's own tree (it would make a loop).
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot set the parent of " + name + " to " + p.name + ", its own child"); return; }
            Vector3 wp = position, sc = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(sc.x / Nz(ps.x), sc.y / Nz(ps.y), sc.z / Nz(ps.z));
            }
            if (p != null && go.isAsset != p.go.isAsset) Engine.SetAsset(go, p.go.isAsset);
            Engine.ActivityChanged(go, was);
        }
        static float Nz(float f) => Mathf.Abs(f) < 1e-6f ? 1e-6f : f;

        public Matrix4x4 localToWorldMatrix => parentT == null ? Matrix4x4.TRS(lp, lr, ls) : parentT.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);
        public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;
        public Vector3 position
        {
            get => parentT == null ? lp : parentT.localToWorldMatrix.MultiplyPoint(lp);
            set => lp = parentT == null ? value : parentT.worldToLocalMatrix.MultiplyPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
        public Transform root => parentT == null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public bool IsChildOf(Transform p) => this == p || (parentT != null && parentT.IsChildOf(p));

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed && !c.go.destroyed);
                if (t == null) return null;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);

        public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint(p);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        public void Translate(Vector3 v) => Translate(v, Space.Self);
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z), Space.Self);
        public void Translate(Vector3 v, Space space) => position += space == Space.Self ? TransformDirection(v) : v;
        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 eulers, Space space) => Rotate(Quaternion.Euler(eulers), space);
        public void Rotate(Vector3 axis, float angle) => Rotate(Quaternion.AngleAxis(angle, axis), Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space) => Rotate(Quaternion.AngleAxis(angle, axis), space);
        void Rotate(Quaternion q, Space space)
        {
            if (space == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 target)
        {
            Vector3 f = (target - position).normalized;
            if (f.sqrMagnitude < 1e-8f) return;
            float yaw = Mathf.Atan2(f.x, f.z) * Mathf.Rad2Deg, pitch = -Mathf.Asin(f.y) * Mathf.Rad2Deg;
            rotation = Quaternion.Euler(pitch, yaw, 0);
        }
    }
}
