// Stand-in for the Unity engine: UnityEngine.GameObject and PrimitiveType.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// This stub defines only Quad. Unity's PrimitiveType also has Sphere, Capsule, Cylinder, Cube
    /// and Plane.
    /// </summary>
    public enum PrimitiveType
    {
        Quad
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        private readonly Transform _transform;
        private string _tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            _transform = new Transform();
            _transform._gameObject = this;
            _components.Add(_transform);
            Lifecycle.Objects.Add(this);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public string tag
        {
            get { return _tag; }
            // This stub accepts any string as a tag. Unity throws when the tag is not defined in
            // the tag manager.
            set { _tag = value; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || _destroyed)
                {
                    return false;
                }
                Transform parent = _transform._parent;
                return parent == null || parent._gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value || _destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (value)
            {
                if (!was)
                {
                    Lifecycle.ActivateTree(this);
                }
            }
            else if (was)
            {
                Lifecycle.DeactivateTree(this);
            }
        }

        /// <summary>
        /// This stub tries only an exact name match. In Unity, a name that contains a slash is
        /// taken as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Lifecycle.Objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// In this stub the primitive gets only a MeshRenderer. Unity also gives a quad a
        /// MeshFilter holding its mesh and a MeshCollider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            return go;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return _transform;
            }
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(require.m_Type0) == null)
                {
                    AddComponent(require.m_Type0);
                }
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            component._gameObject = this;
            _components.Add(component);
            if (activeInHierarchy)
            {
                Lifecycle.ActivateComponent(component);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in _components)
            {
                if (c is T match)
                {
                    return match;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in _components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in _components)
            {
                if (c is T match)
                {
                    results.Add(match);
                }
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result, true);
            return result.Count > 0 ? result[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var result = new List<T>();
            CollectInChildren(this, includeInactive, result, false);
            return result.ToArray();
        }

        private static bool CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return false;
            }
            foreach (Component c in go._components)
            {
                if (c is T match)
                {
                    result.Add(match);
                    if (firstOnly)
                    {
                        return true;
                    }
                }
            }
            foreach (Transform child in go._transform._children)
            {
                if (CollectInChildren(child._gameObject, includeInactive, result, firstOnly))
                {
                    return true;
                }
            }
            return false;
        }

        // Sends a message (e.g. OnTriggerEnter) to every enabled behaviour of this object while it is active.
        internal void Message(string methodName, object arg)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component c in _components.ToArray())
            {
                if (c is Behaviour b && !b._destroyed && activeInHierarchy)
                {
                    Lifecycle.SendMessage(b, methodName, arg);
                }
            }
        }
    }
}
