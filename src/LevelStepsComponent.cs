using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// The folds made in this level, newest on top, for undo.
/// </summary>
[Game, Unique, Event(EventTarget.Any)]
public sealed class LevelStepsComponent : IComponent
{
    public Stack<LevelStep> Value;
}
