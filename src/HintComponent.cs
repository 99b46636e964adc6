using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine;

/// <summary>
/// The solved cells of each shape, keyed by shape colour index.
/// </summary>
[Game]
public sealed class HintComponent : IComponent
{
    public Dictionary<int, HashSet<Vector2Int>> Value;
}
