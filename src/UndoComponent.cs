using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Request to undo the last fold.
/// </summary>
[Input]
public sealed class UndoComponent : IComponent { }
