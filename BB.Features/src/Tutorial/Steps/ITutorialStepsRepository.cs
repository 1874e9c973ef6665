/*
 * Records and answers which tutorial steps are completed, singly or in bulk. The isCompletedNow
 * flag defaults to true, and IsStepCompletedNow queries it separately from plain completion.
 */
using System.Collections.Generic;

namespace BB.Features.Tutorial.Steps
{
    public interface ITutorialStepsRepository
    {
        #region Public Methods

        void CompleteStep(TutorialStepId id, bool isCompletedNow = true);

        void CompleteSteps(IEnumerable<TutorialStepId> ids, bool isCompletedNow = true);

        bool IsStepCompleted(TutorialStepId id);

        bool IsStepCompletedNow(TutorialStepId id);

        bool AreStepsCompleted(params TutorialStepId[] stepIds);

        bool IsAnyStepCompleted(params TutorialStepId[] stepIds);

        #endregion
    }
}
