using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Flag while something loads behind the loading screen; any-listeners hear it unset.
/// </summary>
[App, Event(EventTarget.Any, EventType.Removed)]
public sealed class AsyncLoadingComponent : IComponent { }
