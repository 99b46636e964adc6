/// <summary>
/// The six fold directions, clockwise from Up in 60° steps (Opposite relies on this order).
/// </summary>
public enum FoldDirection
{
    Up,
    UpperRight,
    LowerRight,
    Down,
    LowerLeft,
    UpperLeft
}
