/*
 * Builds the ordered list of tutorial steps for the map milestone popup. A composite base tutorial
 * of three clickable tooltips always comes first. When the milestone still has pending objectives,
 * an animated-hand step follows. The objective-complete step comes after it, but only if the
 * objective step facade found steps for the current milestone. Each entry is a delegate, so a step
 * object is created only when its delegate is invoked.
 */
using BB.Features.MapMilestones.Tutorials.Common;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.TopPanel.Widgets.Common;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using System;
using System.Collections.Generic;

namespace BB.Features.MapMilestones.Tutorials.Steps
{
    internal class MapMilestonePopupTutorialStepsFactory : AbstractTutorialStepsFactory<IMapMilestoneTutorialStepContext>
    {
        /// <summary>
        /// Tooltip indexes passed to MapMilestoneTutorialHelper.GetTooltipName, giving the names
        /// milestone_tutorial_1 to milestone_tutorial_3 for the three base tooltips, shown in that
        /// order.
        /// </summary>
        private const int MilestoneToCitiesTooltip = 1;
        private const int MilestoneGoalsTooltip = 2;
        private const int MilestoneFinalGoalTooltip = 3;

        private readonly IMapMilestoneFacade _facade;
        private readonly MapMilestoneEventAggregator _eventAggregator;
        private readonly IMapMilestoneObjectiveTutorialStepFacade _tutorialStepFacade;
        private readonly IWidgetViewsHolder _viewsHolder;

        public MapMilestonePopupTutorialStepsFactory(
            IMapMilestoneFacade facade,
            ITutorialStepsRepository repository,
            MapMilestoneEventAggregator eventAggregator,
            Func<IMapMilestoneFacade, IMapMilestoneObjectiveTutorialStepFacade> objectiveStepFacadeFactory,
            IWidgetViewsHolder viewsHolder) : base(repository)
        {
            _facade = facade;
            _eventAggregator = eventAggregator;
            // The objective step facade is created here, once per factory. The same instance is
            // consulted in GetSteps and handed to the objective-complete step, so both work from
            // the same step lists.
            _tutorialStepFacade = objectiveStepFacadeFactory(facade);
            _viewsHolder = viewsHolder;
        }
        
        protected override Func<ITutorialStep<IMapMilestoneTutorialStepContext>>[] GetSteps()
        {
            var steps = new List<Func<ITutorialStep<IMapMilestoneTutorialStepContext>>>();
            
            steps.Add(() =>
            {
                return new CompositeStep<IMapMilestoneTutorialStepContext>(TutorialStepId.BaseTutorial, new Func<ITutorialStep<IMapMilestoneTutorialStepContext>>[]
                {
                    () =>
                    {
                        return new ClickableTooltipFocusStep<IMapMilestoneTutorialStepContext>(
                            TutorialStepId.NestedStep, MapMilestoneTutorialHelper.GetTooltipName,
                            new TooltipParams(MilestoneToCitiesTooltip, true));
                    },
                    () =>
                    {
                        return new ClickableTooltipFocusStep<IMapMilestoneTutorialStepContext>(
                            TutorialStepId.NestedStep, MapMilestoneTutorialHelper.GetTooltipName,
                            new TooltipParams(MilestoneGoalsTooltip, true));
                    },
                    () =>
                    {
                        return new ClickableTooltipFocusStep<IMapMilestoneTutorialStepContext>(
                            TutorialStepId.NestedStep, MapMilestoneTutorialHelper.GetTooltipName,
                            new TooltipParams(MilestoneFinalGoalTooltip, true));
                    }
                });
            });

            // Both objective-related steps are skipped when nothing is pending, so the player then
            // sees only the base tooltips.
            if (_facade.HasPendingObjectives)
            {
                steps.Add(() => new AnimatedHandTutorialStep(TutorialStepId.AnimatedHand));
                // ObjectiveTutorials holds only steps for the current milestone. A player at a
                // milestone with no objective tutorials therefore gets the hand step without the
                // objective-complete step.
                if (_tutorialStepFacade.ObjectiveTutorials.Any())
                {
                    steps.Add(() => new ObjectiveCompleteTutorialStep(TutorialStepId.ObjectiveCompleteRewardsTutorial, _eventAggregator, _facade, _tutorialStepFacade, _viewsHolder));
                }
            }

            return steps.ToArray(steps.Count);
        }
    }
}
