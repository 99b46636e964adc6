using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// The board's cells, on the level entity. Its view hears them through the self event.
/// </summary>
[Game, Unique, Event(EventTarget.Self)]
public sealed class LevelShapeComponent : IComponent
{
    public HashSet<Vector2Int> Tiles;
}
