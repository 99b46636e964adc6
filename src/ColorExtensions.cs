/*
 * Returns a new colour with the same red, green and blue and the given alpha.
 */
using UnityEngine;

public static class ColorExtensions
{
    public static Color SetA(this Color color, float a)
    {
        return new Color(color.r, color.g, color.b, a);
    }
}
