// Stand-in for Unity's object model: UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. Lifecycle messages, Destroy and Instantiate are
// carried out by EngineLoop (EngineLoop.cs). Every GameObject's transform is a RectTransform
// (so GetComponent<RectTransform>() works on any object, UI or not).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the object graph in plain fields: each GameObject holds its components in a list with
    /// its transform first, and each Transform holds its parent and an ordered child list.
    /// Component lookups skip entries flagged as destroyed, and creation, activation, parenting and
    /// destruction are reported to EngineLoop, which acts on them.
    /// </summary>
    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        string objName;
        internal bool destroyed;       // destroyed objects compare equal to null
        internal bool destroyPending;  // Destroy called; takes effect at the end of the frame

        public virtual string name { get => objName ?? ""; set => objName = value; }
        public int GetInstanceID() => instanceId;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        public static void Destroy(Object obj) => EngineLoop.DestroyDeferred(obj);
        public static void Destroy(Object obj, float t) => EngineLoop.DestroyDeferred(obj, t);
        public static void DontDestroyOnLoad(Object target) => EngineLoop.MarkDontDestroy(target);

        public static T Instantiate<T>(T original) where T : Object => (T)EngineLoop.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)EngineLoop.Clone(original, parent, true);
        public static Object Instantiate(Object original) => EngineLoop.Clone(original, null, false);
        public static Object Instantiate(Object original, Transform parent) => EngineLoop.Clone(original, parent, true);

        /// <summary>Shallow copy for plain assets (Sprite, AudioClip, ...): a new object with a new id.</summary>
        internal Object CloneAsset()
        {
            var o = (Object)MemberwiseClone();
            typeof(Object).GetField(nameof(instanceId), System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(o, ++nextId);
            o.destroyed = o.destroyPending = false;
            return o;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        internal bool isAssetRoot;     // made by EngineLoop.NewPrefab: lives outside every scene
        internal bool dontDestroy;     // DontDestroyOnLoad root
        readonly Transform tr;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            tr = new RectTransform();
            tr.go = this;
            components.Add(tr);
            EngineLoop.OnCreated(this);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored, whereas Unity throws a UnityException when a tag that is not
        /// defined in its tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored, whereas Unity only accepts layers 0 to 31 and logs an error for other
        /// values.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string t) => tag == t;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (tr.parentTr == null || tr.parentTr.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) EngineLoop.OnActivationChanged(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => EngineLoop.AddComponent(this, type);

        public T GetComponent<T>() { foreach (var c in components) if (!c.destroyed && c is T t) return t; return default; }
        public Component GetComponent(Type type) { foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (!c.destroyed && c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (includeInactive || activeInHierarchy)
                foreach (var c in components) if (!c.destroyed && c is T t) return t;
            foreach (var child in tr.children)
            {
                var r = child.go.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                foreach (var c in g.components) if (!c.destroyed && c is T t) l.Add(t);
                foreach (var child in g.tr.children) Walk(child.go);
            }
            Walk(this);
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, live, started;   // live: OnEnable sent and not yet OnDisable

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        bool en = true;
        public bool enabled
        {
            get => en;
            set { if (en == value) return; en = value; EngineLoop.Refresh(this); }
        }
        public bool isActiveAndEnabled => en && go != null && go.activeInHierarchy && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = EngineLoop.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            return EngineLoop.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(Coroutine routine) => EngineLoop.StopCoroutines(this, c => c == routine);
        public void StopCoroutine(IEnumerator routine) => EngineLoop.StopCoroutines(this, c => c.root == routine);
        public void StopCoroutine(string methodName) => EngineLoop.StopCoroutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => EngineLoop.StopCoroutines(this, c => true);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lpos;
        Quaternion lrot = Quaternion.identity;
        Vector3 lscale = Vector3.one;
        Vector3? eulerHint;   // last localEulerAngles set, returned as is while the rotation is unchanged

        public Transform parent { get => parentTr; set => SetParent(value, true); }
        public Transform root => parentTr == null ? this : parentTr.root;
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            for (var a = p; a != null; a = a.parentTr) if (a == this) return;   // would make a cycle
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy, wasAsset = EngineLoop.IsAsset(go);
            var old = parentTr;
            old?.children.Remove(this);
            parentTr = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                localRotation = p == null ? wr : Quaternion.Inverse(p.rotation) * wr;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                position = wp;
            }
            EngineLoop.OnParentChanged(go, old);
            if (wasActive != go.activeInHierarchy || wasAsset != EngineLoop.IsAsset(go)) EngineLoop.OnActivationChanged(go);
        }
        static float Div(float a, float b) => Math.Abs(b) < 1e-8f ? a : a / b;

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform cur = this;
            foreach (var part in n.Split('/'))
            {
                Transform next = null;
                foreach (var c in cur.children) if (!c.destroyed && c.go.name == part) { next = c; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, whereas Unity
        /// throws a UnityException saying the transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;
        /// <summary>
        /// Iterates a snapshot of the children, so every original child is visited even when
        /// children are reparented or removed during the loop. Unity's enumerator reads the live
        /// child list by index, so in the same loop it would skip children.
        /// </summary>
        public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
        public int GetSiblingIndex() => parentTr != null ? parentTr.children.IndexOf(this) : EngineLoop.RootIndex(go);
        public void SetSiblingIndex(int index)
        {
            if (parentTr == null) { EngineLoop.SetRootIndex(go, index); return; }
            var l = parentTr.children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public Vector3 localPosition { get => lpos; set => lpos = value; }
        public Quaternion localRotation { get => lrot; set { lrot = value; eulerHint = null; } }
        public Vector3 localScale { get => lscale; set => lscale = value; }
        public Vector3 localEulerAngles
        {
            get => eulerHint ?? lrot.eulerAngles;
            set { lrot = Quaternion.Euler(value); eulerHint = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
        }
        static float Wrap(float d) { d %= 360f; return d < 0 ? d + 360f : d; }

        public Vector3 lossyScale => parentTr == null ? lscale : Vector3.Scale(parentTr.lossyScale, lscale);
        public Quaternion rotation
        {
            get => parentTr == null ? lrot : parentTr.rotation * lrot;
            set => localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }
        public Vector3 eulerAngles
        {
            get => parentTr == null ? localEulerAngles : rotation.eulerAngles;
            set { if (parentTr == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
        }
        public Vector3 position
        {
            get => parentTr == null ? lpos : parentTr.TransformPoint(lpos);
            set => lpos = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var d = Quaternion.Inverse(rotation) * (p - position);
            var s = lossyScale;
            return new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
        }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value, Vector3.up); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            if (eulerHint is Vector3 h && xAngle == 0 && yAngle == 0)
            {   // plain spin about z: keep the readable euler angles
                localRotation = lrot * Quaternion.Euler(0, 0, zAngle);
                eulerHint = new Vector3(h.x, h.y, Wrap(h.z + zAngle));
                return;
            }
            localRotation = lrot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        internal virtual void CopyFrom(Transform s) { lpos = s.lpos; lrot = s.lrot; lscale = s.lscale; eulerHint = s.eulerHint; }
    }

    /// <summary>UI rect. anchoredPosition is the local position's x/y (anchors taken at the parent's pivot).</summary>
    public class RectTransform : Transform
    {
        Vector2 aMin = new Vector2(0.5f, 0.5f), aMax = new Vector2(0.5f, 0.5f), piv = new Vector2(0.5f, 0.5f), size = new Vector2(100, 100);

        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            if (s is RectTransform r) { aMin = r.aMin; aMax = r.aMax; piv = r.piv; size = r.size; }
        }
        public Vector2 anchorMin { get => aMin; set => aMin = value; }
        public Vector2 anchorMax { get => aMax; set => aMax = value; }
        public Vector2 pivot { get => piv; set => piv = value; }
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(size, piv);
            set
            {
                Vector2 off = value - (anchoredPosition - Vector2.Scale(size, piv));
                size -= off;
                anchoredPosition += Vector2.Scale(off, Vector2.one - piv);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(size, Vector2.one - piv);
            set
            {
                Vector2 off = value - (anchoredPosition + Vector2.Scale(size, Vector2.one - piv));
                size += off;
                anchoredPosition += Vector2.Scale(off, piv);
            }
        }
        /// <summary>Size = parent rect (screen for a root) times the anchor span, plus sizeDelta.</summary>
        public Rect rect
        {
            get
            {
                Vector2 ps = parentTr is RectTransform p ? p.rect.size : new Vector2(Screen.width, Screen.height);
                Vector2 s = Vector2.Scale(ps, aMax - aMin) + size;
                return new Rect(-piv.x * s.x, -piv.y * s.y, s.x, s.y);
            }
        }
    }
}
