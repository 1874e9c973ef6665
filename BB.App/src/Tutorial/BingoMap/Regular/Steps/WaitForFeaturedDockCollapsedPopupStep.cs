/*
 * Overlay step that completes once a node with id "featured_collapsed_popup" appears under the
 * parent of "featured_canvas", checked through the canvas scene's frame pulse. The wait uses the
 * controller's stop token, so stopping the controller also ends the step.
 */
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using Monosyne.Scene.V3;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class WaitForFeaturedDockCollapsedPopupStep : OverlayStep
    {
        public WaitForFeaturedDockCollapsedPopupStep(IOverlayFactory overlayFactory)
            : base(TutorialStepId.SpinningRegularWaitFeatureDockCollapsedPopup, overlayFactory)
        {
        }

        protected override Task ExecuteInternalAsync(IMapTutorialStepsContext context)
        {
            return TutorialUtils
                .WaitForNodeAsync<ContainerNode>(context.SharedScene.Parent.FindById<ContainerNode>("featured_canvas").Parent, context.CanvasScene.GetFramePulse(), x => x.FindById<ContainerNode>("featured_collapsed_popup"),
                    cancellationToken: context.Controller.StopToken);
        }
    }
}
