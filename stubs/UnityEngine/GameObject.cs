// Stand-in for UnityEngine.GameObject: components, activation and lookup among live scene objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>In the scene (made by code or Instantiate), as opposed to a prefab template loaded by Resources.</summary>
        internal bool _live;
        private Transform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components) : this(typeof(Transform), name)
        {
            _live = true;
            Engine._objects.Add(this);
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(Type transformType, string name)
        {
            this.name = name;
            Attach((Component)Activator.CreateInstance(transformType, true));
        }

        public Transform transform => _transform;
        public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
        internal bool IsOn => _live && !_destroyed && activeInHierarchy;

        /// <summary>First active object in the scene with this name.</summary>
        public static GameObject Find(string name) => Engine._objects.Find(go => go.name == name && go.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf != value)
            {
                _activeSelf = value;
                Engine.Sync(this);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds required components first; a Transform type replaces the object's Transform.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(r.m_Type0) == null)
                {
                    AddComponent(r.m_Type0);
                }
            }
            Component c = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Sync(c);
            return c;
        }

        internal Component Attach(Component c)
        {
            c._gameObject = this;
            if (c is Transform t)
            {
                if (_transform != null)
                {
                    t.Adopt(_transform);
                    _components.Remove(_transform);
                }
                _components.Insert(0, _transform = t);
            }
            else
            {
                _components.Add(c);
            }
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => _components.Find(type.IsInstanceOfType);
    }
}
