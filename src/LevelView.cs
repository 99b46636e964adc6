/*
 * Renders the board for a linked level entity. When the playable tile set arrives, it computes the
 * world rectangle of tile centers, builds a flat background mesh for the playable tiles and an
 * extruded surround mesh for every other cell in a fixed square, frames the camera, and applies
 * theme colors. Hint events spawn translucent, oriented hint tiles, and theme changes recolor both
 * meshes through material property blocks. The renderers exist only after the mesh builders have
 * run, so theme coloring depends on OnLevelShape having happened first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LevelView : UnityView, 
    ILevelShapeListener, 
    IShowHintListener, 
    IAnyThemeConfigListener
{
    [SerializeField] private Material _levelMaterial;
    [SerializeField] private Material _backgroundMaterial;

    /// <summary>
    /// Hint tiles spawned by OnShowHint; OnDestroyed destroys them and then clears the list.
    /// </summary>
    private readonly List<HintTileView> _hintTiles = new List<HintTileView>();

    private Renderer _levelMeshRenderer;
    private Renderer _backgroundMeshRenderer;
    private readonly Vector2 _sizeEpsilon = new Vector2(0.001f, 0.001f);
    [SerializeField]  private HintTileView _hintTilePrefab;
    private MaterialPropertyBlock _mpb;
    /// <summary>
    /// A separate config entity carries the theme listener so that it can be destroyed together
    /// with this view.
    /// </summary>
    private ConfigEntity _configListener;

    public override void Link(Contexts contexts, GameEntity entity)
    {
        base.Link(contexts, entity);
        _linkedEntity.AddLevelShapeListener(this);
        _linkedEntity.AddShowHintListener(this);
        _configListener = _contexts.config.CreateEntity();
        _configListener.AddAnyThemeConfigListener(this);
    }

    public override void OnDestroyed(GameEntity entity)
    {
        foreach (var tile in _hintTiles)
        {
            Destroy(tile.gameObject);
        }

        _hintTiles.Clear();

        // Destroying the listener entity stops further theme callbacks into a view that is going
        // away.
        _configListener?.Destroy();
        base.OnDestroyed(entity);
    }

    private void Awake()
    {
        _mpb = new MaterialPropertyBlock();
    }

    public void OnLevelShape(GameEntity entity, HashSet<Vector2Int> tiles)
    {
        var levelRect = new Rect();
        // Min starts at float.MaxValue and max at float.MinValue so that the first tile overwrites
        // both.
        levelRect.xMax = levelRect.yMax = float.MinValue;
        levelRect.xMin = levelRect.yMin = float.MaxValue;
        Vector2 triangleMultiplier = _contexts.config.game.TrianglePositionMultiplier;
        foreach (var tile in tiles)
        {
            // The rect covers tile centers rather than triangle edges; for example, tiles x 0..4
            // with a multiplier x of 0.5 give xMin 0 and xMax 2. SetCamera pads for this by adding
            // 1 to each size.
            levelRect.xMin = Math.Min(tile.x * triangleMultiplier.x, levelRect.xMin);
            levelRect.yMin = Math.Min(tile.y * triangleMultiplier.y, levelRect.yMin);
            levelRect.xMax = Math.Max(tile.x * triangleMultiplier.x, levelRect.xMax);
            levelRect.yMax = Math.Max(tile.y * triangleMultiplier.y, levelRect.yMax);
        }

        CreateLevelMesh(tiles);
        CreateLevelBackground(tiles);
        SetCamera(levelRect);
        // The theme is applied here, after both meshes exist, because OnAnyThemeConfig writes into
        // their renderers; the current theme is passed in directly instead of waiting for a change
        // event.
        OnAnyThemeConfig(null, _contexts.config.theme);
    }

    private void SetCamera(Rect bounds)
    {
        Camera mainCamera = _contexts.app.mainCamera.Value.Camera;

        // A field of view 10 degrees narrower than the camera's real one is used for the fit,
        // which leaves a margin around the board.
        float angle = Mathf.Deg2Rad * (mainCamera.fieldOfView - 10f);
        float screenHeight = mainCamera.pixelHeight;
        // Grows the required height by the share of the screen taken by safe-area insets; for
        // example, 2000 px with 100 px at the top and 100 px at the bottom gives 2000/1800 ≈ 1.11.
        float viewScale = screenHeight/(screenHeight - _contexts.app.safeArea.Top - _contexts.app.safeArea.Bottom);

        // Distance at which 0.55 of the padded height fits in half the reduced vertical angle. For
        // example, with a 70° field of view the angle is 60° and tan 30° ≈ 0.577, so a height of 4
        // needs 5·0.55/0.577 ≈ 4.77 before viewScale. The width version divides by aspect to turn
        // the vertical angle into a horizontal one.
        float distHeight = (bounds.height + 1) * 0.55f / Mathf.Tan(angle / 2) * viewScale;
        float distWidth = (bounds.width + 1) * 0.4f / (Mathf.Tan(angle / 2) * mainCamera.aspect);

        float dist = Mathf.Max(distHeight, distWidth);
        // Boards small enough to need less than 3 units still get a camera distance of 3.
        if (dist < 3)
        {
            dist = 3;
        }

        // The camera sits on negative z, centered on the rect and shifted 0.25 units down, facing
        // the board along +z.
        mainCamera.transform.position = ((Vector3)bounds.center + Vector3.down * 0.25f).SetZ(-dist);
    }

    public void OnShowHint(GameEntity entity)
    {
        // Hints come from the entity's hint component; without that component nothing is spawned.
        if (!_linkedEntity.hasHint)
        {
            return;
        }
        
        Vector2 triangleMultiplier = _contexts.config.game.TrianglePositionMultiplier;
        // Each key indexes ShapeColors and each value lists that shape's hint positions, so every
        // hint takes its shape's color at 30% alpha.
        foreach (var hintShape in _linkedEntity.hint.Value)
        {
            foreach (var hintPos in hintShape.Value)
            {
                var tile = Instantiate(_hintTilePrefab);
                tile.SetColor(_contexts.config.view.ShapeColors[hintShape.Key].SetA(0.3f));
                // Triangles alternate orientation on a checkerboard of x+y; odd sums are rotated
                // 180 degrees, so (1,2) flips and (1,1) does not.
                bool flip = (hintPos.x + hintPos.y) % 2 != 0;
                tile.transform.localRotation = Quaternion.Euler(0, 0, flip ? 180 : 0);
                
                // A z of 0.49 lies between the level mesh front at 0.3 and the background at 0.6;
                // with the camera on negative z, a smaller z is nearer.
                tile.transform.position = new Vector3(hintPos.x * triangleMultiplier.x, hintPos.y * triangleMultiplier.y, .49f);
                _hintTiles.Add(tile);
            }
        }
    }

    public void OnAnyThemeConfig(ConfigEntity entity, IThemeConfig value)
    {
        // The same block serves both renderers because GetPropertyBlock replaces its contents with
        // each renderer's own values, keeping their other properties while _Color is overridden.
        var mpb = new MaterialPropertyBlock();
        // Both renderers are assigned only by CreateLevelMesh and CreateLevelBackground, so this
        // call needs those to have run.
        _levelMeshRenderer.GetPropertyBlock(mpb);
        mpb.SetColor("_Color", value.LevelColor);
        _levelMeshRenderer.SetPropertyBlock(mpb);
        _backgroundMeshRenderer.GetPropertyBlock(mpb);
        mpb.SetColor("_Color", value.EmptyTileColor);
        _backgroundMeshRenderer.SetPropertyBlock(mpb);
    }

    /// <summary>
    /// Builds one flat triangle per playable tile at depth 0.6 with three unshared vertices each,
    /// so the vertex count is three times the tile count.
    /// </summary>
    private void CreateLevelBackground(HashSet<Vector2Int> positions)
    {
        var triangleMultiplier = _contexts.config.game.TrianglePositionMultiplier;
        var indices = new List<int>();
        var uv = new List<Vector2>();
        var vertices = new List<Vector3>();
        var normals = new List<Vector3>();

        var triangleIndex = 0;
        float depth = 0.6f;
        foreach (var pos in positions)
        {
            var x = pos.x;
            var y = pos.y;
            var p0Index = 3 * triangleIndex;
            var p1Index = 3 * triangleIndex + 1;
            var p2Index = 3 * triangleIndex + 2;

            var vX = x * triangleMultiplier.x;
            var vY = y * triangleMultiplier.y;
            // The default triangle has its apex up and the alternative has its apex down. Each
            // spans 2·multiplier.x while tiles are spaced multiplier.x apart, so neighbours
            // interlock as a strip of alternating triangles.
            var p0 = new Vector3(vX - triangleMultiplier.x, vY - triangleMultiplier.y * 0.5f, depth);
            var p1 = new Vector3(vX, vY + triangleMultiplier.y * 0.5f, depth);
            var p2 = new Vector3(vX + triangleMultiplier.x, vY - triangleMultiplier.y * 0.5f, depth);
            if (!x.IsUpside(y))
            {
                p0 = new Vector3(vX - triangleMultiplier.x, vY + triangleMultiplier.y * 0.5f, depth);
                p1 = new Vector3(vX + triangleMultiplier.x, vY + triangleMultiplier.y * 0.5f, depth);
                p2 = new Vector3(vX, vY - triangleMultiplier.y * 0.5f, depth);
            }

            // Both orientations list vertices clockwise as seen from the camera, which is Unity's
            // front-face winding.
            indices.Add(p0Index);
            indices.Add(p1Index);
            indices.Add(p2Index);

            vertices.Add(p0);
            vertices.Add(p1);
            vertices.Add(p2);

            uv.Add(new Vector2(0, 0));
            uv.Add(new Vector2(0.5f, 1));
            uv.Add(new Vector2(1, 0));

            // Vector3.back points toward the camera on negative z.
            normals.Add(Vector3.back);
            normals.Add(Vector3.back);
            normals.Add(Vector3.back);

            triangleIndex++;
        }

        var backgroundMesh = new Mesh();
        backgroundMesh.SetVertices(vertices);
        backgroundMesh.SetUVs(0, uv);
        backgroundMesh.SetTriangles(indices, 0);
        backgroundMesh.SetNormals(normals);
        var backgroundMeshGameobject = new GameObject("Background Mesh", typeof(MeshFilter), typeof(MeshRenderer));
        backgroundMeshGameobject.GetComponent<MeshFilter>().mesh = backgroundMesh;
        _backgroundMeshRenderer = backgroundMeshGameobject.GetComponent<MeshRenderer>();
        _backgroundMeshRenderer.material = _backgroundMaterial;
        backgroundMeshGameobject.transform.SetParent(transform);
    }

    /// <summary>
    /// Builds the inverse of the board: a prism for every cell in the -20..19 square that is not a
    /// playable tile, so the playable area shows as an opening through which the background at 0.6
    /// is visible.
    /// </summary>
    private void CreateLevelMesh(HashSet<Vector2Int> positions)
    {
        var triangleMultiplier = _contexts.config.game.TrianglePositionMultiplier;
        var indices = new List<int>();
        var uv = new List<Vector2>();
        var vertices = new List<Vector3>();
        var normals = new List<Vector3>();

        var hugeBoundsForSidesOrJustInCaseSomething = new Vector2Int(20, 20);
        var triangleIndex = 0;
        float depth = 0.3f;

        // This gives 40 × 40 = 1600 candidate cells; the surround ends at the edge of this square.
        for (var yPos = -hugeBoundsForSidesOrJustInCaseSomething.y; yPos < hugeBoundsForSidesOrJustInCaseSomething.y; yPos++)
        {
            for (var xPos = -hugeBoundsForSidesOrJustInCaseSomething.x; xPos < hugeBoundsForSidesOrJustInCaseSomething.x; xPos++)
            {
                // A match means a playable tile, which is left open; the comparison uses
                // Vector2Int equality.
                if (positions.Any(shapePos => shapePos == new Vector2Int(xPos, yPos)))
                {
                    continue;
                }
                // Six vertices per prism: three front vertices at depth 0.3 and three copies
                // behind them. triangleIndex counts only emitted cells, so the indices stay dense.
                var p0Index = 6 * triangleIndex;
                var p1Index = 6 * triangleIndex + 1;
                var p2Index = 6 * triangleIndex + 2;
                
                var p0ExtrudedIndex = 6 * triangleIndex + 3;
                var p1ExtrudedIndex = 6 * triangleIndex + 4;
                var p2ExtrudedIndex = 6 * triangleIndex + 5;

                var vX = xPos * triangleMultiplier.x;
                var vY = yPos * triangleMultiplier.y;
        
                Vector3 p0, p1, p2;
                if (xPos.IsUpside(yPos))
                {
                    p0 = new Vector3(vX - triangleMultiplier.x, vY - triangleMultiplier.y * 0.5f, depth);
                    p1 = new Vector3(vX, vY + triangleMultiplier.y * 0.5f, depth);
                    p2 = new Vector3(vX + triangleMultiplier.x, vY - triangleMultiplier.y * 0.5f, depth);
                }
                else
                {
                    p0 = new Vector3(vX - triangleMultiplier.x, vY + triangleMultiplier.y * 0.5f, depth);
                    p1 = new Vector3(vX + triangleMultiplier.x, vY + triangleMultiplier.y * 0.5f, depth);
                    p2 = new Vector3(vX, vY - triangleMultiplier.y * 0.5f, depth);
                }

                indices.Add(p0Index);
                indices.Add(p1Index);
                indices.Add(p2Index);

                vertices.Add(p0);
                vertices.Add(p1);
                vertices.Add(p2);

                uv.Add(new Vector2(0, 0));
                uv.Add(new Vector2(0.5f, 1));
                uv.Add(new Vector2(1, 0));

                normals.Add(Vector3.back);
                normals.Add(Vector3.back);
                normals.Add(Vector3.back);

                //front and back extrude
                var eP0 = p0 + Vector3.forward;
                // Vector3.forward is +z, away from the camera, so the copies form the back edge of
                // a prism one unit deep.
                var eP1 = p1 + Vector3.forward;
                var eP2 = p2 + Vector3.forward;

                // Three side quads of two triangles each join edges p0–p1, p1–p2 and p2–p0 to
                // their extruded copies; no back cap is emitted.
                indices.Add(p0Index);
                indices.Add(p0ExtrudedIndex);
                indices.Add(p1Index);
                indices.Add(p0ExtrudedIndex);
                indices.Add(p1ExtrudedIndex);
                indices.Add(p1Index);
                indices.Add(p1Index);
                indices.Add(p1ExtrudedIndex);
                indices.Add(p2Index);
                indices.Add(p1ExtrudedIndex);
                indices.Add(p2ExtrudedIndex);
                indices.Add(p2Index);
                indices.Add(p0ExtrudedIndex);
                indices.Add(p0Index);
                indices.Add(p2ExtrudedIndex);
                indices.Add(p0Index);
                indices.Add(p2Index);
                indices.Add(p2ExtrudedIndex);

                //vertices
                vertices.Add(eP0);
                vertices.Add(eP1);
                vertices.Add(eP2);

                uv.Add(new Vector2(0.499f, 0.499f));
                uv.Add(new Vector2(0.499f, 0.5f));
                uv.Add(new Vector2(0.5f, 0.5f));

                //normals for side
                normals.Add(Vector3.Cross(p0 - eP0, p0 - p1).normalized);
                normals.Add(Vector3.Cross(p0 - eP1, p1 - p2).normalized);
                normals.Add(Vector3.Cross(p0 - eP0, p2 - p0).normalized);

                triangleIndex++;
            }
        }

        var staticMesh = new Mesh();
        // At most 1600 cells × 6 gives 9600 vertices, which is within the default 16-bit index
        // limit of 65535.
        staticMesh.SetVertices(vertices);
        staticMesh.SetUVs(0, uv);
        staticMesh.SetTriangles(indices, 0);
        staticMesh.SetNormals(normals);
        var staticMeshGameobject = new GameObject("Mesh", typeof(MeshFilter), typeof(MeshRenderer));
        staticMeshGameobject.GetComponent<MeshFilter>().mesh = staticMesh;
        _levelMeshRenderer = staticMeshGameobject.GetComponent<MeshRenderer>();
        _levelMeshRenderer.material = _levelMaterial;
        // Parenting to this view means the mesh objects move with it and are destroyed along with
        // it.
        staticMeshGameobject.transform.SetParent(transform);
    }
}
