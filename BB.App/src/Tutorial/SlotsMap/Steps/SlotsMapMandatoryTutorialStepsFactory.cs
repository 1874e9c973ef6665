/*
 * Defines the mandatory slots map tutorial as an ordered list of step factories. Map scrolling is
 * turned off first, then a composite step runs six tooltip steps, and finally scrolling is turned
 * back on.
 */
using BB.App.Tutorial.Common;
using BB.App.Tutorial.Common.Steps;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using System;
using Core.Utils;

namespace BB.App.Tutorial.SlotsMap.Steps
{
    public class SlotsMapMandatoryTutorialStepsFactory : AbstractTutorialStepsFactory<IMapTutorialStepsContext>
    {
        public SlotsMapMandatoryTutorialStepsFactory(ITutorialStepsRepository repository) : base(repository)
        {
        }

        /// <summary>
        /// Each entry is a factory delegate, so step objects are built only when the base factory
        /// calls them.
        /// </summary>
        protected override Func<ITutorialStep<IMapTutorialStepsContext>>[] GetSteps()
        {
            // Scrolling is disabled before the composite step and enabled after it, so the map
            // stays still throughout. Inner steps use TutorialStepId.None, so only the composite
            // carries an id, SlotTapOnGame. Tooltip indexes 0 to 5 run in order, starting with a
            // centered tooltip and then mixing in clickable focus steps.
            return new Func<ITutorialStep<IMapTutorialStepsContext>>[]
            {

                () => ToggleMapScrollingStep.Disable(),

                () => new CompositeStep<IMapTutorialStepsContext>( TutorialStepId.SlotTapOnGame, new Func<ITutorialStep<IMapTutorialStepsContext>>[]
                {
                    () => new ShowCenteredTooltipStep<IMapTutorialStepsContext>(TutorialStepId.None, 0, MapTutorialUtils.GetSlotsMapTooltipName),

                    () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(TutorialStepId.None, MapTutorialUtils.GetSlotsMapTooltipName, new TooltipParams(1)),

                    () => new ShowCenteredTooltipStep<IMapTutorialStepsContext>(TutorialStepId.None, 2, MapTutorialUtils.GetSlotsMapTooltipName),

                    () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(TutorialStepId.None, MapTutorialUtils.GetSlotsMapTooltipName, new TooltipParams(3)),

                    () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(TutorialStepId.None, MapTutorialUtils.GetSlotsMapTooltipName, new TooltipParams(4)),

                    () => new ShowCenteredTooltipStep<IMapTutorialStepsContext>(TutorialStepId.None, 5, MapTutorialUtils.GetSlotsMapTooltipName),
                }),

                () => ToggleMapScrollingStep.Enable(),
            };

        }
    }
}
