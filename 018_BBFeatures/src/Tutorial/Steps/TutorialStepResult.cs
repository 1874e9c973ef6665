namespace BB.Features.Tutorial.Steps
{
    public enum TutorialStepResult
    {
        /// <summary>
        /// Continue lets the next step run, while StopTutorial ends the sequence.
        /// </summary>
        Continue,
        StopTutorial
    }
}
