/*
 * Builds the map milestone tutorial as a list of step factories, filtered by the facade's
 * availability flags. The list holds a welcome and rule book step, then a composite bonus-dock
 * sequence whose last part is chosen when the composite invokes
 * GetReadyToStartCollectingStarsStep. Each entry is a Func, so steps are created only when
 * invoked. That last part either highlights the featured dock for two seconds, waits on a
 * clickable tooltip and then asks the dock aggregator to hide the expanded dock, or is an empty
 * step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedDocks;
using BB.Features.MapMilestones.Controllers;
using BB.Features.MapMilestones.Tutorials;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Utils;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.Common.Steps
{
    public class MapMilestoneTutorialStepsFactory : AbstractTutorialStepsFactory<IMapTutorialStepsContext>
    {
        /// <summary>
        /// Milliseconds the featured canvas stays excluded from the fade in
        /// HighlightFeatureDockAndWaitAsync.
        /// </summary>
        private const int ShowBonusRoomsDurationMs = 2000;

        private readonly IMapMilestoneTutorialFacade _mapMilestoneTutorialFacade;
        private readonly FeaturedDockEventAggregator _featuredDockEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;

        public MapMilestoneTutorialStepsFactory(
            ITutorialStepsRepository repository,
            IMapMilestoneTutorialFacade mapMilestoneTutorialFacade,
            FeaturedDockEventAggregator featuredDockEventAggregator,
            ICreateControllerCommand createControllerCommand)
            : base(repository)
        {
            _mapMilestoneTutorialFacade = mapMilestoneTutorialFacade;
            _featuredDockEventAggregator = featuredDockEventAggregator;
            _createControllerCommand = createControllerCommand;
        }

        protected override Func<ITutorialStep<IMapTutorialStepsContext>>[] GetSteps()
        {
            var steps = new List<Func<ITutorialStep<IMapTutorialStepsContext>>>();

            // The flags are read when GetSteps runs, so a flag that changes later does not add or
            // remove entries from this list.
            if (_mapMilestoneTutorialFacade.IsRuleBookStepAvailable)
            {
                steps.Add(
                    () => new MapMilestoneWelcomeRulesStep(_createControllerCommand));
            }

            if (_mapMilestoneTutorialFacade.IsBonusRoomsStepAvailable)
            {
                // The composite carries the BonusDockHighlighting id. Its children are passed as
                // factories, with the last one given as a method group.
                steps.Add(
                    () => new CompositeStep<IMapTutorialStepsContext>(
                            TutorialStepId.BonusDockHighlighting,
                            () => new BB.App.Tutorial.BingoMap.Regular.Steps.BonusRoomsLocationChangedStep(),
                            () => new BB.App.Tutorial.BingoMap.Regular.Steps.WaitForFeaturedDockStep(),
                            () => new BB.App.Tutorial.BingoMap.Regular.Steps.FeaturedDockClickBonusStep(),
                            GetReadyToStartCollectingStarsStep
                        )
                );
            }

            // Empty when neither the rule book flag nor the bonus rooms flag is set.
            return steps.ToArray();
        }

        /// <summary>
        /// IsBonusRoomsStarPopupStepAvailable is checked only when this method is invoked. Without
        /// it, an EmptyStep with id Empty is returned, so the composite still receives a fourth
        /// child.
        /// </summary>
        private ITutorialStep<IMapTutorialStepsContext> GetReadyToStartCollectingStarsStep()
        {
            if (_mapMilestoneTutorialFacade.IsBonusRoomsStarPopupStepAvailable)
            {
                return new CompositeStep<IMapTutorialStepsContext>(TutorialStepId.Empty,
                    () => new ActionTutorialStep<IMapTutorialStepsContext>(TutorialStepId.Empty,
                        HighlightFeatureDockAndWaitAsync),

                    // highlight the tooltip and wait for the user to click on it
                    () => new ClickableTooltipFocusStep<IMapTutorialStepsContext>(
                        TutorialStepId.Empty,
                        MapTutorialUtils.GetBingoMapTooltipName,
                        new TooltipParams(tooltipId: 14, true)),

                    () => new ActionTutorialStep<IMapTutorialStepsContext>(TutorialStepId.Empty,
                        HideFeaturedDockAsync)
                );
            }

            return new EmptyStep<IMapTutorialStepsContext>(TutorialStepId.Empty);
        }

        
        /// <summary>
        /// When the context has no fade, the method returns at once without waiting. Otherwise
        /// featured_canvas, found under the shared scene's parent, is excluded from the fade. The
        /// using declaration removes that exclusion when the method exits, after the 2000 ms wait
        /// timed on the canvas scene's frame pulse.
        /// </summary>
        private static async Task HighlightFeatureDockAndWaitAsync(IMapTutorialStepsContext context)
        {
            if (context.TryGetFade(out var dockFade))
            {
                // show the feature dock
                var dockExits = new RegularExclusion(
                    context.SharedScene.Parent.FindById<AbstractNode>("featured_canvas"));
                using var removeDock = dockFade.AddExclusions(dockExits);
                await GameTimer.Wait(ShowBonusRoomsDurationMs, context.CanvasScene.GetFramePulse());
            }
        }

        
        /// <summary>
        /// Only raises the hide request and completes synchronously.
        /// </summary>
        private Task HideFeaturedDockAsync(IMapTutorialStepsContext context)
        {
            _featuredDockEventAggregator.HideExpandedFeaturedDockRequested.Raise();
            return Task.CompletedTask;
        }
    }
}
