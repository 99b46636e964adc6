// Stand-in for the Entitas library: the code generator's attributes and the Entitas.Unity namespace.
using System;

namespace Entitas.CodeGeneration.Attributes
{
    /// <summary>Base of the generated context attributes (Game, Input, ...).</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Enum, AllowMultiple = true)]
    public class ContextAttribute : Attribute
    {
        public readonly string contextName;

        public ContextAttribute(string contextName) => this.contextName = contextName;
    }

    /// <summary>At most one entity of the context has the component; the context gets its members.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class UniqueAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class FlagPrefixAttribute : Attribute
    {
        public readonly string prefix;

        public FlagPrefixAttribute(string prefix) => this.prefix = prefix;
    }

    public enum EventTarget { Any, Self }

    public enum EventType { Added, Removed }

    /// <summary>Listeners are called by the event systems; lower priority runs first.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class EventAttribute : Attribute
    {
        public readonly EventTarget eventTarget;
        public readonly EventType eventType;
        public readonly int priority;

        public EventAttribute(EventTarget eventTarget, EventType eventType = EventType.Added, int priority = 0)
        {
            this.eventTarget = eventTarget;
            this.eventType = eventType;
            this.priority = priority;
        }
    }

    public enum CleanupMode { RemoveComponent, DestroyEntity }

    /// <summary>The cleanup systems remove the component or destroy its entity at the end of the frame.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CleanupAttribute : Attribute
    {
        public readonly CleanupMode cleanupMode;

        public CleanupAttribute(CleanupMode cleanupMode) => this.cleanupMode = cleanupMode;
    }
}

namespace Entitas.Unity
{
    internal static class NamespaceHolder { }
}
