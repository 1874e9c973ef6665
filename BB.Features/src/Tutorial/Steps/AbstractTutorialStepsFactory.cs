/*
 * Hands out tutorial steps from a step list that is built once, on the first call to either
 * method, by the subclass's GetSteps. TryGetNextStep moves a shared cursor past each factory it
 * invokes and skips steps whose id the repository reports as completed. HasNextStep runs the same
 * scan from a copy of the cursor, so it only looks ahead. The look-ahead still invokes factories,
 * so it creates step objects that are then discarded.
 */
using System;

namespace BB.Features.Tutorial.Steps
{
    public abstract class AbstractTutorialStepsFactory<TContext> : ITutorialStepsFactory<TContext>
        where TContext : ITutorialStepsContext
    {
        protected readonly ITutorialStepsRepository Repository;

        /// <summary>
        /// Id of the step most recently returned, so entries sharing that id are not skipped as
        /// completed.
        /// </summary>
        private TutorialStepId _currentId;
        private int _currentIndex;
        private Func<ITutorialStep<TContext>>[] _steps;

        protected AbstractTutorialStepsFactory(ITutorialStepsRepository repository)
        {
            Repository = repository;
        }

        protected abstract Func<ITutorialStep<TContext>>[] GetSteps();

        public bool TryGetNextStep(out ITutorialStep<TContext> step)
        {
            _steps = _steps ?? GetSteps();
            // The cursor moves even past skipped steps, so a completed step is never re-examined
            // by later calls.
            while (_currentIndex < _steps.Length)
            {
                var result = _steps[_currentIndex++].Invoke();
                // A step is returned when its id is not completed, or when it repeats the last
                // returned id, so consecutive entries sharing an id run together even after that
                // id is marked completed.
                if (!Repository.IsStepCompleted(result.Id) || result.Id == _currentId)
                {
                    step = result;
                    _currentId = step.Id;
                    return true;
                }
            }

            step = null;
            return false;
        }

        public bool HasNextStep()
        {
            _steps = _steps ?? GetSteps();
            // Works on a copy so the look-ahead leaves _currentIndex where TryGetNextStep will
            // resume.
            var currentIndex = _currentIndex;
            while (currentIndex < _steps.Length)
            {
                var step = _steps[currentIndex++].Invoke();
                if (!Repository.IsStepCompleted(step.Id) || step.Id == _currentId)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
