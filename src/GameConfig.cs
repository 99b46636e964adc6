using UnityEngine;

public class GameConfig : ScriptableObject
{
    public Vector2 TrianglePositionMultiplier;
    public float AdTransitionTimeInSeconds;
    public int MinLevelForSkip;
    public int UndoRefillCount;
    public int MinLevelCompleteXpromo;
    public int LevelCompleteXpromoFrequency;
    /// <summary>
    /// One entry per tutorial level: the folds that solve it.
    /// </summary>
    public TutorialStep[] TutorialSteps;
}
