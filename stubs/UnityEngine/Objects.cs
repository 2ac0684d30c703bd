// Stand-in for the Unity engine's object model (UnityEngine namespace): Object, GameObject,
// Component, Transform, Behaviour, MonoBehaviour, colliders and the camera. No renderer and no
// physics engine: the frame loop that calls the scripts is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static void Destroy(Object obj) { Engine.DestroyAtEndOfFrame(obj); }
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Engine.DestroyNow(obj); }
        /// <summary>
        /// Does nothing in this stub, so Engine.Clear destroys the object with all the others;
        /// Unity keeps such an object across a scene load.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
        public static Object Instantiate(Object original) { return Cloner.Clone(original); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        readonly Transform ownTransform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            ownTransform.gameObject = this;
            components.Add(ownTransform);
            Engine.roots.Add(this);
        }

        public Transform transform { get { return ownTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            if (value == active)
                return;
            bool before = activeInHierarchy;
            active = value;
            if (before != activeInHierarchy)
                Engine.ActivationChanged(this, !before);
        }

        internal void SetActiveWithoutMessages(bool value) { active = value; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.type) == null)
                    AddComponent(required.type);
            Component component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            Cloner.GiveEmptyCollections(component);
            components.Add(component);
            Engine.ComponentAdded(component);
            return component;
        }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed); }
        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().Where(c => !c.destroyed).ToArray(); }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>This object and its active descendants, in hierarchy order.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive) where T : Component
        {
            // This object's own components are always added, even when it is inactive. Without
            // includeInactive, Unity only returns components from active GameObjects, and that
            // includes this one.
            found.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children.ToArray())
                if (includeInactive || child.gameObject.activeSelf)
                    child.gameObject.Collect(found, includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                if (!behaviour.destroyed)
                    received |= Engine.Invoke(behaviour, methodName, value, true);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        /// <summary>The names from the root down, joined by '/'.</summary>
        public string Path
        {
            get { return transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name; }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(methodName, value, options); }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        /// <summary>No rotation or scale: a child sits at its parent's position plus its own offset.</summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (ReferenceEquals(value, parentTransform))
                    return;
                bool before = gameObject.activeInHierarchy;
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                else
                    Engine.roots.Remove(gameObject);
                // The local position is kept, so the world position moves with the new parent.
                // Unity's parent setter keeps the world position and recomputes the local one.
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
                else
                    Engine.roots.Add(gameObject);
                if (before != gameObject.activeInHierarchy)
                    Engine.ActivationChanged(gameObject, !before);
            }
        }

        /// <summary>
        /// A root transform has no parent here, so this throws a NullReferenceException, whereas
        /// Unity reorders the root objects.
        /// </summary>
        public void SetSiblingIndex(int index) { parentTransform.children.Remove(this); parentTransform.children.Insert(index, this); }

        /// <summary>The direct child of that name, active or not; a path "a/b" goes down level by level.</summary>
        public Transform FindChild(string childName)
        {
            Transform current = this;
            foreach (string part in childName.Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (current == null)
                    return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled)
                    return;
                isEnabled = value;
                if (this is MonoBehaviour && gameObject.activeInHierarchy && ((MonoBehaviour)this).awoken)
                    Engine.Invoke((MonoBehaviour)this, value ? "OnEnable" : "OnDisable", null, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public class Collider : Component
    {
        [SerializeField] bool isEnabled = true;
        public bool enabled { get { return isEnabled; } set { isEnabled = value; } }
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }
    }

    /// <summary>A camera looking straight down, with a 60 degree vertical field of view.</summary>
    public class Camera : Behaviour
    {
        const float fieldOfView = 60f;

        public static Camera main
        {
            // Any camera on an active object counts here, the first one registered, disabled ones
            // included. Unity returns the first enabled camera tagged MainCamera.
            get { return Engine.AllComponents<Camera>().FirstOrDefault(c => c.gameObject.activeInHierarchy); }
        }

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            float halfHeight = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
            float aspect = (float)Screen.width / Screen.height;
            float nx = (screenPoint.x / Screen.width - 0.5f) * 2f;
            float ny = (screenPoint.y / Screen.height - 0.5f) * 2f;
            // The ray starts at the camera's own position, while Unity's ScreenPointToRay starts
            // it on the camera's near clipping plane.
            return new Ray(transform.position, new Vector3(nx * halfHeight * aspect, -1f, ny * halfHeight));
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingOn;
        internal float resumeAt;
        internal int steppedFrame;
        internal bool done;
    }
}
