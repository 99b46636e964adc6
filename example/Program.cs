// The host's part, as Unity would play it: creates the GameController object, ticks frames and turns
// a player's typed actions (tap, swipe, wait) into the engine's input events; show prints the screen.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

/// <summary>
/// Each command also advances time, so everything the engine does between commands shows up at the
/// next show.
/// </summary>
public static class Program
{
    /// <summary>
    /// Each tick advances one thirtieth of a second. Run(1f) makes about 30 ticks, and float
    /// rounding of the running total can add one more.
    /// </summary>
    private const float _frame = 1f / 30f;
    /// <summary>
    /// Any line that does not fit one of these forms, or that fails to parse, prints this text.
    /// </summary>
    private const string _usage = "commands: tap NAME | tap X Y | swipe X Y DIRECTION | wait SECONDS | show | quit";

    public static void Main()
    {
        // Adding GameController runs its Awake. Awake sets up the contexts, the configs, the
        // canvas and the systems before the first tick.
        var controller = new GameObject("GameController", typeof(GameController));
        // One second of frames runs before the first screen is printed, so the start-up systems
        // have run by then.
        Run(1f);
        Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped, so "tap   3 4" gives three words. A blank line gives
            // none and is skipped without running frames.
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                switch (words[0])
                {
                    // This case matches only when exactly two integers follow the word. So "tap 3"
                    // and "tap Play" fall through to the name case below.
                    case "tap" when words.Length == 3 && int.TryParse(words[1], out var x) && int.TryParse(words[2], out var y):
                        Send(ShapeAt(x, y), new PointerEventData(), ExecuteEvents.pointerClickHandler);
                        break;
                    case "tap":
                        // The words are joined again with single spaces, so a name that contains
                        // spaces still matches.
                        var name = string.Join(" ", words.Skip(1));
                        // A GameObject name wins first. Otherwise the last TextMeshPro text equal
                        // to the name is used. Send walks up from that text's object, so a click
                        // on a label reaches the button that holds it.
                        var target = GameObject.Find(name)
                            ?? Object.FindObjectsOfType<TextMeshProUGUI>().LastOrDefault(t => t.text == name)?.gameObject;
                        Send(target, new PointerEventData(), ExecuteEvents.pointerClickHandler);
                        break;
                    case "swipe":
                        // The direction name is parsed ignoring case. A missing or unknown name
                        // throws an exception that the catch below turns into the usage text. The
                        // direction's vector becomes the drag delta of a begin-drag on the shape
                        // at X Y.
                        var direction = Enum.Parse<FoldDirection>(words[3], true).ToVector2();
                        Send(ShapeAt(int.Parse(words[1]), int.Parse(words[2])), new PointerEventData { delta = direction },
                            ExecuteEvents.beginDragHandler);
                        break;
                    case "wait":
                        // The invariant culture makes "0.5" parse with a dot whatever the
                        // machine's locale is.
                        Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        Object.Destroy(controller);
                        return;
                    default:
                        Console.WriteLine(_usage);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException or IndexOutOfRangeException or ArgumentException)
            {
                // Only bad numbers, missing words and unknown enum names are caught here. Any
                // other exception ends the program.
                Console.WriteLine(_usage);
            }
            // After every non-empty command, including one that failed, 1.5 seconds of frames run
            // before the next line is read.
            Run(1.5f);
        }
        // Reached when input ends. The controller is then destroyed just as "quit" destroys it.
        Object.Destroy(controller);
    }

    /// <summary>
    /// Runs whole frames of _frame until the elapsed total reaches the given seconds. A value of
    /// zero or less runs none.
    /// </summary>
    private static void Run(float seconds)
    {
        for (var t = 0f; t < seconds; t += _frame)
            Engine.Tick(_frame);
    }

    private static void Send<T>(GameObject target, PointerEventData data, ExecuteEvents.EventFunction<T> handler)
        where T : IEventSystemHandler
    {
        // ExecuteHierarchy returns null when no object from the target up through its parents
        // handles the event. In that case, or when there is no target, "nothing there" is printed.
        if (target == null || ExecuteEvents.ExecuteHierarchy(target, data, handler) == null)
            Console.WriteLine("nothing there");
    }

    /// <summary>
    /// Finds the first shape entity that is not flagged Destroyed, has a view and covers cell (x,
    /// y). It returns that view's object, or null when the cell is empty.
    /// </summary>
    private static GameObject ShapeAt(int x, int y)
    {
        return Contexts.sharedInstance.game.GetEntities(GameMatcher.Shape)
            .FirstOrDefault(e => !e.isDestroyed && e.hasView && e.shape.Tiles.Contains(new Vector2Int(x, y)))?.view.Value.gameObject;
    }

    /// <summary>
    /// Prints the open views, the texts on screen and the board: a letter per shape, '.' an empty cell.
    /// </summary>
    private static void Show()
    {
        // Views are listed by object name. "(Clone)", which Unity adds to instantiated objects, is
        // stripped, and repeats are removed.
        var game = Contexts.sharedInstance.game;
        var views = game.GetEntities(GameMatcher.Asset).Where(e => e.hasView && !e.isDestroyed)
            .Select(e => e.view.Value.name.Replace("(Clone)", "")).Distinct();
        Console.WriteLine("views: " + string.Join(", ", views));
        // An in-game button whose IsEnabled is false is printed with "(off)" after its name.
        Console.WriteLine("buttons: " + string.Join(", ", Object.FindObjectsOfType<UiButton>()
            .Select(b => b is UiInGameButton { IsEnabled: false } ? b.name + " (off)" : b.name)));
        var texts = Object.FindObjectsOfType<TextMeshProUGUI>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t));
        Console.WriteLine("texts: " + string.Join(" | ", texts));
        // The fold is printed only while the Finger object exists. It is read from the config
        // steps by the current tutorial level and step.
        if (game.isTutorial && game.hasTutorialStep && GameObject.Find("Finger") != null)
            Console.WriteLine("tutorial finger: swipe " + Contexts.sharedInstance.config.game
                .TutorialSteps[game.tutorialStep.Level].Folds[game.tutorialStep.Step]);
        // On screens without a level, such as menus, only the views, buttons and texts are
        // printed.
        if (!game.hasLevelShape)
            return;
        var shapes = game.GetEntities(GameMatcher.Shape).Where(e => !e.isDestroyed).ToArray();
        var board = game.levelShape.Tiles;
        // Rows print from the highest board y down to 0 and columns from 0 to the highest x. The
        // grid always starts at the origin, whatever the board's lowest cell is.
        for (var y = board.Max(t => t.y); y >= 0; y--)
        {
            var row = Enumerable.Range(0, board.Max(t => t.x) + 1).Select(x =>
            {
                var cell = new Vector2Int(x, y);
                var shape = shapes.FirstOrDefault(e => e.shape.Tiles.Contains(cell));
                // A covered cell shows 'A' plus the shape's colour index, so colour 2 prints 'C'.
                // An empty board cell shows '.', and a cell outside the board shows a space.
                return shape != null ? (char) ('A' + shape.shapeColor.Value) : board.Contains(cell) ? '.' : ' ';
            });
            Console.WriteLine($"{y} {string.Concat(row)}");
        }
        // The footer shows each column's last digit, so column 12 prints as 2, under the
        // two-character row prefix.
        Console.WriteLine("  " + string.Concat(Enumerable.Range(0, board.Max(t => t.x) + 1).Select(x => x % 10)));
    }
}
