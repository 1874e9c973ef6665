namespace BB.Features.Tutorial.Steps
{
    /// <summary>
    /// Marks a step that the tutorial controller saves as completed before it runs it.
    /// </summary>
    public interface ITutorialStepWithImmediateCompletion
    {
    }
}
