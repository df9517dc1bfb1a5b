// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour (Unity engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _template;
        internal int _layer;

        public string tag = "Untagged";
        public bool isStatic;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        // A template (a loaded prefab) is not in the scene: it gets no messages and is found by no search.
        internal GameObject(string name, bool template)
        {
            this.name = name;
            _template = template;
            Transform transform = new Transform();
            transform._gameObject = this;
            _components.Add(transform);
            if (!template)
            {
                EngineLoop._objects.Add(this);
            }
        }

        public Transform transform { get { return (Transform)_components[0]; } }
        public GameObject gameObject { get { return this; } }

        public int layer { get { return _layer; } set { _layer = value; } }

        public bool activeSelf { get { return _activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = transform._parent;
                return _activeSelf && !_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
            }
        }

        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            if (_activeSelf == value)
            {
                return;
            }
            bool before = activeInHierarchy;
            _activeSelf = value;
            EngineLoop.ActiveChanged(this, before);
        }

        public Component AddComponent(Type componentType)
        {
            Component component = AddComponentQuietly(componentType);
            if (component is Transform)
            {
                return component;
            }
            EngineLoop.Awaken(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        // Adds without Awake (the scene loader and the prefab loader fill fields first).
        internal Component AddComponentQuietly(Type componentType)
        {
            if (componentType == typeof(Transform))
            {
                return transform;
            }
            Component component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            return component;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component component in _components)
            {
                if (type.IsInstanceOfType(component) && !component._destroyed)
                {
                    return component;
                }
            }
            return null;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            Component found = GetComponent(typeof(T));
            if (found != null)
            {
                return (T)(object)found;
            }
            foreach (Transform child in transform._children)
            {
                T inChild = child.gameObject.GetComponentInChildren<T>();
                if (inChild != null)
                {
                    return inChild;
                }
            }
            return default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            Collect(found, includeInactive);
            return found.ToArray();
        }

        private void Collect<T>(List<T> found, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            foreach (Component component in _components)
            {
                if (component is T && !component._destroyed)
                {
                    found.Add((T)(object)component);
                }
            }
            foreach (Transform child in transform._children)
            {
                child.gameObject.Collect(found, includeInactive);
            }
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }

        public void SendMessage(string methodName)
        {
            EngineLoop.SendMessage(this, methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            EngineLoop.SendMessage(this, methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            EngineLoop.SendMessage(this, methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            EngineLoop.SendMessage(this, methodName, value, options);
        }

        // Finds an active object by name, or by path "A/B" (a leading "/" anchors at a root).
        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop._objects.ToArray())
            {
                if (go != null && go.activeInHierarchy && EngineLoop.PathMatches(go, name))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        internal bool _awoken;
        internal bool _started;
        internal bool _enableSent;

        public GameObject gameObject { get { return _gameObject; } }
        public Transform transform { get { return _gameObject != null ? _gameObject.transform : null; } }

        public string tag { get { return _gameObject.tag; } set { _gameObject.tag = value; } }

        public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
        public T GetComponent<T>() { return _gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return _gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return _gameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

        public Animation animation { get { return _gameObject.animation; } }
        public AudioSource audio { get { return _gameObject.audio; } }
        public Rigidbody rigidbody { get { return _gameObject.rigidbody; } }
        public Rigidbody2D rigidbody2D { get { return _gameObject.rigidbody2D; } }
        public Camera camera { get { return _gameObject.camera; } }
        public Collider collider { get { return _gameObject.collider; } }
        public Renderer renderer { get { return _gameObject.renderer; } }

        public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { _gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { _gameObject.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { _gameObject.SendMessage(methodName, value, options); }

        // Per-frame work of an engine component (animation and audio time).
        internal virtual void EngineTick(float deltaTime)
        {
        }

        // Instantiate: engine components copy their whole state; script components their serialized fields.
        internal virtual void CopyStateFrom(Component from, Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace == "UnityEngine" && t.Assembly == typeof(Component).Assembly;
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (engine ? !field.IsInitOnly : Cloner.IsSerialized(field))
                    {
                        field.SetValue(this, Cloner.CopyValue(field.GetValue(from), map));
                    }
                }
            }
            Behaviour behaviour = this as Behaviour;
            if (behaviour != null)
            {
                behaviour._enabled = ((Behaviour)from)._enabled;
            }
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    EngineLoop.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine);
        }

        public void StopAllCoroutines()
        {
            EngineLoop.StopCoroutines(this);
        }
    }
}
