// Stand-in for the Entitas library: groups of matching entities and collectors of their changes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Entitas
{
    public enum GroupEvent : byte { Added, Removed, AddedOrRemoved }

    public delegate void GroupChanged<TEntity>(IGroup<TEntity> group, TEntity entity, int index, IComponent component)
        where TEntity : Entity;
    public delegate void GroupUpdated<TEntity>(IGroup<TEntity> group, TEntity entity, int index,
        IComponent previousComponent, IComponent newComponent) where TEntity : Entity;

    public interface IGroup<TEntity> : IEnumerable<TEntity> where TEntity : Entity
    {
        event GroupChanged<TEntity> OnEntityAdded;
        event GroupChanged<TEntity> OnEntityRemoved;
        event GroupUpdated<TEntity> OnEntityUpdated;
        int count { get; }
        TEntity[] GetEntities();
        List<TEntity> GetEntities(List<TEntity> buffer);
        TEntity GetSingleEntity();
    }

    /// <summary>
    /// The entities that match a matcher. A replaced component of a member raises Removed, Added
    /// and Updated, like Entitas. Enumerating walks a snapshot.
    /// </summary>
    public class Group<TEntity> : IGroup<TEntity> where TEntity : Entity
    {
        public event GroupChanged<TEntity> OnEntityAdded;
        public event GroupChanged<TEntity> OnEntityRemoved;
        public event GroupUpdated<TEntity> OnEntityUpdated;

        private readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        private TEntity[] _entitiesCache;

        public Group(IMatcher<TEntity> matcher) => this.matcher = matcher;

        public IMatcher<TEntity> matcher { get; }
        public int count => _entities.Count;

        public TEntity[] GetEntities() => _entitiesCache ??= _entities.ToArray();

        public List<TEntity> GetEntities(List<TEntity> buffer)
        {
            buffer.Clear();
            buffer.AddRange(_entities);
            return buffer;
        }

        /// <summary>The only member, or null when empty; more than one is an error.</summary>
        public TEntity GetSingleEntity()
        {
            if (_entities.Count > 1)
                throw new EntitasException("Cannot get the single entity of a group with " + _entities.Count + " entities.");
            return _entities.FirstOrDefault();
        }

        public void HandleEntitySilently(TEntity entity)
        {
            if (matcher.Matches(entity) && _entities.Add(entity))
                _entitiesCache = null;
        }

        public void HandleEntity(TEntity entity, int index, IComponent component)
        {
            if (matcher.Matches(entity))
            {
                if (!_entities.Add(entity))
                    return;
                _entitiesCache = null;
                OnEntityAdded?.Invoke(this, entity, index, component);
            }
            else if (_entities.Remove(entity))
            {
                _entitiesCache = null;
                OnEntityRemoved?.Invoke(this, entity, index, component);
            }
        }

        public void UpdateEntity(TEntity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            if (!_entities.Contains(entity))
                return;
            OnEntityRemoved?.Invoke(this, entity, index, previousComponent);
            OnEntityAdded?.Invoke(this, entity, index, newComponent);
            OnEntityUpdated?.Invoke(this, entity, index, previousComponent, newComponent);
        }

        /// <summary>
        /// Entitas enumerates the group's live set, so adding or removing members inside a foreach
        /// throws there; this stub walks the cached array instead.
        /// </summary>
        public IEnumerator<TEntity> GetEnumerator() => ((IEnumerable<TEntity>)GetEntities()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface ICollector<TEntity> where TEntity : Entity
    {
        int count { get; }
        HashSet<TEntity> collectedEntities { get; }
        void ClearCollectedEntities();
    }

    /// <summary>Gathers the entities that its groups report as added, removed or both.</summary>
    public class Collector<TEntity> : ICollector<TEntity> where TEntity : Entity
    {
        /// <summary>
        /// The two arrays are paired by position and their lengths are never compared, while
        /// Entitas throws on a mismatch. Handlers are attached at once and there is no Deactivate
        /// to detach them. Collected entities are not retained.
        /// </summary>
        public Collector(IGroup<TEntity>[] groups, GroupEvent[] groupEvents)
        {
            for (var i = 0; i < groups.Length; i++)
            {
                if (groupEvents[i] != GroupEvent.Removed)
                    groups[i].OnEntityAdded += Collect;
                if (groupEvents[i] != GroupEvent.Added)
                    groups[i].OnEntityRemoved += Collect;
            }
        }

        public HashSet<TEntity> collectedEntities { get; } = new HashSet<TEntity>();
        public int count => collectedEntities.Count;

        public void ClearCollectedEntities() => collectedEntities.Clear();

        private void Collect(IGroup<TEntity> group, TEntity entity, int index, IComponent component) =>
            collectedEntities.Add(entity);
    }
}
