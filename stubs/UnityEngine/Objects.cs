// A stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>
        /// Destruction takes effect at once here, whereas Unity delays the actual destruction until
        /// after the current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.Destroy();
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                component.Refresh();
            }
        }

        // The object leaves its scene for the one that no scene load unloads
        public static void DontDestroyOnLoad(Object target)
        {
            var gameObject = target as GameObject ?? (target as Component)?.gameObject;
            // This moves any object's own scene, but a child still takes its parent's scene; Unity
            // accepts only root objects and warns for others.
            gameObject.rootScene = SceneManager.dontDestroyOnLoad;
        }

        // A destroyed object compares equal to null, as in Unity
        static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.destroyed;
        public static implicit operator bool(Object obj) => !IsNull(obj);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || IsNull(a) && IsNull(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal Scene rootScene;

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public Scene scene => transform.parent == null ? rootScene : transform.parent.gameObject.scene;

        // A new object goes into the scene being built, else into the active scene
        public GameObject(string name)
        {
            this.name = name;
            rootScene = SceneManager.building ?? SceneManager.GetActiveScene();
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        // Sends Awake, OnEnable and OnDisable where the hierarchy's state has changed
        internal void Refresh()
        {
            foreach (var component in components.ToArray())
            {
                component.Refresh();
            }
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Refresh();
            }
        }

        internal void Destroy()
        {
            foreach (var child in transform.children.ToArray())
            {
                child.gameObject.Destroy();
            }
            destroyed = true;
            components.ForEach(component => component.destroyed = true);
            all.Remove(this);
            Refresh();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Adding a component sends nothing itself, whereas Unity calls Awake, and OnEnable
            // when the object is active, before AddComponent returns.
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Calls the method on every script of the object, as a UI event does
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (var behaviour in GetComponents<MonoBehaviour>())
            {
                received |= behaviour.Send(methodName);
            }
            if (!received)
            {
                Debug.LogError($"SendMessage {methodName} has no receiver!");
            }
        }

        public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        /// <summary>
        /// A tag that no object carries gives an empty array here, whereas Unity throws for a tag
        /// that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => all.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>()
        {
            var own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (var child in transform.children)
            {
                var found = child.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal virtual void Refresh()
        {
        }

        // The engine's own work on the component each frame
        internal virtual void Tick()
        {
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                Refresh();
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // Setting the parent keeps the local position and rotation
        public Transform parent
        {
            get => parentTransform;
            // Unity's parent setter keeps the world position, but here the local position stays,
            // so the object moves with its new parent; nothing stops a transform from becoming its
            // own ancestor.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Positions here ignore localScale, whereas Unity's include the parents' scale.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Vector3 right => rotation * new Vector3(1, 0, 0);

        public Transform Find(string name) => children.Find(child => child.gameObject.name == name);

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}
