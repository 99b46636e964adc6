/*
 * Unique flag marking the entity of the currently shown main-menu canvas.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Unique]
public sealed class MainMenuComponent : IComponent { }
