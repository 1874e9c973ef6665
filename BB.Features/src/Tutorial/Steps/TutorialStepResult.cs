namespace BB.Features.Tutorial.Steps
{
    public enum TutorialStepResult
    {
        /// <summary>
        /// Continue lets the next step run, while StopTutorial ends the sequence.
        /// </summary>
        Continue,
        StopTutorial,
        // The names BB.App's first-time map daily bonus step sets: its result unless skipped, and skipped
        // (the rest of the tutorial is completed).
        Origin = Continue,
        Skip = StopTutorial,
        // The names BB.Bingo's first-time buy cards screen steps set (skipping ends the tutorial).
        Completed = Continue,
        Skipped = StopTutorial
    }
}
