// Stand-in for the game engine's object model (UnityEngine): objects, game objects, components,
// behaviours and transforms, with the messages the engine sends to scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int sNextId;
        internal readonly int mId = ++sNextId;
        internal bool mDestroyed;
        private string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }

        private static bool Alive(Object o) { return (object)o != null && !o.mDestroyed; }

        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b) { return Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return mId; }

        /// <summary>
        /// Only a GameObject can be cloned here; a component throws InvalidCastException, while
        /// Unity clones the component's whole object and returns the new component.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject go = (GameObject)original;
            return Instantiate(original, go.transform.position, go.transform.rotation);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = GameObject.Copy((GameObject)original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.Activate(true);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, while Unity delays Destroy until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object o) { DestroyImmediate(o); }

        public static void DestroyImmediate(Object o)
        {
            if (!Alive(o)) return;
            // A component passed in throws InvalidCastException here, while Unity removes only
            // that component.
            GameObject go = (GameObject)o;
            if (go.activeInHierarchy) go.Activate(false);
            go.transform.parent = null;
            go.Kill();
        }

        public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.Live<T>().ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> sAll = new List<GameObject>();
        internal readonly List<Component> mComponents = new List<Component>();
        private bool mActiveSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            sAll.Add(this);
        }

        public string tag = "Untagged";
        public int layer;
        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)mComponents[0]; } }
        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy { get { return mActiveSelf && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            if (was != activeInHierarchy) Activate(!was);
        }

        public T GetComponent<T>() { return mComponents.OfType<T>().FirstOrDefault(); }
        public Component GetComponent(Type type) { return mComponents.FirstOrDefault(type.IsInstanceOfType); }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(string className)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            return type != null && typeof(Component).IsAssignableFrom(type) ? AddComponent(type) : null;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (activeInHierarchy) c.Wake();
            return c;
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in mComponents.ToArray())
                received |= c.Send(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError(string.Format("SendMessage {0} has no receiver!", methodName));
        }

        public static GameObject Find(string name) { return sAll.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            mComponents.Add(c);
        }

        // Sends Awake/OnEnable or OnDisable to the subtree whose state changes with this object's.
        internal void Activate(bool active)
        {
            foreach (Component c in mComponents.ToArray())
            {
                if (active) c.Wake();
                else if (c.mAwake && c.IsEnabled) c.Send("OnDisable", null);
            }
            foreach (Transform child in transform.ToList())
                if (child.gameObject.mActiveSelf) child.gameObject.Activate(active);
        }

        internal void Kill()
        {
            foreach (Transform child in transform.ToList()) child.gameObject.Kill();
            foreach (Component c in mComponents.ToArray())
            {
                if (c.mAwake) c.Send("OnDestroy", null);
                c.mDestroyed = true;
            }
            mDestroyed = true;
            sAll.Remove(this);
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.mComponents.Skip(1))
            {
                Component clone = (Component)Activator.CreateInstance(c.GetType());
                IEnumerable<FieldInfo> fields = c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance);
                // Private fields of script classes are not copied, unlike Unity, which also copies
                // private fields marked for serialization.
                if (c.GetType().Assembly == typeof(Object).Assembly)
                    fields = fields.Concat(c.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly));
                foreach (FieldInfo f in fields)
                {
                    object value = f.GetValue(c);
                    f.SetValue(clone, value is Array ? ((Array)value).Clone() : value);
                }
                if (c is Behaviour) ((Behaviour)clone).mEnabled = ((Behaviour)c).mEnabled;
                copy.Attach(clone);
            }
            foreach (Transform child in original.transform)
                Copy(child.gameObject, copy.transform);
            // A cloned root is always active here, while Unity gives the clone of an inactive
            // object an inactive state.
            copy.mActiveSelf = original.mActiveSelf || parent == null;
            return copy;
        }
    }

    public class Component : Object
    {
        private static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        internal bool mAwake;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Collider collider { get { return gameObject.collider; } }
        public Camera camera { get { return gameObject.camera; } }
        public AudioSource audio { get { return gameObject.audio; } }
        public Animation animation { get { return gameObject.animation; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject.SendMessage(methodName, value, options); }

        internal virtual bool IsEnabled { get { return true; } }

        internal void Wake()
        {
            if (!mAwake) { mAwake = true; Send("Awake", null); }
            if (IsEnabled) Send("OnEnable", null);
        }

        // Calls the named method of this class or of a base class, private ones included; an
        // exception is logged, as the engine does, and the caller goes on.
        internal bool Send(string methodName, object value)
        {
            MethodInfo method = Find(GetType(), methodName, value == null ? 0 : 1) ?? Find(GetType(), methodName, 0);
            if (method == null || mDestroyed) return method != null;
            try { method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        private static MethodInfo Find(Type type, string methodName, int count)
        {
            string key = type.FullName + "." + methodName + count;
            MethodInfo method;
            if (sMethods.TryGetValue(key, out method)) return method;
            for (Type t = type; t != null && method == null; t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
            return sMethods[key] = method;
        }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mStarted;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (gameObject != null && mAwake && gameObject.activeInHierarchy) Send(value ? "OnEnable" : "OnDisable", null);
            }
        }

        internal override bool IsEnabled { get { return mEnabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time); }
    }

    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> mChildren = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Position only adds the parent's position, ignoring its rotation and scale, unlike Unity;
        /// rotation is a plain field that a parent never changes.
        /// </summary>
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Transform parent
        {
            get { return mParent; }
            set
            {
                Vector3 world = position;
                if (mParent != null) mParent.mChildren.Remove(this);
                mParent = value;
                if (mParent != null) mParent.mChildren.Add(this);
                position = world;
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public IEnumerator GetEnumerator() { return mChildren.ToList().GetEnumerator(); }
        internal List<Transform> ToList() { return mChildren.ToList(); }
    }
}
