// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: the object
// model with Unity's null rule (a destroyed object compares equal to null) and the lifecycle
// messages, driven by Engine (see Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        readonly int instanceId = nextId++;
        internal bool destroyed;
        internal bool destroyQueued;
        string objectName;

        public virtual string name { get => objectName; set => objectName = value; }
        public int GetInstanceID() => instanceId;
        /// <summary>
        /// This uses the type's short name, whereas Unity's gives the full name with its namespace,
        /// so a camera reads as "name (Camera)" here but "name (UnityEngine.Camera)" in Unity.
        /// </summary>
        public override string ToString() => $"{name} ({GetType().Name})";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => instanceId;

        internal static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.KeepOnLoad(target);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation, true);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, position, rotation, true);

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.FindObjects(type, false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjects(typeof(T), false).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfFlag = true;
        internal bool isPrefab;      // a prefab root: built by code, kept out of the scene
        internal bool keepOnLoad;    // DontDestroyOnLoad root
        internal bool constructing;  // being cloned: no messages yet
        internal int sceneHandle;
        Transform tf;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            // Every object gets a RectTransform, so UI code that casts its transform works on any object.
            tf = new RectTransform();
            tf.go = this;
            tf.name = name;
            components.Add(tf);
            Engine.Register(this);
        }

        public override string name { get => base.name; set { base.name = value; } }
        public Transform transform => tf;
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || constructing || !activeSelfFlag) return false;
                var p = tf.parent;
                return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            Engine.SetActive(this, value);
        }

        /// <summary>
        /// This is a plain string compare, so a tag that is not defined just gives false, whereas
        /// Unity also logs an error.
        /// </summary>
        public bool CompareTag(string t) => tag == t;


        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!IsNull(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() => components.Where(c => !IsNull(c)).OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => tf.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => tf.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => tf.GetComponentInParent<T>();

        /// <summary>Finds an active GameObject by name, or by path ("a/b") from a root.</summary>
        public static GameObject Find(string name) => Engine.FindByName(name);
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneGameObjects().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go?.name; set { if (go != null) go.name = value; } }
        public string tag { get => go.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        internal bool onEnableCalled;
        public bool enabled
        {
            get => enabledFlag;
            set { if (enabledFlag != value) { enabledFlag = value; Engine.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.FindMethod(GetType(), methodName, 0);
            if (m == null) { Debug.LogError($"Coroutine '{methodName}' couldn't be started!"); return null; }
            return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null));
        }
        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type);
            // The instance is named after its type, whereas Unity leaves a new instance's name
            // empty.
            so.name = type.Name;
            Engine.Send(so, "Awake");
            Engine.Send(so, "OnEnable");
            return so;
        }
    }
}
