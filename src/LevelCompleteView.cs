using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class LevelCompleteView : MonoBehaviour, IAnyLevelCompleteListener
{
	private GameEntity _listener;

	private void Awake()
	{
		_listener = Contexts.sharedInstance.game.CreateEntity();
		_listener.AddAnyLevelCompleteListener(this);
	}

	private void OnDestroy()
	{
		_listener.Destroy();
	}

	public void OnAnyLevelComplete(GameEntity entity)
	{
		// Waits 0.7 s, so the last 0.5 s fold has landed, then ripples tiles diagonally with one row
		// of delay 0.1 s per x+y sum.
		DOVirtual.DelayedCall(0.7f, () =>
		{
			IEnumerable<ShapeView> shapeViews = Contexts.sharedInstance.game
				.GetGroup(GameMatcher.Shape)
				.AsEnumerable()
				.Select(x => x.view.Value.gameObject.GetComponent<ShapeView>());

			Dictionary<Vector2Int, ShapeTileView> tiles = shapeViews
				.SelectMany(shape => shape.Tiles)
				.ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

			Dictionary<Vector2Int, ShapeTileView>.KeyCollection keys = tiles.Keys;
			var minX = keys.Min(x => x.x);
			var minY = keys.Min(x => x.y);
			var maxX = keys.Max(x => x.x);
			var maxY = keys.Max(x => x.y);

			Sequence sequence = DOTween.Sequence();

			var delay = 0f;
			// The loop bound over-covers the x+y diagonal range, and positions with no tile are
			// skipped; with negative x the diagonals start below minY.
			for (var y = Mathf.Min(minY, minX + minY); y <= Max(maxX, maxY) * 2; y++)
			{
				delay += 0.1f;

				for (var x = minX; x <= Max(maxX, maxY) * 2; x++)
				{
					var pos = new Vector2Int(x, y - x);
					if (tiles.ContainsKey(pos))
					{
						// Each tile dips to z 0.1 and then 0.2, returning to 0.5 after each dip;
						// the second dip starts 0.3 s later.
						sequence.Insert(delay, tiles[pos].transform.DOMoveZ(0.1f, .1f)
							.OnComplete(() => { tiles[pos].transform.DOMoveZ(.5f, .1f); }));
						sequence.Insert(delay + .3f, tiles[pos].transform.DOMoveZ(.2f, .1f)
							.OnComplete(() => { tiles[pos].transform.DOMoveZ(.5f, .1f); }));
					}
				}
			}

			sequence.Play();
		}, true);
	}

	private int Max(int a, int b)
	{
		return a > b ? a : b;
	}
}
