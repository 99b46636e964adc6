/*
 * Tints a hint tile by setting its sprite renderer's color.
 */
using DG.Tweening;
using UnityEngine;

public class HintTileView : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer _spriteRenderer;

    public void SetColor(Color color) {
        _spriteRenderer.color = color;
    }
}
