/*
 * Checks that the event systems deliver a per-entity shape event, an any-entity current level
 * event and a tutorial-removed event to listeners added on entities. The test class itself is the
 * listener and records what it hears, in order.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventTests : IShapeListener, IAnyCurrentLevelListener, IAnyTutorialRemovedListener
{
    /// <summary>
    /// Each heard event is appended as text, so both content and call order can be compared.
    /// </summary>
    private readonly List<string> _heard = new List<string>();

    public void OnShape(GameEntity entity, HashSet<Vector2Int> tiles) => _heard.Add("shape " + tiles.Count);
    public void OnAnyCurrentLevel(GameEntity entity, int value) => _heard.Add("level " + value);
    public void OnAnyTutorialRemoved(GameEntity entity) => _heard.Add("tutorial removed");

    [Fact]
    public void SelfAnyAndRemovedEventsReachTheirListenersWhenTheEventSystemsRun()
    {
        var contexts = new Contexts();
        var events = new EventSystems(contexts);
        var shape = contexts.game.CreateEntity();
        shape.AddShapeListener(this);
        shape.AddShape(new HashSet<Vector2Int> { Vector2Int.zero });
        contexts.game.CreateEntity().AddAnyCurrentLevelListener(this);
        contexts.game.CreateEntity().AddAnyTutorialRemovedListener(this);
        contexts.game.ReplaceCurrentLevel(2);
        contexts.game.isTutorial = true;
        // Adding components and setting flags calls no listener; nothing is heard until the event
        // systems execute.
        Assert.Empty(_heard);

        events.Execute();
        Assert.Equal(new[] { "level 2", "shape 1" }, _heard);

        shape.ReplaceShape(new HashSet<Vector2Int> { Vector2Int.zero, Vector2Int.one });
        contexts.game.isTutorial = false;
        events.Execute();
        // The second Execute delivers only the changes since the first: level 2 is not heard
        // again, and clearing isTutorial gives the removed event.
        Assert.Equal(new[] { "level 2", "shape 1", "shape 2", "tutorial removed" }, _heard);
    }
}
