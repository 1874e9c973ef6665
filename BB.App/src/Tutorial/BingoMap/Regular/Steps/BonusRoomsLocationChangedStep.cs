/*
 * A tutorial step that points at the collapsed featured dock popup once its progress bar has
 * filled. It waits for the featured_canvas node under the parent of the shared scene, then for
 * featured_collapsed_popup inside it. It then waits for the progress node to reach 1 and hands the
 * btn_closed button to the base class, which highlights it with tooltip 12 until it is clicked.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class BonusRoomsLocationChangedStep : AbstractHighlightedButtonStep
    {
        public BonusRoomsLocationChangedStep()
            : base(
                TutorialStepId.Undefined,
                MapTutorialUtils.GetBingoMapTooltipName,
                12,
                new TooltipParams(12, false)) { }

        protected override async Task<IOperationResult> ExecuteInternalAsync(
            IMapTutorialStepsContext context)
        {
            // Only a cancelled result stops the step here, and any other result is used as the
            // popup.
            var waitingResult = await WaitFeaturedDockPopupAsync(context);
            if (waitingResult.IsCancelled)
                return OperationResult.Cancelled;

            var dockPopup = waitingResult.Result;
            var progressBarNode = dockPopup.FindById<ProgressBarNode>("progress");
            // A progress of 1 is a full bar, so the tooltip appears only after the fill finishes.
            await progressBarNode.WaitForProgressAsync(1f);
            var openButton = dockPopup.FindById<ButtonNode>("btn_closed");

            return await ShowTooltipWithHighlightedButtonAsync(context, openButton);
        }

        private static async Task<OperationResult<ContainerNode>> WaitFeaturedDockPopupAsync(
            IMapTutorialStepsContext context)
        {
            // The canvas is searched for under the shared scene's parent, not the shared scene
            // itself.
            var sharedScene = (ContainerNode)context.SharedScene.Parent;
            var framePlus = context.CanvasScene.GetFramePulse();
            Func<ContainerNode, ContainerNode> containerGetter = c => c.FindById<ContainerNode>("featured_canvas");
            // Both waits use this same limit, passed with a frame pulse to WaitForNodeAsync.
            const int waitingTimeout = 16;
            var waitingResult = await sharedScene.WaitForNodeAsync(framePlus, containerGetter, waitingTimeout);
            if (waitingResult.IsCompleted)
            {
                var featuredCanvas = waitingResult.Result;
                var framePulse = context.CanvasScene.GetFramePulse();
                Func<ContainerNode, ContainerNode> popupGetter = c => c.FindById<ContainerNode>("featured_collapsed_popup");
                return await featuredCanvas.WaitForNodeAsync(framePulse, popupGetter, waitingTimeout);
            }

            // Reached when the canvas wait does not complete. A default-constructed result is
            // returned instead of the wait's own result.
            return new OperationResult<ContainerNode>();
        }
    }
}
