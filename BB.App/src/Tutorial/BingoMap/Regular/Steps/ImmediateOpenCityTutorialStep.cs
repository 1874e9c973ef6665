/*
 * Shows a finger tooltip, and optionally a second tooltip, until a game starts, then completes. If
 * the city button is missing, the step restores the HUD and skips the tutorial. It fires an
 * optional impression callback once the button is found and a click callback on the first click of
 * the city button. Both tooltips are disposed when the method exits, whether the game started or
 * the controller's stop token was cancelled.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class ImmediateOpenCityTutorialStep : AbstractFocusStep<IMapTutorialStepsContext, IOperationResult>
    {
        private readonly int _cityId;
        private readonly TooltipParams _fingerTooltipParams;
        private readonly TooltipParams _imBlitzyTooltipParams;
        /// <summary>
        /// Both callbacks are optional, and null means nothing is reported.
        /// </summary>
        private Action _impressionAction;
        private Action _uiClickAction;

        public ImmediateOpenCityTutorialStep(TutorialStepId tutorialStepId,
            Func<int, string> tooltipNameFactory,
            TooltipParams fingerTooltipParams,
            TooltipParams imBlitzyTooltipParams,
            int cityId)
            : base(tutorialStepId, tooltipNameFactory, new NavigationParams(true, true))
        {
            _cityId = cityId;
            _fingerTooltipParams = fingerTooltipParams;
            _imBlitzyTooltipParams = imBlitzyTooltipParams;
        }

        /// <summary>
        /// Fluent setter that returns this. It must be called before the step executes to have any
        /// effect.
        /// </summary>
        public ImmediateOpenCityTutorialStep WithAnalyticsAction(Action impressionAction, Action uiClickAction)
        {
            _impressionAction = impressionAction;
            _uiClickAction = uiClickAction;
            return this;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IMapTutorialStepsContext context)
        {
            context.WorkflowManager.ToggleHudPanelsVisibility(false);
            
            if (!MapTutorialUtils.TryGetCityButton(context.SharedScene, _cityId, out var cityBtn))
            {
                AbortTutorial(context);
                return OperationResult.Cancelled;
            }

            _impressionAction?.Invoke();
            
            // Unsubscribes itself after the first click, so the click callback fires at most once
            // per run.
            void OnCityButtonOnClicked()
            {
                _uiClickAction?.Invoke();
                cityBtn.Clicked -= OnCityButtonOnClicked;
            }

            cityBtn.Clicked += OnCityButtonOnClicked;
            
            // The using declaration disposes the tooltip at method exit. Its position source is
            // always the origin.
            using var _ = CreateAndAddTooltip(_fingerTooltipParams.Index, () => Vector2D.Zero, context).Item2;

            // NullDisposable lets the same using pattern work when no second tooltip is
            // configured.
            using var __ = _imBlitzyTooltipParams != null
                ? CreateAndAddTooltip(_imBlitzyTooltipParams.Index, () => Vector2D.Zero, context).Item2
                : Disposable.NullDisposable;

            // Ends on either GameStarted or cancellation of the controller's stop token.
            await TaskUtils.FromEventSafe(
                a => context.WorkflowManager.GameStarted += a,
                a => context.WorkflowManager.GameStarted -= a,
                ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Controller.StopToken);
            
            // The token is checked afterwards to tell a stop apart from a real game start.
            return ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).Controller.StopToken.IsCancellationRequested
                ? OperationResult.Cancelled
                : OperationResult.Completed;
        }

        /// <summary>
        /// Clears the canvas, shows the HUD again and skips the tutorial. The tutorial context is
        /// not raised here because this step never lowered it.
        /// </summary>
        private static void AbortTutorial(IMapTutorialStepsContext context)
        {
            ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).CanvasScene.RemoveAllChildren();
            context.WorkflowManager.ToggleHudPanelsVisibility(true);
            context.WorkflowManager.SkipTutorial();
        }
    }
}
