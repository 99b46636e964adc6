using System;
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using EventType = Entitas.CodeGeneration.Attributes.EventType;

// What Entitas' code generator writes, by hand in a compact form: the contexts, their attributes,
// the event and cleanup features, and the shared bodies of the generated members.

public partial class Contexts
{
    private static Contexts _sharedInstance;

    /// <summary>Created on first use; a test may set a fresh instance.</summary>
    public static Contexts sharedInstance { get => _sharedInstance ??= new Contexts(); set => _sharedInstance = value; }

    public GameContext game { get; set; } = new GameContext();
    public InputContext input { get; set; } = new InputContext();
    public AppContext app { get; set; } = new AppContext();
    public ConfigContext config { get; set; } = new ConfigContext();
    public AudioContext audio { get; set; } = new AudioContext();
}

public sealed class GameAttribute : ContextAttribute { public GameAttribute() : base("Game") { } }
public sealed class InputAttribute : ContextAttribute { public InputAttribute() : base("Input") { } }
public sealed class AppAttribute : ContextAttribute { public AppAttribute() : base("App") { } }
public sealed class ConfigAttribute : ContextAttribute { public ConfigAttribute() : base("Config") { } }
public sealed class AudioAttribute : ContextAttribute { public AudioAttribute() : base("Audio") { } }

/// <summary>
/// The event systems of every context that has events; the game ones last, so a view that an app or
/// config listener flags Destroyed hears it in the same frame.
/// </summary>
public sealed class EventSystems : Feature
{
    public EventSystems(Contexts contexts)
    {
        Add(new AppEventSystems(contexts));
        Add(new ConfigEventSystems(contexts));
        Add(new GameEventSystems(contexts));
    }
}

/// <summary>The [Cleanup(CleanupMode.DestroyEntity)] components: their entities are destroyed at cleanup.</summary>
public sealed class CleanupSystems : Feature
{
    public CleanupSystems(Contexts contexts)
    {
        Add(new DestroyEntityCleanupSystem<GameEntity>(contexts.game, GameMatcher.CloseAllPopups));
        Add(new DestroyEntityCleanupSystem<InputEntity>(contexts.input, InputMatcher.StartLevel));
    }
}

public sealed class DestroyEntityCleanupSystem<TEntity> : ICleanupSystem where TEntity : Entity
{
    private readonly IGroup<TEntity> _group;
    private readonly List<TEntity> _buffer = new List<TEntity>();

    public DestroyEntityCleanupSystem(IContext<TEntity> context, IMatcher<TEntity> matcher) => _group = context.GetGroup(matcher);

    public void Cleanup() => _group.GetEntities(_buffer).ForEach(e => e.Destroy());
}

/// <summary>The listeners of one event, held on an entity (Self) or on a listener entity (Any).</summary>
public sealed class ListenerComponent<TListener> : IComponent
{
    public List<TListener> value;

    public override string ToString() => typeof(TListener).Name.Substring(1);
}

/// <summary>
/// A context's event systems, added in the order of the [Event] priorities (lower first, then by
/// component name), as Entitas orders them.
/// </summary>
public abstract class EventSystemsFeature<TEntity> : Feature where TEntity : Entity
{
    private readonly IContext<TEntity> _context;

    protected EventSystemsFeature(IContext<TEntity> context) => _context = context;

    protected void Event<TComponent, TListener>(int index, int listenerIndex, EventTarget target, EventType type,
        Action<TListener, TEntity, TComponent> call) where TComponent : class, IComponent =>
        Add(new EventSystem<TEntity, TComponent, TListener>(_context, index, listenerIndex, target, type, call));
}

