using System;

/// <summary>
/// The folds that solve one tutorial level, in order.
/// </summary>
[Serializable]
public class TutorialStep
{
    public FoldDirection[] Folds;
}
