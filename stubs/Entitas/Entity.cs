// Stand-in for the Entitas library: components and entities with their change events.
using System;
using System.Linq;

namespace Entitas
{
    public interface IComponent { }

    public delegate void EntityComponentChanged(Entity entity, int index, IComponent component);
    public delegate void EntityComponentReplaced(Entity entity, int index, IComponent previousComponent, IComponent newComponent);
    public delegate void EntityEvent(Entity entity);

    public class EntitasException : Exception
    {
        public EntitasException(string message) : base(message) { }
    }

    /// <summary>
    /// Holds one component per index. Replacing raises OnComponentReplaced (even with the same
    /// instance); Destroy removes every component, so groups and collectors see the removals.
    /// </summary>
    public class Entity
    {
        public event EntityComponentChanged OnComponentAdded;
        public event EntityComponentChanged OnComponentRemoved;
        public event EntityComponentReplaced OnComponentReplaced;
        public event EntityEvent OnDestroyEntity;

        private IComponent[] _components;

        public int creationIndex { get; private set; }
        public int totalComponents => _components.Length;
        public bool isEnabled { get; private set; }

        internal void Initialize(int creationIndex, int totalComponents)
        {
            this.creationIndex = creationIndex;
            _components = new IComponent[totalComponents];
            isEnabled = true;
        }

        public void AddComponent(int index, IComponent component)
        {
            CheckEnabled("add a component to");
            if (HasComponent(index))
                throw new EntitasException("Cannot add component " + index + " to " + this + ": it already has one.");
            _components[index] = component;
            OnComponentAdded?.Invoke(this, index, component);
        }

        public void ReplaceComponent(int index, IComponent component)
        {
            CheckEnabled("replace a component of");
            if (HasComponent(index))
                Replace(index, component);
            else if (component != null)
                AddComponent(index, component);
        }

        public void RemoveComponent(int index)
        {
            CheckEnabled("remove a component from");
            if (!HasComponent(index))
                throw new EntitasException("Cannot remove component " + index + " from " + this + ": it has none.");
            Replace(index, null);
        }

        public IComponent GetComponent(int index) => _components[index]
            ?? throw new EntitasException("Cannot get component " + index + " from " + this + ": it has none.");

        public IComponent[] GetComponents() => _components.Where(c => c != null).ToArray();

        public bool HasComponent(int index) => _components[index] != null;

        public bool HasComponents(int[] indices) => indices.All(HasComponent);

        public bool HasAnyComponent(int[] indices) => indices.Any(HasComponent);

        public void Destroy()
        {
            CheckEnabled("destroy");
            isEnabled = false;
            // Components are removed here before OnDestroyEntity is raised, so the owning context
            // still lists the entity during the group removals. Entitas raises OnDestroyEntity
            // first, and its context takes the entity out before removing the components.
            for (var i = 0; i < _components.Length; i++)
                if (_components[i] != null)
                    Replace(i, null);
            OnDestroyEntity?.Invoke(this);
            OnComponentAdded = null;
            OnComponentRemoved = null;
            OnComponentReplaced = null;
            OnDestroyEntity = null;
        }

        /// <summary>Entity_index(components); a component that overrides ToString names itself.</summary>
        public override string ToString() => "Entity_" + creationIndex + "(" + string.Join(", ", GetComponents().Select(c =>
            c.GetType().GetMethod("ToString").DeclaringType == c.GetType() ? c.ToString() : c.GetType().Name.Replace("Component", ""))) + ")";

        private void Replace(int index, IComponent replacement)
        {
            var previous = _components[index];
            _components[index] = replacement;
            if (replacement == null)
                OnComponentRemoved?.Invoke(this, index, previous);
            else
                OnComponentReplaced?.Invoke(this, index, previous, replacement);
        }

        private void CheckEnabled(string action)
        {
            if (!isEnabled)
                throw new EntitasException("Cannot " + action + " " + this + ": it is destroyed.");
        }
    }
}
