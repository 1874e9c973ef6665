/*
 * Builds the single-step powerup widget tutorial. Its one step is returned as a constructor
 * delegate, so the step object is created only when the base factory invokes it.
 */
using System;
using BB.App.Tutorial.BingoMap.Ftue.Steps;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;

namespace BB.App.Tutorial.BingoMap.Ftue
{
    internal class FtueMapPowerupWidgetTutorialStepsFactory : FtueMapTutorialStepsFactoryBase
    {
        /// <summary>
        /// This is passed to TooltipParams to choose the pointer tooltip for the widget.
        /// </summary>
        private const int PowerupWidgetPointerTooltipId = 6;

        /// <summary>
        /// The step this factory's single step completes.
        /// </summary>
        private const TutorialStepId TutorialStepId = BB.Features.Tutorial.Steps.TutorialStepId.FtueLobbyPowerupWidget;
        
        public FtueMapPowerupWidgetTutorialStepsFactory(ITutorialStepsRepository tutorialStepsRepository) : base(tutorialStepsRepository)
        {
        }

        /// <summary>
        /// The array holds exactly one delegate, so this tutorial has a single step.
        /// </summary>
        protected override Func<ITutorialStep<IFtueMapTutorialStepsContext>>[] GetSteps()
        {
            return new Func<ITutorialStep<IFtueMapTutorialStepsContext>>[]
            {
                () => new FtueLobbyPowerupWidgetStep(TutorialStepId, GetTooltipName, new TooltipParams(PowerupWidgetPointerTooltipId))
            };
        }
    }
}
