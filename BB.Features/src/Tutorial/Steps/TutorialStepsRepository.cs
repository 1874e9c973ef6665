/*
 * Keeps, in memory, the ids of completed steps, plus a second list of those completed with
 * isCompletedNow set. Duplicates are ignored, and the query helpers read only these lists.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Utils;

namespace BB.Features.Tutorial.Steps
{
    internal class TutorialStepsRepository : ITutorialStepsRepository
    {
        private readonly List<TutorialStepId> _completedTutorials = new List<TutorialStepId>();
        private readonly List<TutorialStepId> _nowCompletedTutorials = new List<TutorialStepId>();

        public void CompleteStep(TutorialStepId id, bool isCompletedNow = true)
        {
            // The first completion wins. An id completed with false and later with true never
            // enters the now-completed list.
            if (_completedTutorials.Contains(id))
            {
                return;
            }

            _completedTutorials.Add(id);
            if (isCompletedNow)
            {
                _nowCompletedTutorials.Add(id);
            }
        }

        public void CompleteSteps(IEnumerable<TutorialStepId> ids, bool isCompletedNow = true)
        {
            ids.ForEach(id => CompleteStep(id, isCompletedNow));
        }

        public bool IsStepCompleted(TutorialStepId id) => _completedTutorials.Contains(id);

        public bool IsStepCompletedNow(TutorialStepId id) => _nowCompletedTutorials.Contains(id);

        /// <summary>
        /// With no ids, All returns true, so AreStepsCompleted is true, and Any returns false, so
        /// IsAnyStepCompleted is false.
        /// </summary>
        public bool AreStepsCompleted(params TutorialStepId[] stepIds) => stepIds.All(IsStepCompleted);

        public bool IsAnyStepCompleted(params TutorialStepId[] stepIds) => stepIds.Any(IsStepCompleted);
    }
}
