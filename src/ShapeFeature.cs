/// <summary>
/// Runs shape completion, the tutorial step on fold, folding and unfolding, in the order they are
/// added.
/// </summary>
public class ShapeFeature : Feature
{
    public ShapeFeature(Contexts contexts)
    {
        Add(new CompleteShapeSystem(contexts));
        Add(new TutorialStepOnFoldSystem(contexts));
        Add(new FoldShapeSystem(contexts));
        Add(new UnfoldShapeSystem(contexts));
    }
}
