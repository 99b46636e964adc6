// Stand-in for the Entitas library: system interfaces, Systems/Feature and ReactiveSystem.
using System.Collections.Generic;

namespace Entitas
{
    public interface ISystem { }
    public interface IInitializeSystem : ISystem { void Initialize(); }
    public interface IExecuteSystem : ISystem { void Execute(); }
    public interface ICleanupSystem : ISystem { void Cleanup(); }
    public interface ITearDownSystem : ISystem { void TearDown(); }

    /// <summary>Runs its systems' phases in the order they were added.</summary>
    public class Systems : IInitializeSystem, IExecuteSystem, ICleanupSystem, ITearDownSystem
    {
        private readonly List<IInitializeSystem> _initializeSystems = new List<IInitializeSystem>();
        private readonly List<IExecuteSystem> _executeSystems = new List<IExecuteSystem>();
        private readonly List<ICleanupSystem> _cleanupSystems = new List<ICleanupSystem>();
        private readonly List<ITearDownSystem> _tearDownSystems = new List<ITearDownSystem>();

        public virtual Systems Add(ISystem system)
        {
            if (system is IInitializeSystem initializeSystem)
                _initializeSystems.Add(initializeSystem);
            if (system is IExecuteSystem executeSystem)
                _executeSystems.Add(executeSystem);
            if (system is ICleanupSystem cleanupSystem)
                _cleanupSystems.Add(cleanupSystem);
            if (system is ITearDownSystem tearDownSystem)
                _tearDownSystems.Add(tearDownSystem);
            return this;
        }

        public virtual void Initialize() => _initializeSystems.ForEach(s => s.Initialize());
        public virtual void Execute() => _executeSystems.ForEach(s => s.Execute());
        public virtual void Cleanup() => _cleanupSystems.ForEach(s => s.Cleanup());
        public virtual void TearDown() => _tearDownSystems.ForEach(s => s.TearDown());
    }

    /// <summary>
    /// Executes only when its collector gathered entities: those passing Filter are handed to
    /// Execute(List) and the collector is cleared.
    /// </summary>
    public abstract class ReactiveSystem<TEntity> : IExecuteSystem where TEntity : Entity
    {
        private readonly ICollector<TEntity> _collector;
        private readonly List<TEntity> _buffer = new List<TEntity>();

        /// <summary>
        /// Unlike the Entitas class, this ReactiveSystem has no Activate, Deactivate or Clear, so
        /// its collector keeps gathering for its whole life. Entities in the buffer are not
        /// retained during Execute.
        /// </summary>
        protected ReactiveSystem(IContext<TEntity> context) => _collector = GetTrigger(context);

        protected ReactiveSystem(ICollector<TEntity> collector) => _collector = collector;

        protected abstract ICollector<TEntity> GetTrigger(IContext<TEntity> context);
        protected abstract bool Filter(TEntity entity);
        protected abstract void Execute(List<TEntity> entities);

        public void Execute()
        {
            if (_collector.count == 0)
                return;
            foreach (var entity in _collector.collectedEntities)
                if (Filter(entity))
                    _buffer.Add(entity);
            _collector.ClearCollectedEntities();
            if (_buffer.Count == 0)
                return;
            try
            {
                Execute(_buffer);
            }
            finally
            {
                _buffer.Clear();
            }
        }
    }
}

/// <summary>A named group of systems; Entitas declares it outside its namespace.</summary>
public class Feature : Entitas.Systems
{
    public Feature() { }
    public Feature(string name) { }
}
