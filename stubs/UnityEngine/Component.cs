// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour, Transform and RectTransform (world = parent TRS * local).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject _gameObject;

        public GameObject gameObject => _gameObject;
        public Transform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }

        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>Turning a live behaviour off or on sends OnDisable/OnEnable.</summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                Engine.Sync(this);
            }
        }

    }

    /// <summary>Receives Awake, OnEnable, Start, Update, OnDisable and OnDestroy from the Engine.</summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool _awoken, _onEnabled, _started;
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        /// <summary>
        /// Multiplies scales axis by axis and ignores rotation, while Unity's lossyScale also
        /// accounts for rotated parents, so results can differ under rotated, non-uniformly scaled
        /// parents.
        /// </summary>
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Transform parent { get => _parent; set => SetParent(value); }
        public Transform GetChild(int index) => _children[index];

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, point);
            return _parent == null ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(localRotation) * ((_parent == null ? point : _parent.InverseTransformPoint(point)) - localPosition);
            return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
        }

        /// <summary>With worldPositionStays the world position, rotation and (axis-wise) scale are kept.</summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Reparent(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = parent == null ? scale : new Vector3(scale.x / parent.lossyScale.x, scale.y / parent.lossyScale.y, scale.z / parent.lossyScale.z);
            }
            Engine.Sync(gameObject);
        }

        internal void Reparent(Transform parent)
        {
            _parent?._children.Remove(this);
            _parent = parent;
            parent?._children.Add(this);
        }

        public void SetAsLastSibling()
        {
            // A root object keeps its place here, while Unity also reorders roots among the
            // scene's top-level objects.
            _parent?._children.Remove(this);
            _parent?._children.Add(this);
        }

        public void Rotate(Vector3 eulers) => localRotation *= Quaternion.Euler(eulers);

        /// <summary>Child by name, or by a path of names ("Panel/Button"); inactive children too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t?._children.Find(c => c.name == part);
            }
            return t;
        }

        /// <summary>Takes over the values, parent slot and children of the Transform it replaces.</summary>
        internal void Adopt(Transform old)
        {
            (localPosition, localRotation, localScale, _parent) = (old.localPosition, old.localRotation, old.localScale, old._parent);
            if (_parent != null)
            {
                _parent._children[_parent._children.IndexOf(old)] = this;
            }
            _children.AddRange(old._children);
            _children.ForEach(c => c._parent = this);
        }
    }

    /// <summary>UI transform; anchoredPosition is the local x/y (anchors at the parent's pivot).</summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
