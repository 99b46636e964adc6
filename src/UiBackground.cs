/*
 * Wraps a serialized Image so callers can set its sprite and colour without touching the Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiBackground : MonoBehaviour
{
    [SerializeField] private Image _image;

    public Sprite Sprite
    {
        get => _image.sprite;
        set => _image.sprite = value;
    }

    public Color Color
    {
        get => _image.color;
        set => _image.color = value;
    }
}
