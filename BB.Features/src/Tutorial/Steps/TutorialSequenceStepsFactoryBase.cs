/*
 * Hands out steps strictly in list order and never checks the repository for completed steps. The
 * list is built once by GetSteps.
 */
using System;
using System.Linq;

namespace BB.Features.Tutorial.Steps
{
    public abstract class TutorialSequenceStepsFactoryBase<TContext> : ITutorialStepsFactory<TContext>
        where TContext : ITutorialStepsContext
    {
        private int _currentIndex;
        private Func<ITutorialStep<TContext>>[] _steps;

        private Func<ITutorialStep<TContext>>[] Steps => _steps = _steps ?? GetSteps();

        protected abstract Func<ITutorialStep<TContext>>[] GetSteps();

        public bool TryGetNextStep(out ITutorialStep<TContext> step)
        {
            // The cursor advances on every call, including calls past the end. Past the end
            // ElementAtOrDefault yields null, so the method returns false.
            var currentStep = Steps.ElementAtOrDefault(_currentIndex++)?.Invoke();
            step = currentStep;

            return currentStep != null;
        }

        public bool HasNextStep()
        {
            // Compares the cursor with the list length without invoking any factory.
            return _currentIndex < Steps.Length;
        }
    }
}
