/*
 * Handles start-level input. It sets the current level, clears the completion flag and the undo
 * steps, and destroys the previous level and shape entities. It then builds the new level from its
 * sprite: every pixel unlike the empty color becomes a level tile, and pixels matching a start
 * color are grouped into shapes by color index. A second grouping with the solve colors forms the
 * hint. Initialize must run first so the color lists exist.
 */
using Entitas;
using Entitas.Unity;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Localizations;

public class StartLevelSystem : ReactiveSystem<InputEntity>, IInitializeSystem {

    readonly Contexts _contexts;

    private static SavegameService _savegameService => SavegameService.Instance;

    private readonly IGroup<GameEntity> _shapeEntities;

    private Color[] _shapeColors;

    /// <summary>
    /// The start list is the endless list without its last color.
    /// </summary>
    private List<LevelColors> _colorsStart;
    private List<LevelColors> _colorsEndless;

    public StartLevelSystem(Contexts contexts) : base(contexts.input) {
        _contexts = contexts;
        _shapeEntities = _contexts.game.GetGroup(GameMatcher.Shape);
    }

    protected override ICollector<InputEntity> GetTrigger(IContext<InputEntity> context) {
        return context.CreateCollector(InputMatcher.StartLevel);
    }

    public void Initialize()
    {
        _colorsEndless = _contexts.config.levelConfig.value.ShapeColors.ToList();
        _colorsStart = _colorsEndless.GetRange(0, _colorsEndless.Count-1);
    }

    protected override bool Filter(InputEntity entity) {
        return entity.hasStartLevel;
    }

    protected override void Execute(List<InputEntity> entities) {
        // Only the first collected request is used; others from the same pass are ignored.
        InputEntity entityWithNewLevel = entities.First();
        int level = entityWithNewLevel.startLevel.Value;
        bool isRestart = entityWithNewLevel.startLevel.IsRestart;

        _contexts.game.ReplaceCurrentLevel(level);
    
        _contexts.game.isLevelComplete = false;
        _contexts.game.ReplaceLevelSteps(new Stack<LevelStep>());

        CleanUpPreviousLevel();

        LoadLevel(level, isRestart);
    }

    private void LoadLevel(int level, bool isRestart)
    {
        // The saved highest level only ever grows here.
        if (SavegameService.Instance.HighestLevel < level)
        {
            SavegameService.Instance.HighestLevel = level;
        }

        List<LevelColors> colors = _colorsEndless.ToList();
        //If it's the first 150 levels, use the original color pattern
        if (level < 150)
        {
            colors = _colorsStart.ToList();
        }

        if (isRestart == false)
        {
            // Fresh starts from the configured level on shuffle the colors, and earlier levels
            // pass the level number to Shift. Restarts skip both and keep the stored order.
            if (level >= _contexts.config.level.MinLevelForRandomColor)
            {
                colors.Shuffle();
            }
            else
            {
                colors.Shift(level);
            }

            // Outside debug builds a fresh start clears the saved hint unlock for this level.
            if (!Debug.isDebugBuild)
                SavegameService.Instance.SetHintEnable(level, false);
            
        }
        else
        {
            TrackingService.Instance.TrackRetryLevel(level);            
        }

        

        _shapeColors = colors.Select(x => x.Start).ToArray();

        Color[] solvedShapeColors = colors.Select(x => x.Solve).ToArray();

        // Textures cycle: with 100 textures, level 105 uses texture 5.
        Sprite levelSprite = _contexts.config.level.LevelTextures[level % _contexts.config.level.LevelTextures.Length];

        HashSet<Vector2Int> levelPositions = GetLevelTiles(level, out var shapes, levelSprite, _shapeColors);

        // Only solvedShapes is kept; the tile set would match the first pass, since tiles depend
        // only on the empty color.
        GetLevelTiles(level, out var solvedShapes, levelSprite, solvedShapeColors);

        // Hint visibility comes from the saved unlock, which a fresh non-debug start has just
        // cleared.
        CreateLevel(levelPositions, solvedShapes).isShowHint = _savegameService.IsHintEnable(level);

        foreach (var shape in shapes)
        {
            CreateShape(shape.Key, shape.Value);
        }
    }

    private HashSet<Vector2Int> GetLevelTiles(int level, out Dictionary<int, HashSet<Vector2Int>> shapes, Sprite levelSprite, Color[] shapeColors)
    {
        var levelTiles = new HashSet<Vector2Int>();
        shapes = new Dictionary<int, HashSet<Vector2Int>>();

        Color emptyColor = _contexts.config.levelConfig.value.EmptyColor;
        var textureRect = levelSprite.textureRect;

        //Iterate over all pixels of the sprite and add them to their respective colors in the dictionary
        for (int x = 0; x < (int) textureRect.width; x++)
        {
            for (int y = 0; y < (int) textureRect.height; y++)
            {
                // Loop coordinates are local to the sprite rect and offset into the atlas texture
                // for sampling.
                Color pixel = levelSprite.texture.GetPixel(x + (int) textureRect.xMin, y + (int) textureRect.yMin);

                //Check if the pixel is part of the level
                if (!AreEqual(pixel, emptyColor))
                {
                    levelTiles.Add(new Vector2Int(x, y));
                }

                //Check to which shape the pixel belongs by comparing it's color to the shape colors
                var index = System.Array.FindIndex(shapeColors, c => AreEqual(c, pixel));

                //It should always find a valid index, but just in case it does not, we don't want it to crash because of this error
                if (index < 0)
                    continue;

                //Add the colored pixels to the respective shape position list
                if (shapes.ContainsKey(index))
                {
                    shapes[index].Add(new Vector2Int(x, y));
                }
                else
                {
                    //Shape didn't exist yet, create a new list entry
                    shapes.Add(index, new HashSet<Vector2Int>
                    {
                        new Vector2Int(x, y)
                    });
                }
            }
        }

        return levelTiles;
    }

    private bool AreEqual(Color colorA, Color colorB)
    {
        // Each channel must be within 0.1 and alpha is ignored, so (0.5, 0.5, 0.5) matches (0.55,
        // 0.45, 0.59).
        return Mathf.Abs(colorA.r - colorB.r) < 0.1f && Mathf.Abs(colorA.g - colorB.g) < 0.1f && Mathf.Abs(colorA.b - colorB.b) < 0.1f;
    }

    private void CleanUpPreviousLevel() {
        // The component is also removed at once, so the context's level-shape lookup does not find
        // two entities once the new level is created in this pass.
        if(_contexts.game.hasLevelShape) {
            _contexts.game.levelShapeEntity.isDestroyed = true;
            _contexts.game.levelShapeEntity.RemoveLevelShape();
        }
        // The new shapes are not created yet, so this group holds only the old ones.
        foreach (var entity in _shapeEntities) {
            entity.isDestroyed = true;
        }
    }

    private GameEntity CreateLevel(HashSet<Vector2Int> positions, Dictionary<int, HashSet<Vector2Int>> solvedShapes) {
        GameEntity entity = _contexts.game.CreateEntity();
        entity.AddLevelShape(positions);
        entity.AddAsset(nameof(AssetMap.LevelView));
        entity.AddHint(solvedShapes);
        return entity;
    }

    /// <summary>
    /// colorIndex is a position in the shape color list, not a color.
    /// </summary>
    private void CreateShape(int colorIndex, HashSet<Vector2Int> positions) {
        GameEntity entity = _contexts.game.CreateEntity();
        entity.AddShape(positions);
        entity.AddShapeColor(colorIndex);
        entity.AddAsset(nameof(AssetMap.ShapeView));
    }
}
