// Stand-in for the Entitas library: contexts that create entities and keep their groups up to date.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Entitas
{
    public interface IContext<TEntity> where TEntity : Entity
    {
        int totalComponents { get; }
        int count { get; }
        TEntity CreateEntity();
        TEntity[] GetEntities();
        TEntity[] GetEntities(IMatcher<TEntity> matcher);
        IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher);
        void DestroyAllEntities();
    }

    public class Context<TEntity> : IContext<TEntity> where TEntity : Entity
    {
        private readonly Func<TEntity> _entityFactory;
        private readonly HashSet<TEntity> _entities = new HashSet<TEntity>();
        private readonly Dictionary<IMatcher<TEntity>, Group<TEntity>> _groups = new Dictionary<IMatcher<TEntity>, Group<TEntity>>();
        private readonly List<Group<TEntity>>[] _groupsForIndex;
        private TEntity[] _entitiesCache;
        private int _creationIndex;

        public Context(int totalComponents, Func<TEntity> entityFactory)
        {
            this.totalComponents = totalComponents;
            _entityFactory = entityFactory;
            _groupsForIndex = new List<Group<TEntity>>[totalComponents];
        }

        public int totalComponents { get; }
        public int count => _entities.Count;

        public TEntity CreateEntity()
        {
            // Each call takes a fresh object from the factory. Entitas instead reuses destroyed
            // entities from a pool and counts retains on them, so in this stub a reference to a
            // destroyed entity never turns into a new entity.
            var entity = _entityFactory();
            entity.Initialize(_creationIndex++, totalComponents);
            _entities.Add(entity);
            _entitiesCache = null;
            entity.OnComponentAdded += UpdateGroups;
            entity.OnComponentRemoved += UpdateGroups;
            entity.OnComponentReplaced += UpdateGroups;
            entity.OnDestroyEntity += e =>
            {
                _entities.Remove((TEntity)e);
                _entitiesCache = null;
            };
            return entity;
        }

        public TEntity[] GetEntities() => _entitiesCache ??= _entities.ToArray();

        /// <summary>The entities of the matcher's group (an extension method in Entitas).</summary>
        public TEntity[] GetEntities(IMatcher<TEntity> matcher) => GetGroup(matcher).GetEntities();

        public void DestroyAllEntities()
        {
            foreach (var entity in GetEntities())
                entity.Destroy();
        }

        /// <summary>
        /// One group per matcher (matchers with the same indices are equal), filled with the
        /// matching entities and kept up to date.
        /// </summary>
        public IGroup<TEntity> GetGroup(IMatcher<TEntity> matcher)
        {
            if (_groups.TryGetValue(matcher, out var group))
                return group;
            group = new Group<TEntity>(matcher);
            foreach (var entity in _entities)
                group.HandleEntitySilently(entity);
            _groups.Add(matcher, group);
            foreach (var index in matcher.indices)
                (_groupsForIndex[index] ??= new List<Group<TEntity>>()).Add(group);
            return group;
        }

        private void UpdateGroups(Entity entity, int index, IComponent component)
        {
            if (_groupsForIndex[index] != null)
                foreach (var group in _groupsForIndex[index])
                    group.HandleEntity((TEntity)entity, index, component);
        }

        private void UpdateGroups(Entity entity, int index, IComponent previousComponent, IComponent newComponent)
        {
            if (_groupsForIndex[index] != null)
                foreach (var group in _groupsForIndex[index])
                    group.UpdateEntity((TEntity)entity, index, previousComponent, newComponent);
        }
    }

    public static class ContextExtension
    {
        /// <summary>Collects the entities that enter a group of the matcher (added or replaced).</summary>
        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher)
            where TEntity : Entity => context.CreateCollector(matcher.Added());

        public static ICollector<TEntity> CreateCollector<TEntity>(this IContext<TEntity> context,
            params TriggerOnEvent<TEntity>[] triggers) where TEntity : Entity =>
            new Collector<TEntity>(triggers.Select(t => context.GetGroup(t.matcher)).ToArray(),
                triggers.Select(t => t.groupEvent).ToArray());
    }
}
