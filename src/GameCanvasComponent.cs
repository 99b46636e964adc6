/*
 * Data-free Entitas marker component; [Unique] allows only one entity to carry it.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Unique]
public sealed class GameCanvasComponent : IComponent
{
}
