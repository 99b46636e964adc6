/*
 * Exposes only the text of a serialized TextMeshPro label.
 */
using TMPro;
using UnityEngine;

public class UiLabel : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI _text;

    public string Text
    {
        get => _text.text;
        set => _text.text = value;
    }
}
