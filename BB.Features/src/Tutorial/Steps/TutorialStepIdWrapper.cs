/*
 * Wraps tutorial step ids so a request collector can take them. The collector marks every
 * enumerated id completed in the repository without adding it to the now-completed set.
 */
using System.Linq;
using BB.Features.Communication;

namespace BB.Features.Tutorial.Steps
{
    public class TutorialStepIdWrapper
    {
        public readonly TutorialStepId StepId;

        public TutorialStepIdWrapper(TutorialStepId stepId)
        {
            StepId = stepId;
        }
    }

    internal class TutorialStepsCollector : IRequestCollector<TutorialStepIdWrapper>
    {
        private readonly ITutorialStepsRepository _repository;

        public TutorialStepsCollector(ITutorialStepsRepository repository)
        {
            _repository = repository;
        }

        public void Collect(IDataEnumerator<TutorialStepIdWrapper> enumerator)
        {
            var wrappers = enumerator.Enumerate();
            var ids = wrappers.Select(w => w.StepId);
            // Passing false makes IsStepCompleted true for these ids while IsStepCompletedNow
            // stays false.
            _repository.CompleteSteps(ids, false);
        }
    }
}
