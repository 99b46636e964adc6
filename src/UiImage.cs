/*
 * Exposes only the colour of a serialized UI Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiImage : MonoBehaviour
{
    [SerializeField] private Image _image;

    public Color Color
    {
        get => _image.color;
        set => _image.color = value;
    }
}
