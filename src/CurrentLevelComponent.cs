using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Index of the level being played. Any-listeners hear each new level.
/// </summary>
[Game, Unique, Event(EventTarget.Any)]
public sealed class CurrentLevelComponent : IComponent
{
    public int Value;
}
