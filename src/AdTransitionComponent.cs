using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique flag while an ad is about to show or showing.
/// </summary>
[App, Unique, Event(EventTarget.Any)]
public sealed class AdTransitionComponent : IComponent { }
