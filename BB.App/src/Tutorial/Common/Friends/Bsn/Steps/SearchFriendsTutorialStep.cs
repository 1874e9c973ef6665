/*
 * Ends the friends tutorial on the invite button. The step sends its start impression, hides the
 * overlay's friend center button, opens the friend center and shows a scaled tooltip. It waits for
 * the invite button to exist, then highlights the side panel's friends center panel and the
 * tooltip. The real button is moved into a highlight view, and the step waits for the tooltip's
 * close button to be clicked. Unlike the other friends steps, it derives directly from the focus
 * step base.
 */
using BB.Assets;
using BB.MonosyneExt;
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Models;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.Features.Events;
using SidePanelEvents = BB.Features.Events.SidePanelEvents;
using BB.Features.Tutorial;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt.Utils;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    internal class SearchFriendsTutorialStep : AbstractFocusStep<IMapFriendsTutorialStepsContext, IOperationResult>
    {
        protected readonly int StepIndex;
        protected readonly Func<int, string> TooltipNameFactory;
        private const string ButtonId = "invite_btn";
        private const int FingerId = 22;

        /// <summary>
        /// The base receives -1 cast to a step id rather than a named id.
        /// </summary>
        public SearchFriendsTutorialStep(int stepIndex, Func<int, string> tooltipNameFactory) : base((TutorialStepId) (-1), tooltipNameFactory, new NavigationParams(true, true))
        {
            StepIndex = stepIndex;
            TooltipNameFactory = tooltipNameFactory;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IMapFriendsTutorialStepsContext context)
        {
            context.Analytics.SendMapTutorialStepStartedImpression(StepIndex);
            context.OverlayView.HideFriendCenterButton();
            context.OpenFriendCenter();
            // The panel's disposable is held until the finger tip phase is over, so the tooltip
            // stays up through both waits.
            var (tooltip, disposable) = CreatePanel(context);
            using (disposable)
            {
                // The invite button is awaited first so that ShowFingerTipAsync's canvas lookup
                // finds it. CreateFinger reads the button's parent, which requires a found button.
                await WaitForButtonAsync(context);
                await ShowFingerTipAsync(context, tooltip);
            }
            
            return OperationResult.Completed;
        }

        /// <summary>
        /// This reparents the button the same way as the accept step, using finger id 22 for the
        /// highlight view.
        /// </summary>
        protected IDisposable CreateFinger(IMapFriendsTutorialStepsContext context, AbstractButtonNode button)
        {
            var parent = (ContainerNode) button.Parent;
            button.RemoveFromParent();
            var highlightView = context.CreateView<IMapFriendsTutorialHighlightView>(TooltipNameFactory(FingerId));
            highlightView.Placeholder.AddChild(button);
            parent.AddChild(highlightView);
            var highlightDisposable = MapTutorialUtils.Highlight(context, highlightView.Content);
            return new DisposableSource(() =>
            {
                highlightDisposable.Dispose();
                highlightView.Placeholder.RemoveChild(button);
                parent.RemoveChild(highlightView);
                parent.AddChild(button);
            });
        }

        /// <summary>
        /// The outer highlight covers the friends center panel and the inner one covers the
        /// tooltip. They are released inner first when the step ends.
        /// </summary>
        protected async Task ShowFingerTipAsync(IMapFriendsTutorialStepsContext context, ITutorialTooltip tooltip)
        {
            using (MapTutorialUtils.Highlight(context, "side_panel_canvas", "friends_center_panel"))
            {
                using (MapTutorialUtils.Highlight(context, tooltip.Content, true))
                {
                    await tooltip.Content.FindById<IControlComponentHolder>("tooltip").WaitForStateAsync("static");
                    // The step ends on a click of the tooltip's close button, not the invite
                    // button. This lookup verifies that the close button exists.
                    var buttonClose = tooltip.Content.FindByIdAndVerify<AbstractButtonNode>("close_btn");
                    var button = context.SharedScene.Parent.FindInCanvas("side_panel_canvas", ButtonId);
                    using (CreateFinger(context, button))
                    {
                        await TaskUtils.FromEvent(recipient => buttonClose.Clicked +=recipient, listener => buttonClose.Clicked -= listener);
                        // The menu indication event is dispatched and the tooltip closed while the
                        // invite button is still in the highlight view. The button is restored
                        // only afterwards, when the finger is disposed.
                        context.Controller.DispatchBubblingEvent(SidePanelEvents.UpdateMenuButtonIndicationEvent.Default);
                        tooltip.DoClose(Unit.Nothing);
                    }
                }
            }
        }

        protected (ITutorialTooltip, IDisposable) CreatePanel(IMapFriendsTutorialStepsContext context)
        {
            var (tooltip, disposable) = CreateAndAddTooltip(StepIndex, GetOverlayPositionSource(StepIndex, context), context);
            // This uses the friends-center tooltip scale pair from the config.
            var scalable = tooltip.Content.WrapWithScalableNode(context.Config.OpenFriendsCenterTooltipScales, context.Config.OpenFriendsCenterTooltipRatios);
            return (tooltip, new DisposableSource(() =>
                {
                    scalable.Dispose();
                    disposable.Dispose();
                }));
        }
        private Task WaitForButtonAsync(IMapFriendsTutorialStepsContext context)
        {
            var scene = context.SharedScene.Parent;
            var framePulse = context.CanvasScene.GetFramePulse();
            // The shared scene's parent is searched on each pulse of the canvas scene's frame
            // pulse until a node with the invite button id is found.
            return scene.WaitForNodeAsync(framePulse, x => x.FindById<AbstractButtonNode>(ButtonId));
        }
    }
}
