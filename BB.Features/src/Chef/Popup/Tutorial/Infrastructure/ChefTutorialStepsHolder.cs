/*
 * Keeps a set of every step ever added and a first-in, first-out queue of steps not yet taken, so
 * each id is queued at most once until Clear. HasSteps reads the set, so it stays true after the
 * queue is drained.
 */
using System.Collections.Generic;

namespace BB.Features.Chef.Popup.Tutorial.Infrastructure
{
    /// <summary>
    /// Holds steps for the tutorial.
    /// </summary>
    internal class ChefTutorialStepsHolder : IChefTutorialStepsHolder
    {
        private readonly HashSet<ChefTutorialStepId> _allSteps;
        private readonly Queue<ChefTutorialStepId> _nextSteps;

        public ChefTutorialStepsHolder()
        {
            _allSteps = new HashSet<ChefTutorialStepId>();
            _nextSteps = new Queue<ChefTutorialStepId>();
        }

        public bool HasSteps => _allSteps.Count > 0;
        /// <summary>
        /// Peeks without removing; TryGetCurrentStep is the call that removes.
        /// </summary>
        public ChefTutorialStepId CurrentStep => _nextSteps.Count > 0 ? _nextSteps.Peek() : ChefTutorialStepId.None;

        public bool TryGetCurrentStep(out ChefTutorialStepId step)
        {
            if (_nextSteps.Count > 0)
            {
                step = _nextSteps.Dequeue();
                return true;
            }

            step = ChefTutorialStepId.None;
            return false;
        }

        public void AddStep(ChefTutorialStepId step)
        {
            // HashSet.Add returns false for a repeat, so a step already taken is not queued again.
            // For example, add A, take A, add A again, and the queue stays empty.
            if (_allSteps.Add(step))
            {
                _nextSteps.Enqueue(step);
            }
        }

        public void Clear()
        {
            _allSteps.Clear();
            _nextSteps.Clear();
        }
    }
}
