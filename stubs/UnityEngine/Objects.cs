// Stand-in for the Unity engine: the objects of a scene, with only the members that the game's
// scripts and its host call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Takes a GameObject out of play. The stand-in keeps no scene, so this deactivates it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            ((GameObject)obj).SetActive(false);
        }

        /// <summary>
        /// Copies a GameObject with its transform and its components' field values.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return ((GameObject)original).Clone();
        }

        internal Object Copy()
        {
            return (Object)MemberwiseClone();
        }
    }

    public class GameObject : Object
    {
        private bool m_active = true;
        private List<Component> m_components = new List<Component>();

        public Transform transform = new Transform();

        public GameObject(string name)
        {
            this.name = name;
        }

        public bool active { get { return m_active; } set { SetActive(value); } }

        /// <summary>
        /// Activating an object runs Awake on those of its components that have not run it yet.
        /// </summary>
        public void SetActive(bool value)
        {
            m_active = value;
            if (value)
            {
                foreach (Component component in m_components.ToArray())
                {
                    Awake(component);
                }
            }
        }

        /// <summary>
        /// The host's: adds a component, whose constructor runs here, as Unity does.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        /// <summary>
        /// The host's: calls the method of that name, with the value if it takes one, on every
        /// component that has it. This is how the host calls Start, Update and OnTriggerEnter2D.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component component in m_components.ToArray())
            {
                Call(component, methodName, value);
            }
        }

        private static void Call(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name);
            copy.m_active = m_active;
            copy.transform = (Transform)transform.Copy();
            foreach (Component component in m_components)
            {
                copy.Attach((Component)component.Copy());
            }
            return copy;
        }

        private void Attach(Component component)
        {
            component.gameObject = this;
            component.m_awake = false;
            m_components.Add(component);
            if (m_active)
            {
                Awake(component);
            }
        }

        private void Awake(Component component)
        {
            if (!component.m_awake)
            {
                component.m_awake = true;
                Call(component, "Awake", null);
            }
        }
    }

    public class Transform : Object
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1.0f, 1.0f, 1.0f);
        public Quaternion rotation;

        public void Rotate(Vector3 axis, float angle)
        {
            rotation.eulerAngles += axis * angle;
        }
    }

    public class Component : Object
    {
        internal bool m_awake;

        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }
    }

    public class MonoBehaviour : Component
    {
    }

    public class Camera : Component
    {
        public float orthographicSize;

        /// <summary>
        /// Width over height of the host's screen, 1920x1080.
        /// </summary>
        public float aspect { get { return 1920.0f / 1080.0f; } }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Stands in for the speaker: writes the clip that it plays to the console.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;

        public void Play()
        {
            System.Console.WriteLine("AudioSource plays " + clip.name);
        }
    }

    public class Collider2D : Component
    {
    }
}
