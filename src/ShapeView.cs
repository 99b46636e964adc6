/*
 * Draws one game entity's shape as a set of triangle tile objects and animates the changes to it.
 * Link subscribes the view to the entity's events and replays its current shape and colour.
 * OnShape then compares the grid positions with the existing tiles, creating, keeping or folding
 * away tile objects. Folds, failed folds and tutorial hints run as DOTween animations around a
 * temporary pivot object. All real tiles share one MaterialPropertyBlock, which is set on every
 * tile again whenever the colour changes, and drags and clicks write a Fold component and the
 * selection flag back onto the entity.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Entitas;
using UnityEngine;
using UnityEngine.EventSystems;

public class ShapeView : UnityView, IShapeListener, IShapeColorListener, IBeginDragHandler, IDragHandler,
    IPointerClickHandler, ISelectedShapeListener, ISelectedShapeRemovedListener, IFoldFailListener,
    IShapeCompleteListener, IAnyTutorialStepListener, IAnyLevelCompleteListener
{
    [SerializeField]
    private ShapeTileView _tilePrefab;

    [SerializeField]
    private AnimationCurve _animationCurve;

    /// <summary>
    /// Holds the live tiles, keyed by grid position. OnShape keeps the keys equal to the entity's
    /// shape tiles, and Tiles returns this same dictionary object.
    /// </summary>
    private readonly Dictionary<Vector2Int, ShapeTileView> _tiles = new Dictionary<Vector2Int, ShapeTileView>();

    /// <summary>
    /// Holds the translucent tutorial hint tiles, kept apart from _tiles so that colour updates and
    /// shape changes never touch them. The set is rebuilt on each tutorial step and cleared when a
    /// level completes.
    /// </summary>
    private readonly Dictionary<Vector2Int, ShapeTileView> _tutorialTiles =
        new Dictionary<Vector2Int, ShapeTileView>();

    private readonly RectInt? _bounds = null;

    /// <summary>
    /// Shared by all real tiles. After a colour is changed on it, the block must be set on each
    /// renderer again, as UpdateColor and OnShapeComplete do.
    /// </summary>
    private MaterialPropertyBlock _mpb;
    /// <summary>
    /// Kept so OnShape can finish a running fold before it rebuilds the tiles.
    /// </summary>
    private Tweener _foldTween;
    private Tween _foldTutorialTween;
    private Sequence _shakeSequence;
    private Sequence _failFoldSequence;

    public Dictionary<Vector2Int, ShapeTileView> Tiles => _tiles;

    private new void Awake()
    {
        // Creates the shared block that every tile creation and colour update reads.
        _mpb = new MaterialPropertyBlock();
    }

    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);

        // The listeners are registered first. The two replays below then draw the state the entity
        // already has, so a view linked to an existing entity shows its shape and colour at once.
        // Shape goes before colour because UpdateColor only colours tiles already in _tiles.
        _linkedEntity.AddShapeListener(this);
        _linkedEntity.AddShapeColorListener(this);
        _linkedEntity.AddFoldFailListener(this);
        _linkedEntity.AddSelectedShapeListener(this);
        _linkedEntity.AddSelectedShapeRemovedListener(this);
        _linkedEntity.AddShapeCompleteListener(this);
        _linkedEntity.AddAnyTutorialStepListener(this);
        _linkedEntity.AddAnyLevelCompleteListener(this);

        if (_linkedEntity.hasShape)
        {
            OnShape(_linkedEntity, _linkedEntity.shape.Tiles);
        }

        if (_linkedEntity.hasShapeColor)
        {
            OnShapeColor(_linkedEntity, _linkedEntity.shapeColor.Value);
        }
    }

    public void OnShape(GameEntity entity, HashSet<Vector2Int> tiles)
    {
        // Kill(true) completes a tween before killing it. A fold in progress therefore runs its
        // OnComplete, which reparents tiles and destroys its pivot, before the tiles are compared
        // again.
        _shakeSequence?.Kill(true);
        _foldTween?.Kill(true);
        _failFoldSequence?.Kill(true);

        // The view is placed at the mean of the grid positions and keeps its own z. For example,
        // tiles (0,0), (2,0) and (1,3) sum to (3,3), which puts the view at (1,1).
        Vector2 centroid = Vector2.zero;
        foreach (Vector2Int tile in tiles)
        {
            centroid += tile;
        }

        centroid /= tiles.Count;
        transform.position = ((Vector3) centroid).SetZ(transform.position.z);

        Vector2 triangleMultiplier = _contexts.config.game.TrianglePositionMultiplier;
        var movedTiles = new Dictionary<Vector2Int, ShapeTileView>();
        // Tiles whose positions left the shape are moved into movedTiles. ToArray takes a snapshot
        // of the keys so _tiles can be changed inside the loop.
        foreach (Vector2Int pos in _tiles.Keys.ToArray())
        {
            if (!tiles.Contains(pos))
            {
                ShapeTileView tile = _tiles[pos];
                movedTiles.Add(pos, tile);
                _tiles.Remove(pos);
                SetViewPos(tile);
                // An odd x+y marks a triangle pointing the other way, so that tile is turned 180
                // degrees: (2,3) flips and (1,1) does not. The world position is the grid position
                // scaled by TrianglePositionMultiplier.
                bool flip = (pos.x + pos.y) % 2 != 0;
                tile.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, flip ? 180 : 0);
                tile.transform.position = new Vector3(pos.x * triangleMultiplier.x,
                    pos.y * triangleMultiplier.y, transform.position.z);
            }
        }

        var newTiles = new Dictionary<Vector2Int, ShapeTileView>();
        foreach (Vector2Int pos in tiles)
        {
            // A position already drawn keeps its tile object. Only new positions get an instance,
            // and those are collected in newTiles for the fold-in animation.
            if (!_tiles.TryGetValue(pos, out ShapeTileView tile))
            {
                tile = Instantiate(_tilePrefab, transform);
                tile.Renderer.SetPropertyBlock(_mpb);
                _tiles.Add(pos, tile);
                newTiles.Add(pos, tile);
            }

            bool flip = (pos.x + pos.y) % 2 != 0;
            tile.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, flip ? 180 : 0);
            tile.transform.position = new Vector3(pos.x * triangleMultiplier.x,
                pos.y * triangleMultiplier.y, transform.position.z);
        }

        // With Folded, the new tiles swing in and stay. With Unfolded, the removed tiles swing
        // away and are destroyed along with the fold pivot. Otherwise the removed tiles are
        // destroyed at once.
        if (_linkedEntity.hasFolded)
        {
            FoldAnimation(newTiles, _linkedEntity.folded.FoldingPoint, _linkedEntity.folded.Direction, true);
        }
        else if (_linkedEntity.hasUnfolded)
        {
            FoldAnimation(movedTiles, _linkedEntity.unfolded.FoldingPoint, _linkedEntity.unfolded.Direction, false);
        }
        else
        {
            foreach (var pair in movedTiles)
            {
                Destroy(pair.Value.gameObject);
            }
        }
    }

    private void SetViewPos(ShapeTileView tile)
    {
    }

    private void FoldAnimation(Dictionary<Vector2Int, ShapeTileView> newTiles, Vector2 foldPoint,
        FoldDirection direction, bool isFold)
    {
        // The pivot sits on the fold point and is turned about z by the direction's angle, so the
        // fold edge lines up with its local x axis. Rotating the child "Fold" about x then flips
        // the tiles over that edge.
        GameObject foldParent = new GameObject("FoldParent");
        foldParent.transform.position = new Vector3(foldPoint.x, foldPoint.y, 0.5f);
        foldParent.transform.SetParent(transform);
        foldParent.transform.localRotation = Quaternion.Euler(0, 0, -direction.ToAngle360());
        GameObject fold = new GameObject("Fold");
        fold.transform.SetParent(foldParent.transform, false);

        foreach (var v in newTiles.Values)
        {
            // SetParent keeps each tile's world position by default, so the tiles do not jump when
            // reparented.
            v.transform.SetParent(fold.transform);
        }

        AudioEntity sweepSound = _contexts.audio.CreateEntity();
        sweepSound.AddAudio(_contexts.config.audio.Sweep);
        sweepSound.AddVolume(0.3f);

        _contexts.app.CreateEntity().AddTapticImpactFeedback(ImpactFeedback.Light);

        // Folding in starts flipped at -180 degrees and opens to 0. Unfolding runs the other way.
        // Both take 0.5 s and use _animationCurve.
        fold.transform.localRotation = Quaternion.Euler(isFold ? -180 : 0, 0, 0);
        _foldTween = fold.transform.DOLocalRotateQuaternion(Quaternion.Euler(isFold ? 0 : -180, 0, 0), 0.5f)
            .SetEase(_animationCurve)
            .OnComplete(() =>
            {
                // Only folded-in tiles are moved back under the view. Unfolded tiles stay under
                // the pivot and are destroyed with it by Destroy(foldParent).
                if (isFold)
                {
                    foreach (ShapeTileView v in newTiles.Values)
                    {
                        v.transform.SetParent(transform);
                        v.ParticleSystem.Emit(5);
                    }
                }

                _contexts.app.mainCamera.Value.transform.DOShakePosition(0.3f, 0.050f, 10, 90);

                AudioEntity impactSound = _contexts.audio.CreateEntity();
                impactSound.AddAudio(_contexts.config.audio.Impact);
                impactSound.AddVolume(1);

                _contexts.app.CreateEntity().AddTapticImpactFeedback(ImpactFeedback.Medium);

                Destroy(foldParent);
            })
            .Play();
    }

    public void OnShapeColor(GameEntity entity, int value)
    {
        UpdateColor();
    }

    public void OnSelectedShape(GameEntity entity)
    {
        UpdateColor();
    }

    public void OnSelectedShapeRemoved(GameEntity entity)
    {
        UpdateColor();
    }

    private void UpdateColor()
    {
        // Uses the classic palette below level 150 and ShapeColors otherwise. The index wraps, so
        // shapeColor 7 with 5 colours picks entry 2. The entity must have shapeColor.
        var colors = _contexts.config.view.ShapeColors;
        if (_contexts.game.currentLevel.Value < 150)
        {
            colors = _contexts.config.view.ClassicShapeColors;
        }

        var color = colors[_linkedEntity.shapeColor.Value % colors.Length];

        _mpb.SetColor("_Color", color);
        foreach (ShapeTileView tile in _tiles.Values)
        {
            tile.Renderer.SetPropertyBlock(_mpb);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // In the tutorial, only a drag in the direction expected for the current step becomes a
        // fold. The shape is selected either way.
        if (_contexts.game.isTutorial)
        {
            TutorialDrag(eventData);
        }
        else
        {
            NormalDrag(eventData);
        }

        SetAsSelectedTile();
    }

    private void TutorialDrag(PointerEventData eventData)
    {
        TutorialStepComponent step = _contexts.game.tutorialStep;
        if (eventData.delta.ToDirection() == _contexts.config.game.TutorialSteps[step.Level].Folds[step.Step])
        {
            _linkedEntity.ReplaceFold(eventData.delta);
        }
    }

    private void NormalDrag(PointerEventData eventData)
    {
        _linkedEntity.ReplaceFold(eventData.delta);
    }

    /// <summary>
    /// Left empty on purpose: Unity's event system only starts a drag, and so only calls
    /// OnBeginDrag, on objects that implement IDragHandler.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        SetAsSelectedTile();
    }

    private void SetAsSelectedTile()
    {
        // Keeps a single selected shape by clearing the previous one first. If this entity already
        // holds the flag, the flag is cleared and then set again.
        if (_contexts.game.isSelectedShape)
        {
            _contexts.game.selectedShapeEntity.isSelectedShape = false;
        }

        _linkedEntity.isSelectedShape = true;
    }

    public void OnFoldFail(GameEntity entity, Vector2 foldingPoint,
        HashSet<Vector2Int> foldedTiles, FoldDirection direction)
    {
        // Builds throwaway tiles where the failed fold would have put them, placed the same way as
        // in OnShape. These tiles are never added to _tiles.
        Vector2 triangleMultiplier = _contexts.config.game.TrianglePositionMultiplier;
        var newTiles = new HashSet<ShapeTileView>();
        foreach (Vector2Int pos in foldedTiles)
        {
            ShapeTileView tile = Instantiate(_tilePrefab, transform);
            tile.Renderer.SetPropertyBlock(_mpb);
            newTiles.Add(tile);
            bool flip = (pos.x + pos.y) % 2 != 0;
            tile.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, flip ? 180 : 0);
            tile.transform.position = new Vector3(pos.x * triangleMultiplier.x,
                pos.y * triangleMultiplier.y, transform.position.z);
        }

        FoldFailAnimation(newTiles, foldingPoint, direction);
    }

    private void FoldFailAnimation(HashSet<ShapeTileView> newTiles, Vector2 foldPoint, FoldDirection direction)
    {
        GameObject foldParent = new GameObject("FoldParent");
        foldParent.transform.position = new Vector3(foldPoint.x, foldPoint.y, 0.5f);
        foldParent.transform.SetParent(transform);
        foldParent.transform.localRotation = Quaternion.Euler(0, 0, -direction.ToAngle360());
        GameObject foldGO = new GameObject("Fold");
        foldGO.transform.SetParent(foldParent.transform, false);

        foreach (var v in newTiles)
        {
            v.transform.SetParent(foldGO.transform);
        }

        // Starts flipped, lifts to -90 degrees (standing on its edge) in 0.25 s, then drops back
        // to -180 degrees in 0.25 s, so the fold looks tried and refused. Destroying the pivot
        // also destroys the throwaway tiles under it.
        foldGO.transform.localRotation = Quaternion.Euler(-180, 0, 0);

        DOTween.Sequence()
            .Append(foldGO.transform.DOLocalRotateQuaternion(Quaternion.Euler(-90, 0, 0), 0.25f)
                .SetEase(Ease.Linear))
            .Append(foldGO.transform.DOLocalRotateQuaternion(Quaternion.Euler(-180, 0, 0), 0.25f)
                .SetEase(Ease.InQuad))
            .OnComplete(() => Destroy(foldParent));
    }

    public void OnShapeComplete(GameEntity entity)
    {
        // Takes the same palette as the normal colour update: the classic one below level 150.
        var colors = _contexts.game.currentLevel.Value < 150
            ? _contexts.config.view.ClassicShapeColors
            : _contexts.config.view.ShapeColors;
        Color color = colors[_linkedEntity.shapeColor.Value % colors.Length];

        // After a 0.7 s wait, the colour goes halfway to white in 0.1 s, then returns from that
        // same midpoint to the palette colour in 0.5 s. Both lerps meet at the 50% mix, so there
        // is no jump, and the shared block ends on the normal colour.
        DOTween.Sequence()
            .AppendInterval(0.7f)
            .Append(DOVirtual.Float(0.0f, 0.5f, 0.1f, t =>
                {
                    _mpb.SetColor("_Color", Color.Lerp(color, Color.white, t));

                    foreach (ShapeTileView tile in _tiles.Values)
                    {
                        tile.Renderer.SetPropertyBlock(_mpb);
                    }
                })
            )
            .Append(DOVirtual.Float(0.5f, 1f, 0.5f, t =>
                {
                    _mpb.SetColor("_Color", Color.Lerp(Color.white, color, t));

                    foreach (ShapeTileView tile in _tiles.Values)
                    {
                        tile.Renderer.SetPropertyBlock(_mpb);
                    }
                })
            );
    }

    public void OnAnyTutorialStep(GameEntity e, int level, int step)
    {
        // Hints only run during the tutorial. Once the level is complete, the loop is stopped and
        // no new hint is built.
        if (!_contexts.game.isTutorial)
        {
            return;
        }

        if (_contexts.game.isLevelComplete)
        {
            _foldTutorialTween?.Kill(true);
            return;
        }

        FoldDirection foldingDir = _contexts.config.game.TutorialSteps[level].Folds[step];

        // The previous step's loop is completed, so its pivot is destroyed before the rebuild.
        _foldTutorialTween?.Kill(true);
        foreach (var v in _tutorialTiles.Values)
        {
            Destroy(v.gameObject);
        }

        _tutorialTiles.Clear();

        // Hint tiles always use the classic palette at 30% alpha. They get their own property
        // block so the real tiles' colour is left alone.
        Color[] colors = _contexts.config.view.ClassicShapeColors;
        var color = colors[_linkedEntity.shapeColor.Value % colors.Length];
        MaterialPropertyBlock mpb = new MaterialPropertyBlock();
        mpb.SetColor("_Color", color.SetA(0.3f));
        Vector2 triangleMultiplier = _contexts.config.game.TrianglePositionMultiplier;
        // These are the grid positions the shape would cover after folding in the expected
        // direction, computed by Fold below.
        HashSet<Vector2Int> points = Fold(foldingDir, _linkedEntity.shape.Tiles);
        foreach (Vector2Int pos in points)
        {
            if (!_tutorialTiles.TryGetValue(pos, out ShapeTileView tile))
            {
                tile = Instantiate(_tilePrefab, transform);
                tile.SetTutorialMaterial();
                tile.Renderer.SetPropertyBlock(mpb);
                _tutorialTiles.Add(pos, tile);
            }

            bool flip = (pos.x + pos.y) % 2 != 0;
            tile.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, flip ? 180 : 0);
            tile.transform.position = new Vector3(pos.x * triangleMultiplier.x,
                pos.y * triangleMultiplier.y, transform.position.z);
        }

        // The pivot goes midway between the Average of the shape tiles and the Average of the
        // folded positions, scaled into world units. For example, averages (1,0) and (1,4) give
        // (1,2) times the multiplier.
        var shapeCentroid = _linkedEntity.shape.Tiles.Average();
        var pointsCentroid = points.Average();
        var hingePoint = (shapeCentroid + pointsCentroid) * 0.5f * triangleMultiplier;

        GameObject foldParent = new GameObject("FoldParent");
        foldParent.transform.position = new Vector3(hingePoint.x, hingePoint.y, 0.5f);
        foldParent.transform.SetParent(transform);
        foldParent.transform.localRotation = Quaternion.Euler(0, 0, -foldingDir.ToAngle360());
        GameObject fold = new GameObject("Fold");
        fold.transform.SetParent(foldParent.transform, false);

        foreach (var v in _tutorialTiles.Values)
        {
            v.transform.SetParent(fold.transform);
        }

        fold.transform.localRotation = Quaternion.Euler(-180, 0, 0);

        // After a 1 s delay that ignores time scale, the hint opens from -180 degrees to flat over
        // 1 s and then restarts forever. _foldTutorialTween is only set once this delay has
        // passed.
        DOVirtual.DelayedCall(1f, () =>
        {
            _foldTutorialTween = DOTween.Sequence()
                .Append(fold.transform.DOLocalRotateQuaternion(Quaternion.identity, 1f).SetEase(_animationCurve))
                .SetLoops(-1)
                .OnComplete(() => Destroy(foldParent));
        }, true);
    }

    public void OnAnyLevelComplete(GameEntity entity)
    {
        // Runs for any level completion, stopping the hint loop and removing every hint tile.
        _foldTutorialTween?.Kill(true);

        foreach (var v in _tutorialTiles.Values)
        {
            Destroy(v.gameObject);
        }

        _tutorialTiles.Clear();
    }

    /// <summary>
    /// Returns the grid positions the given points mirror to when folded over their outermost edge
    /// in foldDirection. Empty input throws InvalidOperationException from Max, Min or First.
    /// </summary>
    private HashSet<Vector2Int> Fold(FoldDirection foldDirection, HashSet<Vector2Int> points)
    {
        Vector2Int hinge;
        Vector2Int foldedPos = Vector2Int.zero;
        HashSet<Vector2Int> foldedTiles = new HashSet<Vector2Int>();
        // Sets an extra offset applied after mirroring. Directions not listed here keep (0,0).
        switch (foldDirection)
        {
            case FoldDirection.LowerLeft:
                foldedPos = new Vector2Int(0, -1);
                break;
            case FoldDirection.UpperLeft:
                foldedPos = new Vector2Int(-1, 0);
                break;
            case FoldDirection.Up:
                foldedPos = new Vector2Int(0, 1);
                break;
            case FoldDirection.Down:
                foldedPos = new Vector2Int(0, -1);
                break;
        }


        if (foldDirection == FoldDirection.Up || foldDirection == FoldDirection.Down)
        {
            // Up and Down hinge on the top or bottom row. When several tiles share that row, Up
            // picks one whose IsUpside is false and Down one whose IsUpside is true, and First
            // throws if none matches.
            int extremeY = foldDirection == FoldDirection.Up ? points.Max(pos => pos.y) : points.Min(pos => pos.y);
            IEnumerable<Vector2Int> extremePoints = points.Where(pos => pos.y == extremeY);
            if (extremePoints.Count() > 1)
            {
                hinge = extremePoints.First(pos =>
                    foldDirection == FoldDirection.Up ? pos.IsUpside() == false : pos.IsUpside());
            }
            else
            {
                hinge = extremePoints.First();
            }

            foreach (Vector2Int pos in points)
            {
                // Reflects y about the hinge row and adds the offset. For example, with Up and
                // hinge.y 2, y 2 maps to 3 and y 0 maps to 5.
                var newPos = new Vector2Int(pos.x, hinge.y * 2 - pos.y + foldedPos.y);
                foldedTiles.Add(newPos);
            }
        }
        else
        {
            // For diagonal folds, UpperRight and LowerLeft use sign 1 and the others use -1. The
            // hinge is the outermost tile in the fold direction, found by sorting on x and then y.
            bool isRisingAxis = foldDirection == FoldDirection.UpperRight || foldDirection == FoldDirection.LowerLeft;
            if (isRisingAxis)
            {
                hinge = foldDirection == FoldDirection.UpperRight
                    ? points.OrderByDescending(pos => pos.x).ThenByDescending(pos => pos.y).First()
                    : points.OrderBy(pos => pos.x).ThenBy(pos => pos.y).First();
            }
            else
            {
                hinge = foldDirection == FoldDirection.UpperLeft
                    ? points.OrderBy(pos => pos.x).ThenByDescending(pos => pos.y).First()
                    : points.OrderByDescending(pos => pos.x).ThenBy(pos => pos.y).First();
            }

            foreach (Vector2Int pos in points)
            {
                int sign = isRisingAxis ? 1 : -1;
                // d is how far the point lies from the hinge across the axis. halfD and the parity
                // bump, which is 1 only for an even d, map the point onto the mirrored triangle.
                // For example, UpperRight with hinge (2,0): (2,0) gives d 0 and (3,0), (1,0) gives
                // d 1 and (3,1), and (0,0) gives d 2 and (4,1).
                var d = (hinge.x + foldedPos.x) + sign * (hinge.y + foldedPos.y) - sign * pos.y - pos.x;
                var halfD = System.Math.Ceiling(d / 2f);
                var parity = 1 - System.Math.Abs(d) % 2;
                var newX = (pos.x + d) + halfD + parity;
                var newY = (pos.y + sign * halfD);
                var newPos = new Vector2Int((int) newX, (int) newY);
                foldedTiles.Add(newPos);
            }
        }

        return foldedTiles;
    }
}
