using UnityEngine;

public class LevelConfig : ScriptableObject
{
    /// <summary>
    /// One image per level: each pixel is the empty colour or a shape's Start or Solve colour.
    /// </summary>
    public Sprite[] LevelTextures;
    public int MinLevelForRandomColor;
    public LevelColors[] ShapeColors;
    public Color EmptyColor;
}