/// <summary>
/// One event: collects the entities whose component was added or replaced (or removed), and when
/// executed calls the listeners held by the entity itself (Self) or by every entity of the listener
/// group (Any), with the component as it was when the system began.
/// </summary>
public sealed class EventSystem<TEntity, TComponent, TListener> : ReactiveSystem<TEntity>
    where TEntity : Entity where TComponent : class, IComponent
{
    private readonly int _index;
    private readonly int _listenerIndex;
    private readonly bool _removed;
    private readonly IGroup<TEntity> _listeners;
    private readonly Action<TListener, TEntity, TComponent> _call;
    private readonly List<TEntity> _entityBuffer = new List<TEntity>();
    private readonly List<TListener> _listenerBuffer = new List<TListener>();

    public EventSystem(IContext<TEntity> context, int index, int listenerIndex, EventTarget target, EventType type,
        Action<TListener, TEntity, TComponent> call) : base(context.CreateCollector(new TriggerOnEvent<TEntity>(
        Matcher<TEntity>.AllOf(index), type == EventType.Added ? GroupEvent.Added : GroupEvent.Removed)))
    {
        _index = index;
        _listenerIndex = listenerIndex;
        _removed = type == EventType.Removed;
        _call = call;
        if (target == EventTarget.Any)
            _listeners = context.GetGroup(Matcher<TEntity>.AllOf(listenerIndex));
    }

    protected override ICollector<TEntity> GetTrigger(IContext<TEntity> context) => null;

    protected override bool Filter(TEntity entity) =>
        entity.HasComponent(_index) != _removed && (_listeners != null || entity.HasComponent(_listenerIndex));

    protected override void Execute(List<TEntity> entities)
    {
        foreach (var entity in entities)
        {
            var component = _removed ? null : (TComponent)entity.GetComponent(_index);
            if (_listeners == null)
                Call(entity, entity, component);
            else
                foreach (var holder in _listeners.GetEntities(_entityBuffer))
                    Call(holder, entity, component);
        }
    }

    private void Call(TEntity holder, TEntity entity, TComponent component)
    {
        _listenerBuffer.Clear();
        _listenerBuffer.AddRange(((ListenerComponent<TListener>)holder.GetComponent(_listenerIndex)).value);
        foreach (var listener in _listenerBuffer)
            _call(listener, entity, component);
    }
}

/// <summary>Shared bodies of the generated entity and context members.</summary>
public static class GeneratedMembers
{
    /// <summary>Sets or unsets a flag; all entities share one instance of the flag component.</summary>
    public static void SetFlag<TComponent>(this Entity entity, int index, bool value) where TComponent : IComponent, new()
    {
        if (value == entity.HasComponent(index))
            return;
        if (value)
            entity.AddComponent(index, Flag<TComponent>.Instance);
        else
            entity.RemoveComponent(index);
    }

    /// <summary>The entity with the unique component, or null.</summary>
    public static TEntity Unique<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher) where TEntity : Entity =>
        context.GetGroup(matcher).GetSingleEntity();

    /// <summary>A new entity with the unique component; an error if one exists.</summary>
    public static TEntity SetUnique<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher, Action<TEntity> add)
        where TEntity : Entity
    {
        if (context.Unique(matcher) != null)
            throw new EntitasException("Could not set a unique component: " + context.Unique(matcher) + " already has it.");
        var entity = context.CreateEntity();
        add(entity);
        return entity;
    }

    public static void ReplaceUnique<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher, Action<TEntity> replace)
        where TEntity : Entity => replace(context.Unique(matcher) ?? context.CreateEntity());

    /// <summary>Set creates an entity with the unique flag, unset destroys that entity.</summary>
    public static void SetUniqueFlag<TEntity>(this IContext<TEntity> context, IMatcher<TEntity> matcher, bool value, Action<TEntity> set)
        where TEntity : Entity
    {
        var entity = context.Unique(matcher);
        if (value == (entity != null))
            return;
        if (value)
            set(context.CreateEntity());
        else
            entity.Destroy();
    }

    public static void AddListener<TListener>(this Entity entity, int index, TListener listener)
    {
        var listeners = entity.HasComponent(index) ? ((ListenerComponent<TListener>)entity.GetComponent(index)).value : new List<TListener>();
        listeners.Add(listener);
        entity.ReplaceComponent(index, new ListenerComponent<TListener> { value = listeners });
    }

    private static class Flag<TComponent> where TComponent : new()
    {
        public static readonly TComponent Instance = new TComponent();
    }
}
