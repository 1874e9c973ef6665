/*
 * Runs one buy-cards-screen tutorial step. It dims the screen, shows the tooltip chosen by the
 * step config, keeps the configured nodes out of the fade, locks the configured controls and can
 * show a sun effect. It then waits for the tooltip to close. The analytics actions set through
 * WithAnalyticsAction fire on impression and on a close that was not caused by stopping.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Scene.Renderers;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
    internal class FtueBcsStep : AbstractFocusStep<IFtueBcsTutorialStepContext, IOperationResult>,
        ITutorialStepWithImmediateCompletion
    {
        private Action _impressionAction;
        private Action _uiClickAction;
		
        public FtueBcsStep(TutorialStepId id, Func<int, string> tooltipNameFactory)
            : base
            (
                id,
                tooltipNameFactory,
                new NavigationParams(true, true)
            )
        {
        }

        /// <summary>
        /// Returns this so the call can be chained after construction; either action may be null,
        /// since both are invoked with ?..
        /// </summary>
        public FtueBcsStep WithAnalyticsAction(Action impressionAction, Action uiClickAction)
        {
            _impressionAction = impressionAction;
            _uiClickAction = uiClickAction;
            return this;
        }
		
        protected override async Task<IOperationResult> ExecuteInternalAsync(IFtueBcsTutorialStepContext context)
        {
            var fade = context.CreateFade(0f);

            var stepConfig = context.GetStepConfig(Id);
            var (tooltip, tooltipDisposable) = CreateAndAddTooltip((int) stepConfig.TooltipId, () => Vector2D.Zero, context);

            using (tooltipDisposable)
            {
                var progressBarValueBehavior = new ProgressBarValueFromScaleBehavior(
                    new[] {0, 1.0f},
                    new[] {1.3333334f, 1.7786666f},
                    "scale_pbar");
                var tooltipContent = tooltip.Content;

                // Each highlighted node becomes a render exclusion on the fade, so the fade leaves
                // it out.
                var exclusions = stepConfig.NodesToHighlight
                    .Select(n => new RegularExclusion(n))
                    .Cast<IDedicatedRenderExclusion>()
                    .ToArray();

                // Locking happens outside the using scopes, and nothing in this method unlocks the
                // nodes.
                FtueBcsStepUtils.LockNodes(stepConfig.NodesToLock, stepConfig.ButtonsToLock);

                // The behavior, the exclusions and the sun effect last only while the tooltip is
                // awaited; they are disposed in reverse order, before the tooltip itself.
                using (tooltipContent.AddDisplayModeChangedBehavior(progressBarValueBehavior))
                using (fade.AddExclusions(exclusions))
                using (FtueBcsStepUtils.AddSunEffectModal(context, stepConfig.SunPlaceholder))
                {
                    _impressionAction?.Invoke();
                    // Wait until tooltip is closed.
                    await TaskUtils.OperationResultFromEvent<OperationResult<Unit>>(
                        action => tooltip.Closing += action, action => tooltip.Closing -= action,
                        context.Controller.StopToken);
                    
                    // A close caused by the controller's stop token is not reported as a UI click.
                    if (!context.Controller.StopToken.IsCancellationRequested) _uiClickAction?.Invoke();
                }
            }

            // The fade is removed only after every scope above has been disposed.
            context.RemoveFade();

            return OperationResult.Completed;
        }
    }
}
