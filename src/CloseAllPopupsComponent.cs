/*
 * Unique game flag that asks every open popup to close; its entity is destroyed at cleanup.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Unique, Game]
[Event(EventTarget.Any)]
[Cleanup(CleanupMode.DestroyEntity)]
public sealed class CloseAllPopupsComponent : IComponent
{
}
