namespace BB.Features.Tutorial.Steps
{
    public static class TutorialStepsRepositoryExtensions
    {
        /// <summary>
        /// The map tutorials' form: a silent completion records the step as done without flagging
        /// it as completed in this session.
        /// </summary>
        public static void CompleteStep(this ITutorialStepsRepository repository, TutorialStepId id, bool silent)
        {
            repository.CompleteStep(id, !silent);
        }
    }
}
