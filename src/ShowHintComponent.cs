using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Flag on the level entity while the hint is shown. Self and any listeners hear it set; any
/// listeners also hear it unset.
/// </summary>
[Game, Event(EventTarget.Self), Event(EventTarget.Any), Event(EventTarget.Any, EventType.Removed)]
public sealed class ShowHintComponent : IComponent { }
