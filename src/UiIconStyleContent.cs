/*
 * Serializable per-style theme settings for icons: the tint UiIcon copies onto its Image.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class UiIconStyleContent
{
    public Color Color;
}
