/*
 * An asset holding two arrays of shape colours, a normal set and a classic set.
 */
using UnityEngine;

public class ViewConfig : ScriptableObject
{
    public Color[] ShapeColors;
    public Color[] ClassicShapeColors;
}
