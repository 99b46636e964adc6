using Entitas;
using Entitas.CodeGeneration.Attributes;

/// <summary>
/// Unique flag set when no shape can fold any more and the level is not complete.
/// </summary>
[Game, Unique]
public sealed class LevelFailedComponent : IComponent { }
