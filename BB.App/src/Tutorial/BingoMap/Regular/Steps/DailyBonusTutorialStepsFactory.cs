/*
 * Yields the daily bonus tutorial steps that pass a config and progress filter. The list of step
 * factories is built lazily on the first call to either public method. TryGetNextStep moves a
 * shared cursor forward and skips any step the filter rejects, so a rejected step is never offered
 * again. HasNextStep scans ahead from a copy of the cursor and leaves it where it was.
 */
using System;
using BB.App.Tutorial.Common;
using BB.Features.FeaturedSystem;
using BB.Features.Tutorial.Steps;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class DailyBonusTutorialStepsFactory : ITutorialStepsFactory<IMapTutorialStepsContext>
    {
        private readonly ITutorialStepsRepository _repository;
        private readonly IFeaturedSystemGameConfigs _featuredSystemGameConfigs;
        /// <summary>
        /// Factories rather than instances: each call to an entry creates a new step, so
        /// HasNextStep and TryGetNextStep work with different objects.
        /// </summary>
        private Func<ITutorialStep<IMapTutorialStepsContext>>[] _steps;
        /// <summary>
        /// Only TryGetNextStep advances this, and it advances past rejected steps as well as the
        /// returned one.
        /// </summary>
        private int _currentIndex;

        public DailyBonusTutorialStepsFactory(ITutorialStepsRepository repository,
            IFeaturedSystemGameConfigs featuredSystemGameConfigs)
        {
            _repository = repository;
            _featuredSystemGameConfigs = featuredSystemGameConfigs;
        }

        public bool TryGetNextStep(out ITutorialStep<IMapTutorialStepsContext> step)
        {
            _steps = _steps ?? GetSteps();

            while (_currentIndex < _steps.Length)
            {
                // The post-increment advances the cursor before the filter runs, so a step that
                // fails the filter is consumed anyway.
                var nextStep = _steps[_currentIndex++]();
                if (IsDailyBonusTutorialEnabledFromConfig(nextStep))
                {
                    step = nextStep;
                    return true;
                }
            }

            step = null;
            return false;
        }

        public bool HasNextStep()
        {
            _steps = _steps ?? GetSteps();
            // Works on a local copy so a look-ahead does not consume steps, though it still
            // constructs and discards step instances.
            var index = _currentIndex;
            while (index < _steps.Length)
            {
                var nextStep = _steps[index++]();
                if (IsDailyBonusTutorialEnabledFromConfig(nextStep))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// One factory, building a WaitForDailyBonusStep with the argument 5 and the featured
        /// configs.
        /// </summary>
        private Func<ITutorialStep<IMapTutorialStepsContext>>[] GetSteps()
        {
            // ReSharper disable once ReplaceWithSimpleAssignment
            var steps = new Func<ITutorialStep<IMapTutorialStepsContext>>[]
            {
                () => new WaitForDailyBonusStep(5, _featuredSystemGameConfigs)
            };
            return steps;
        }

        private bool IsDailyBonusTutorialEnabledFromConfig(ITutorialStep<IMapTutorialStepsContext> nextStep)
        {
            // Every condition must hold: the DailyBonus id, the repository marking that id
            // completed, the config being available, and the lobby step not yet shown. Evaluation
            // short-circuits, so for any other id neither the repository nor the config is read.
            return nextStep.Id == TutorialStepId.DailyBonus &&
                   _repository.IsStepCompleted(nextStep.Id) &&
                   _featuredSystemGameConfigs.DailyBonusTutorialConfig.IsAvailable &&
                   !_featuredSystemGameConfigs.DailyBonusTutorialConfig.Config.IsTutorialLobbyStepShown;
        }
    }
}
