/*
 * Waits for the featured canvas and its collapsed popup to appear, polling once per canvas frame.
 * If the popup has a progress bar, it waits for that bar's progress and then for a click on the
 * closed button. The step then overrides the featured tab.
 */
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class FocusOnFeaturedDockStep : AbstractFocusStep<IMapTutorialStepsContext, IOperationResult>
    {
        public FocusOnFeaturedDockStep()
            : base(TutorialStepId.None, tooltipNameFactory: MapTutorialUtils.GetBingoMapTooltipName,
                navigationParams: new NavigationParams(false, false))
        {
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IMapTutorialStepsContext context)
        {
            // The scene parent is treated as a ContainerNode; the node searches start from there.
            var scene = (ContainerNode)context.SharedScene.Parent;
            
            var result = await TutorialUtils.WaitForNodeAsync(
                scene,
                ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).CanvasScene.GetFramePulse(),
                c => c.FindById<ContainerNode>("featured_canvas"));

            ContainerNode container;

            // If the canvas wait does not complete, the step returns Cancelled and the featured
            // tab is not overridden.
            if (result.IsCompleted)
            {
                container = result.Result;
            }
            else
            {
                return OperationResult.Cancelled;
            }

            // The popup search is scoped to the featured canvas container found above.
            var popupResult = await TutorialUtils.WaitForNodeAsync(
                container,
                ((BB.Features.Tutorial.Steps.ITutorialStepsContext)context).CanvasScene.GetFramePulse(),
                c => c.FindById<ContainerNode>("featured_collapsed_popup"));
            
            // If the popup has no progress bar, the progress and click waits are skipped and the
            // tab is still overridden.
            if (popupResult.IsCompleted)
            {
                var progressBar = popupResult.Result.FindById<ProgressBarNode>("progress");
                if (progressBar != null)
                {
                    // Waits on the progress bar with a target value of 1.
                    await TutorialUtils.WaitForProgressAsync(progressBar, 1);
                    
                    // The closed button is looked up in the featured canvas container, not inside
                    // the popup.
                    var button = container.FindById<ButtonNode>("btn_closed");
                    await TaskUtils.FromEvent(a => button.Clicked += a, a => button.Clicked -= a);
                }
            }
            
            // Reached whenever the canvas was found, including when the popup wait did not
            // complete.
            context.WorkflowManager.OverrideFeaturedTab();
            
            return OperationResult.Completed;
        }
    }
}
