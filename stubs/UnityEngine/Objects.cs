// Stand-in for the Unity engine, not the engine: objects, components, transforms and the frame loop
// that the scripts in src/ call, plus Host, through which the start and the tests play Unity's part.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only null gives false here, whereas Unity also gives false for a destroyed object.
        /// </summary>
        public static implicit operator bool(Object o) => o is not null;

        /// <summary>
        /// Copies no children, and the clones get Awake only at the next Host.Frame. Unity copies
        /// the whole hierarchy and wakes the clones during Instantiate.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static T FindFirstObjectByType<T>() where T : Object => Host.All<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.objects.Add(this);
        }

        /// <summary>
        /// Awake waits for the next Host.Frame here; Unity calls it inside AddComponent on an
        /// active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public static GameObject Find(string name) => Host.objects.Find(o => o.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Host.objects.Find(o => o.tag == tag);
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class MonoBehaviour : Component { }

    public class SerializeField : Attribute { }

    public class Transform : Component
    {
        private Vector3 worldPosition;
        private Transform parent;
        private readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Setting rotation or localScale here moves no child, unlike in Unity.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        // Children keep their offset: moving a transform moves everything under it.
        public Vector3 position
        {
            get => worldPosition;
            set
            {
                foreach (var child in children) child.position += value - worldPosition;
                worldPosition = value;
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public Vector3 up => rotation * Vector3.up;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// worldPositionStays is ignored and world positions always stay. A null parent throws
        /// here, whereas Unity unparents.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            parent?.children.Remove(this);
            parent = p;
            p.children.Add(this);
        }

        /// <summary>
        /// Uses only this transform's own rotation and scale, not those of its parents as Unity
        /// does.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - worldPosition);
            return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here; Unity measures each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>The host's side: the scene's objects, the keyboard, and one frame of the player loop.</summary>
    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();

        internal static IEnumerable<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>();

        public static void Reset()
        {
            objects.Clear();
            keys.Clear();
            lastKeys.Clear();
            Mouse.current = new Mouse();
        }

        /// <summary>Awake and OnEnable for new behaviours, then Start, FixedUpdate, the physics step and Update.</summary>
        public static void Frame()
        {
            var behaviours = All<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
                Send(b, "OnEnable");
            }
            foreach (var b in behaviours.Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            behaviours.ForEach(b => Send(b, "FixedUpdate"));
            Physics.Step();
            behaviours.ForEach(b => Send(b, "Update"));

            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            var mouse = Mouse.current;
            mouse.leftButton.wasPressed = mouse.leftButton.isPressed;
            mouse.rightButton.wasPressed = mouse.rightButton.isPressed;
            mouse.scroll.value = Vector2.zero;
        }

        internal static void Send(object behaviour, string message, params object[] args) =>
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, args);

        internal static void Send(GameObject target, string message, params object[] args) =>
            target.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, message, args));
    }
}
