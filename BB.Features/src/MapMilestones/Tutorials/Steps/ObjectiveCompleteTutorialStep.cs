/*
 * Tutorial step that waits for milestone objective rewards to be collected. For each collected
 * objective tied to a tutorial, it shows a tooltip over a dimmed canvas while the matching reward
 * widgets are brought forward. ExecuteAsync maps objective ids to step models, subscribes
 * ShowTutorial to collect-animation events and awaits a completion source. ShowTutorial completes
 * that source once the objective step facade reports every step done, or with the exception from a
 * failed tooltip; the tutorial controller's stop token also completes it. ShowWidgetsAsync and
 * HideWidgetsAsync share the close-animation list, so each hide runs the closers built by the
 * latest show.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.MapMilestones.Models;
using BB.Features.MapMilestones.Popups;
using BB.Features.MapMilestones.Tutorials.Common;
using BB.Features.Models.Rewards;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.MonosyneExt.Scene;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.MapMilestones.Tutorials.Steps
{
    public class ObjectiveCompleteTutorialStep : AbstractTutorialStep<IMapMilestoneTutorialStepContext>
    {
        private readonly MapMilestoneEventAggregator _milestoneEventAggregator;
        private readonly IMapMilestoneFacade _mapMilestoneFacade;
        private readonly IMapMilestoneObjectiveTutorialStepFacade _mapMilestoneObjectiveTutorialInfoProvider;
        private readonly IWidgetViewsHolder _viewsHolder;

        private IMapMilestoneTutorialStepContext _context;
        /// <summary>
        /// Key is the objective id, value is the step to show when that objective is collected. It
        /// stays empty until ExecuteAsync fills it.
        /// </summary>
        private Dictionary<int, ObjectiveCompleteStepModel> _tutorialObjectiveIds;
        private TaskCompletionSource<Unit> _completeStepTaskSource;
        /// <summary>
        /// Replaced by each ShowWidgetsAsync call and run by the next HideWidgetsAsync.
        /// </summary>
        private List<Func<Task>> _closeAnimations;
        
        public ObjectiveCompleteTutorialStep(TutorialStepId id,
            MapMilestoneEventAggregator milestoneEventAggregator,
            IMapMilestoneFacade mapMilestoneFacade,
            IMapMilestoneObjectiveTutorialStepFacade mapMilestoneObjectiveTutorialInfoProvider,
            IWidgetViewsHolder viewsHolder) : base(id)
        {
            _milestoneEventAggregator = milestoneEventAggregator;
            _mapMilestoneFacade = mapMilestoneFacade;
            _mapMilestoneObjectiveTutorialInfoProvider = mapMilestoneObjectiveTutorialInfoProvider;
            _viewsHolder = viewsHolder;
            _tutorialObjectiveIds = new Dictionary<int, ObjectiveCompleteStepModel>();
        }

        public override async Task ExecuteAsync(IMapMilestoneTutorialStepContext context)
        {
            _context = context;
            IReadOnlyList<MapMilestoneObjectiveModel> orderedObjectives =
                _mapMilestoneFacade.GetOrderedObjectives();
            // ObjectiveOrder indexes the ordered objectives: the second step, with ObjectiveOrder
            // 1, is keyed by the id of the second objective. An order past the end of the list, or
            // two steps on the same objective, throws here.
            _tutorialObjectiveIds = _mapMilestoneObjectiveTutorialInfoProvider.ObjectiveTutorials.ToDictionary(
                x => orderedObjectives[x.ObjectiveOrder].ObjectiveId, x => x);
            
            // Created before subscribing, because ShowTutorial reads it.
            _completeStepTaskSource = new TaskCompletionSource<Unit>();
            _milestoneEventAggregator.CollectAnimationFinished.SubscribeWithReplay(ShowTutorial);
            // Stopping the tutorial ends the wait. TrySetResult is used because ShowTutorial may
            // already have completed the source. The registration is disposed once the await
            // returns.
            using (context.TutorialController.StopToken.Register(() =>
            {
                _completeStepTaskSource.TrySetResult(Unit.Nothing);
            }))
            {
                await _completeStepTaskSource.Task;
            }

            _milestoneEventAggregator.CollectAnimationFinished.Unsubscribe(ShowTutorial);
        }

        /// <summary>
        /// async void: only exceptions from showing a tooltip are passed to ExecuteAsync. Each
        /// matching step is marked completed even when the tooltip is skipped because the step
        /// already finished.
        /// </summary>
        private async void ShowTutorial(IEnumerable<int> objectiveIds)
        {
            var objectiveIdList = objectiveIds.ToList();
            // The step is marked completed in the facade before its tooltip shows, so a tooltip
            // that is stopped or fails midway still leaves its step completed.
            foreach (var stepModel in _tutorialObjectiveIds)
            {
                if (objectiveIdList.Contains(stepModel.Key))
                {
                    _mapMilestoneObjectiveTutorialInfoProvider.CompleteStep(stepModel.Value);
                    if (!_completeStepTaskSource.Task.IsCompleted)
                    {
                        var step = new ClickableTooltipFocusStep<IMapMilestoneTutorialStepContext>(
                            stepModel.Value.TutorialId, MapMilestoneTutorialHelper.GetTooltipName,
                            new TooltipParams(stepModel.Value.PlaceholderId, true));
                        // The fade node, built with 0.75, dims the scene inside a dedicated render
                        // node, which excludes the daily bonus view's content.
                        var fadeNode = new FadeNode(_context.CanvasScene.Game, 0.75f);
                        var dedicatedNode = new DedicatedRenderNode(_context.CanvasScene.Game);
                        dedicatedNode.AddChild(fadeNode);
                        dedicatedNode.AddExclusions(
                            new WidgetsFromRegularExclusion(_viewsHolder.MapMilestoneDailyBonusView.Content, false));
                        try
                        {
                            _context.CanvasScene.AddChild(dedicatedNode);

                            // Order: overlay added, widgets shown, tooltip run; then widgets
                            // hidden and overlay removed. The nested finally removes the overlay
                            // even when hiding throws.
                            try
                            {
                                await ShowWidgetsAsync(_context, stepModel.Value);
                                await step.ExecuteAsync(_context);
                            }
                            finally
                            {
                                try
                                {
                                    await HideWidgetsAsync();
                                }
                                finally
                                {
                                    _context.CanvasScene.RemoveChild(dedicatedNode);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // ExecuteAsync rethrows and skips its unsubscribe, so it is done here.
                            _milestoneEventAggregator.CollectAnimationFinished.Unsubscribe(ShowTutorial);
                            _completeStepTaskSource.TrySetException(e);
                            return;
                        }
                    }
                }
            }

            // IsCompleted counts uncompleted steps on every milestone, not only the ones mapped
            // here. If steps for other milestones remain, the source stays open and only the stop
            // token ends ExecuteAsync.
            if (_mapMilestoneObjectiveTutorialInfoProvider.IsCompleted)
            {
                _completeStepTaskSource.TrySetResult(Unit.Nothing);
            }
        }

        private Task ShowWidgetsAsync(IMapMilestoneTutorialStepContext context, ObjectiveCompleteStepModel stepModel)
        {
            // Reset first, so the HideWidgetsAsync that follows finds a list even if building the
            // animations throws partway; it then closes only what was added.
            _closeAnimations = new List<Func<Task>>();
            List<Func<Task>> startAnimations = new List<Func<Task>>();

            foreach (var reward in stepModel.Rewards)
            {
                // Daily credits use the daily bonus view's own show and hide instead of moving a
                // top panel widget to the canvas.
                if (reward == RewardType.DailyCredits)
                {
                    startAnimations.Add(() => _viewsHolder.MapMilestoneDailyBonusView.ShowAsync());
                    _closeAnimations.Add(() => _viewsHolder.MapMilestoneDailyBonusView.HideAsync());
                    continue;
                }

                ICollectibleView view;
                switch (reward)
                {
                    case RewardType.Credits:
                        view = _viewsHolder.CreditsWidget;
                        break;
                    case RewardType.BoostDaubAlert:
                        view = _viewsHolder.BoostsWidget;
                        break;
                    // Any other reward type, Powerups included, uses the power-ups widget.
                    default:
                        view = _viewsHolder.PowerUpsWidget;
                        break;
                }


                // The pulse frame is read before the widget moves to the canvas, and the same
                // frame drives both its show and hide animations.
                var pulseFrame = view.Content.GetFramePulse();
                var viewScene = view.MoveToCanvas(context.CanvasScene);
                startAnimations.Add(() => TopPanelWidgetAnimationsHelper.ShowWidgetAnimationAsync(view, pulseFrame,
                    context.TutorialController.StopToken));
                // Closing runs as a flow on the stop token: first the hide animation, then
                // disposal of the handle returned by MoveToCanvas.
                _closeAnimations.Add(() => new Flow(context.TutorialController.StopToken, "milestoneTutorialWidgetFlow").WithTask(() =>
                     TopPanelWidgetAnimationsHelper.HideWidgetAnimationAsync(view, pulseFrame,
                        context.TutorialController.StopToken)).WithVoid(viewScene.Dispose).Run());
            }

            // All start animations run at once; the returned task ends when the last one finishes.
            return Task.WhenAll(startAnimations.Select(x => x.Invoke()));
        }

        private Task HideWidgetsAsync()
        {
            return Task.WhenAll(_closeAnimations.Select(x => x.Invoke()));
        }
    }
}
