using System;
using UnityEngine;

/// <summary>
/// A shape's colour in a level image where it starts (Start) and where its folds reach (Solve).
/// </summary>
[Serializable]
public class LevelColors
{
    public Color Start;
    public Color Solve;
}
