/*
 * Holds the tutorial until the featured dock popup appears and its progress bar reaches 1, with a
 * fade node over the canvas during the wait. Meanwhile a cancellable that answers CancelSecond
 * stays registered with navigation and is registered again after every navigation update. When the
 * wait ends, the handler and the cancellable are removed, the featured tab override is cancelled
 * and the fade is removed with its children disposed.
 */
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common;
using BB.Controllers;
using BB.MonosyneExt.Utils;
using Core.Utils;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.MonosyneExt.Scene;
using Monosyne.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.App.Tutorial.BingoMap.Regular.Steps
{
    public class WaitForFeaturedDockStep : AbstractTutorialStep<IMapTutorialStepsContext>
    {
        public WaitForFeaturedDockStep() : base(TutorialStepId.SpinningRegularWaitFeatureBoardPopup)
        {
        }

        public override async Task ExecuteAsync(IMapTutorialStepsContext context)
        {
            var featuredScene = context.SharedScene.Parent.FindById<ContainerNode>("featured_canvas");
            var fade = new FadeNode(context.CanvasScene.Game, 0);
            context.CanvasScene.AddChild(fade);

            // Returns CancelSecond whenever navigation consults it while this step runs.
            var cancellable = new ActionCancellable(() => CancelResult.CancelSecond, "");
            Action updateAction = null;
            updateAction = () =>
            {
                // The handler detaches itself before Unregister and Register put the cancellable
                // back, and reattaches afterwards.
                context.Navigation.Updated -= updateAction;
                context.Navigation.Unregister(cancellable);
                context.Navigation.Register(cancellable);
                context.Navigation.Updated += updateAction;
            };
            context.Navigation.Register(cancellable);
            context.Navigation.Updated += updateAction;

            // Unlike the collapsed popup step, this wait passes no cancellation token.
            var popupResult = await TutorialUtils
                .WaitForNodeAsync(featuredScene.Parent, context.CanvasScene.GetFramePulse(), x => x.FindById<ContainerNode>("featured_dock_popup"));
            
            // If the popup wait did not complete, the progress wait is skipped and cleanup runs at
            // once.
            if (popupResult.IsCompleted)
            {
                var progressBar = popupResult.Result.FindById<ProgressBarNode>("progress");
                await TutorialUtils.WaitForProgressAsync(progressBar, 1);
            }
            // Cleanup runs on both outcomes: the handler is detached first so the cancellable is
            // not registered again after Unregister.
            context.Navigation.Updated -= updateAction;
            context.Navigation.Unregister(cancellable);
            context.WorkflowManager.CancelFeaturedTabOverride();
            context.CanvasScene.RemoveChild(fade, ComponentRemoveMode.DisposeChildren);
        }
    }
}
