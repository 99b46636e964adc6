/*
 * Unique pause flag that raises global events when it is added and when it is removed.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;
using UnityEngine.EventSystems;

[Unique]
[Event(EventTarget.Any)]
[Event(EventTarget.Any, EventType.Removed)]
public sealed class PauseComponent : IComponent
{ }
