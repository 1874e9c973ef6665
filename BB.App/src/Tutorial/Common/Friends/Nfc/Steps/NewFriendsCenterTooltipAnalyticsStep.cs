/*
 * Generic map tutorial step that reports a start impression, shows a tooltip beside
 * placeholder_{index}, and completes when the tooltip raises Closing or the stop token fires. It
 * derives straight from AbstractFocusStep. So its tooltip is scaled with
 * WrapWithScalableNodeAsLastChild's defaults rather than the fixed arrays, and a close is reported
 * as a button click.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using Core;
using Monosyne;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Nfc.Steps
{
    public class NewFriendsCenterTooltipAnalyticsStep : AbstractFocusStep<INewFriendsCenterMapTutorialStepsContext, IOperationResult>
    {
        readonly int _stepIndex;
        public NewFriendsCenterTooltipAnalyticsStep(int stepIndex, TutorialStepId id, Func<int, string> tooltipNameFactory)
            : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _stepIndex = stepIndex;
        }
        
        protected override async Task<IOperationResult> ExecuteInternalAsync(INewFriendsCenterMapTutorialStepsContext context)
        {
            // The impression is sent before the tooltip exists, whereas MitzyTapOnMeStep sends it
            // after building its tooltip.
            context.Analytics.SendNfcMapTutorialStepStartedImpression(_stepIndex);

            var overlayTarget = context.CanvasScene.FindById($"placeholder_{_stepIndex}");
            var (tooltip, disposable) = CreateAndAddTooltip(_stepIndex, ()=> TutorialSceneUtils.GetWorldPosition(overlayTarget), context);
            using (disposable)
            {
                // The analytics handler attached in CreateAndAddTooltip also listens to Closing,
                // so one close both logs the click and ends this wait.
                await BB.MonosyneExt.TypeExtensions.FromEventSafeAsync<OperationResult<Unit>>(a => tooltip.Closing += a, a => tooltip.Closing -= a, context.Controller.StopToken);
            }
            return OperationResult.Completed;
        }

        protected override (ITutorialTooltip tooltipNode, IDisposable disposable) CreateAndAddTooltip(int index, Func<Vector2D> positionSource, INewFriendsCenterMapTutorialStepsContext context)
        {
            var (tooltip, disposable) = base.CreateAndAddTooltip(index, positionSource, context);

            var scale = tooltip.Content.WrapWithScalableNodeAsLastChild();

            Action<OperationResult<Unit>> closingAction = a => context.Analytics.NfcMapTutorialStepButtonClicked(_stepIndex);

            tooltip.Closing += closingAction; 

            // Teardown reverses setup: unhook the handler, drop the scale wrapper, then dispose
            // the base tooltip.
            return (tooltip, new DisposableSource(() =>
            {
                tooltip.Closing -= closingAction; 
                scale.Dispose();
                disposable.Dispose();
            }));
        }
    }
}
