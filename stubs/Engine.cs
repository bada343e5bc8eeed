// Stands in for the Unity engine: its objects, components and frame loop, with only the members
// that src/ calls and what the example needs to build and drive a scene. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part: Load builds a scene as a scene file would, so no Awake runs until it is
    /// built; Frame runs Start, FixedUpdate and Update on every shown, enabled behaviour, calling
    /// them by name, then the delayed Destroys that are due.
    /// </summary>
    public static class Engine
    {
        public static readonly List<string> sounds = new List<string>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object target, float due)> destroying = new List<(Object target, float due)>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static bool loading;

        public static void Load(Action build)
        {
            foreach (Component component in components.ToArray())
            {
                component.gameObject.Remove();
            }
            destroying.Clear();
            pressed.Clear();
            sounds.Clear();
            loading = true;
            build();
            loading = false;
            Refresh();
        }

        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static bool IsPressed(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            // FixedUpdate runs exactly once per frame here, with fixedDeltaTime equal to
            // deltaTime, unlike Unity, which runs it zero or more times a frame on its own fixed
            // step.
            Time.fixedDeltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (string method in new[] { "Start", "FixedUpdate", "Update" })
            {
                foreach (Behaviour behaviour in components.OfType<Behaviour>().ToArray())
                {
                    // Start runs once, before the behaviour's first FixedUpdate and Update.
                    if (!behaviour.isActiveAndEnabled || behaviour.started != (method != "Start"))
                    {
                        continue;
                    }
                    behaviour.started = true;
                    Call(behaviour, method);
                }
            }
            foreach ((Object target, float due) entry in destroying.Where(entry => entry.due <= Time.time).ToArray())
            {
                destroying.Remove(entry);
                entry.target.Remove();
            }
            pressed.Clear();
        }

        /// <summary>
        /// Awake once and OnEnable each time a component's object comes to be shown.
        /// </summary>
        internal static void Refresh()
        {
            if (loading)
            {
                return;
            }
            foreach (Component component in components.ToArray())
            {
                if (!component.gameObject.activeInHierarchy)
                {
                    component.live = false;
                    continue;
                }
                if (!component.awake)
                {
                    component.awake = true;
                    Call(component, "Awake");
                }
                if (component is Behaviour behaviour && behaviour.enabled && !behaviour.live)
                {
                    behaviour.live = true;
                    Call(behaviour, "OnEnable");
                }
            }
        }

        internal static void Call(Component target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                ?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        /// <summary>
        /// This stub copies only the object's own components, as member-wise copies, and not its
        /// children, unlike Unity's Instantiate, which clones the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            return original.Copy();
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.destroying.Add((obj, Time.time + t));
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }

        // As in the engine, a destroyed object compares equal to null.
        private static bool Alive(Object obj)
        {
            return (object)obj != null && !obj.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (!Alive(a) && !Alive(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && this != null && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Refresh();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
            Engine.Refresh();
        }

        /// <summary>
        /// A copy with copies of this object's components; the copy's Transform is its own.
        /// </summary>
        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name + "(Clone)") { activeSelf = activeSelf };
            foreach (Component component in components.Where(component => !(component is Transform)))
            {
                copy.Attach(component.Clone());
            }
            return copy;
        }

        internal override void Remove()
        {
            if (destroyed)
            {
                return;
            }
            base.Remove();
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
            transform.parent = null;
            foreach (Component component in components)
            {
                component.Remove();
                Engine.components.Remove(component);
            }
        }
    }

    public class Component : Object
    {
        internal bool awake;
        internal bool live;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal Component Clone()
        {
            Component copy = (Component)MemberwiseClone();
            copy.awake = copy.live = copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                // This stub never calls OnDisable, here or when an object is deactivated, nor
                // OnDestroy on removal; Unity calls both.
                _enabled = value;
                live &= value;
                Engine.Refresh();
            }
        }

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; }
        public int childCount => children.Count;

        public Transform parent
        {
            get { return _parent; }
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
                Engine.Refresh();
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public enum KeyCode
    {
        Return,
        KeypadEnter
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.IsPressed(key);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable in this stub; in Unity, Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// This stub only raises quitting, and the frame loop goes on; in a Unity player, Quit ends
        /// the application.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
