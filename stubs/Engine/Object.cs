// Unity 引擎替身：对象模型（Object、GameObject、Component、Behaviour、MonoBehaviour）与生命周期。
// Stand-in for UnityEngine's object model: destroyed objects equal null, Awake/OnEnable/Start/OnDisable/OnDestroy,
// Instantiate cloning, Invoke and coroutines, SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string s) { } }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o is null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Host.destroyQueue.Add((obj, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            go.transform.root.gameObject.kept = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Host.Clone(original, parent, position, rotation);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool prefab;
        internal bool kept;
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            prefab = Host.buildingPrefab;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            if (!prefab) Host.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool Live => !prefab && !Host.buildingScene;

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb && !prefab) Host.behaviours.Add(mb);
            if (Live && activeInHierarchy) c.Activate();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!Live || was == activeInHierarchy) return;
            if (value) transform.Walk(t => t.gameObject.activeInHierarchy, g => g.components.ForEach(c => c.Activate()));
            else transform.Walk(t => t.gameObject.activeSelfValue || t.gameObject == this, g => g.components.ForEach(c => c.Deactivate()));
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                mb.Call(methodName, value);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string[] parts = name.TrimStart('/').Split('/', 2);
                return Host.roots.Where(r => r.name == parts[0] && r.activeInHierarchy)
                    .Select(r => r.transform.Find(parts[1])).FirstOrDefault(t => t != null && t.gameObject.activeInHierarchy)?.gameObject;
            }
            return Host.AllObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindGameObjectWithTag(string tag) => Host.AllObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.AllObjects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);

        internal virtual void Activate() { }
        internal virtual void Deactivate() { }
        internal virtual void Destroyed() { }
        /// <summary>Instantiate 时复制检视面板上的值：公开的值类型、字符串、引擎对象及其数组</summary>
        internal virtual void CopyFrom(Component source, Func<object, object> map)
        {
            // Unity's Instantiate also copies private fields marked SerializeField, fields of
            // serializable classes and List fields, and skips public fields marked NonSerialized;
            // this copy does none of that, so such fields keep whatever the clone's constructor
            // gave them.
            for (Type t = GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
                    if (ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft))
                        f.SetValue(this, map(f.GetValue(source)));
                }
        }
    }

    public class Behaviour : Component
    {
        bool enabledValue = true;
        public bool enabled
        {
            get => enabledValue;
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (gameObject.Live && gameObject.activeInHierarchy) (value ? (Action)OnEnabled : OnDisabled)();
            }
        }
        internal override void Activate() { if (enabled) OnEnabled(); }
        internal override void Deactivate() { if (enabled) OnDisabled(); }
        internal virtual void OnEnabled() { }
        internal virtual void OnDisabled() { }
        internal override void CopyFrom(Component source, Func<object, object> map)
        {
            base.CopyFrom(source, map);
            enabledValue = ((Behaviour)source).enabledValue;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float waitUntil;
        internal AsyncOperation waitFor;
        internal Coroutine(IEnumerator routine) { this.routine = routine; }
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal bool awoken, started;
        internal readonly List<(string method, float time, float repeat)> invokes = new List<(string, float, float)>();
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        internal MethodInfo Method(string name)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal object Call(string name, object arg = null)
        {
            MethodInfo m = Method(name);
            // A name that no class down to MonoBehaviour declares is skipped silently, so Invoke,
            // SendMessage and StartCoroutine by name do nothing, whereas Unity logs an error for a
            // missing Invoke or SendMessage target.
            if (m == null) return null;
            object result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine) return StartCoroutine(routine);
            return result;
        }

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
            base.Activate();
        }
        internal override void Deactivate()
        {
            coroutines.Clear();
            base.Deactivate();
        }
        internal override void OnEnabled() => Call("OnEnable");
        internal override void OnDisabled() => Call("OnDisable");
        internal override void Destroyed()
        {
            if (awoken) Call("OnDestroy");
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time, -1f));
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add((methodName, Time.time + time, repeatRate));
        public void CancelInvoke() => invokes.Clear();

        public Coroutine StartCoroutine(string methodName, object value = null) => (Coroutine)Call(methodName, value);
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            if (Host.Step(c, this)) coroutines.Add(c);
            return c;
        }
    }
}
