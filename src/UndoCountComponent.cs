using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Undos the player has left.
/// </summary>
[Game, Unique, Event(EventTarget.Any)]
public sealed class UndoCountComponent : IComponent
{
    public int Value;
}
