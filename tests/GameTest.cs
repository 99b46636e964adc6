// Test helper: starts the game as the host does, in a fresh engine and contexts with its own save
// folder, and plays frames, taps and swipes.
using System;
using System.IO;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private const float _frame = 1f / 30f;
    private readonly string _dataDir = Path.Combine(Path.GetTempPath(), "fold-test-" + Guid.NewGuid().ToString("N"));

    protected static GameContext Game => Contexts.sharedInstance.game;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", _dataDir);
        AdNetwork.HasAd = true;
        Billing.ApprovePurchasesForTest(false);
        Launch();
    }

    /// <summary>
    /// Starts the game afresh, as a restart of the app does: saved progress stays.
    /// </summary>
    protected void Launch()
    {
        DOTween.KillAll();
        Engine.Reset();
        Contexts.sharedInstance = new Contexts();
        new GameObject("GameController", typeof(GameController));
        Run(1);
    }

    protected static void Run(float seconds)
    {
        for (var t = 0f; t < seconds; t += _frame)
            Engine.Tick(_frame);
    }

    /// <summary>
    /// Taps the active object with that name, or the topmost one showing that text, then lets 1.5 s pass.
    /// </summary>
    protected static void Tap(string name, float seconds = 1.5f)
    {
        var target = GameObject.Find(name)
            ?? Object.FindObjectsOfType<TextMeshProUGUI>().Last(t => t.text == name).gameObject;
        ExecuteEvents.ExecuteHierarchy(target, new PointerEventData(), ExecuteEvents.pointerClickHandler);
        Run(seconds);
    }

    protected static void TapShape(int x, int y)
    {
        ExecuteEvents.Execute(ShapeAt(x, y).view.Value.gameObject, new PointerEventData(), ExecuteEvents.pointerClickHandler);
        Run(0.5f);
    }

    protected static GameEntity ShapeAt(int x, int y)
    {
        return Game.GetEntities(GameMatcher.Shape).Single(e => !e.isDestroyed && e.shape.Tiles.Contains(new Vector2Int(x, y)));
    }

    protected static void Swipe(int x, int y, FoldDirection direction, float seconds = 1)
    {
        ExecuteEvents.Execute(ShapeAt(x, y).view.Value.gameObject,
            new PointerEventData { delta = direction.ToVector2() }, ExecuteEvents.beginDragHandler);
        Run(seconds);
    }

    /// <summary>
    /// Opens the level selector from the main menu (pausing first in a level) and taps the level's
    /// number.
    /// </summary>
    protected static void PlayLevel(int level)
    {
        if (!IsOpen("MainMenu"))
            Tap("Pause");
        Tap("Levels");
        Tap((level + 1).ToString());
    }

    /// <summary>
    /// Unlocks the levels up to highestLevel as saved progress and restarts the game.
    /// </summary>
    protected void Unlock(int highestLevel)
    {
        SavegameService.Instance.HighestLevel = highestLevel;
        Launch();
    }

    protected static bool IsOpen(string view) => GameObject.Find(view + "(Clone)") != null;

    protected static string[] Texts() => Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => t.text).ToArray();

    public void Dispose()
    {
        DOTween.KillAll();
        Engine.Reset();
        if (Directory.Exists(_dataDir))
            Directory.Delete(_dataDir, true);
    }
}
