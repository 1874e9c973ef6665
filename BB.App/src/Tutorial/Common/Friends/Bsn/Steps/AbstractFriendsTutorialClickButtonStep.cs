namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    using System;
    using System.Threading.Tasks;
    using Core;
    using Core.Utils;
    using BB.Features.Tutorial;
    using BB.Features.Tutorial.Steps;
    using BB.Features.Tutorial.Views;
    using BB.MonosyneExt.Utils;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;

    /// <summary>
    /// Abstract base class for a friend tutorial step that requires the user to press a button.
    /// </summary>
    internal abstract class AbstractFriendsTutorialClickButtonStep : AbstractFriendsTutorialStep
    {
        protected abstract string ButtonId { get; }

        /// <inheritdoc cref="AbstractFriendsTutorialStep(int, Func{int, string})" />
        protected AbstractFriendsTutorialClickButtonStep(int stepIndex, Func<int, string> tooltipNameFactory) :
            base(stepIndex, tooltipNameFactory)
        {
        }

        /// <inheritdoc />
        protected override async Task<IOperationResult> ExecuteWithAnalyticsAsync(
            IMapFriendsTutorialStepsContext context)
        {
            // The tooltip and highlight stay alive until the user taps the button; disposing the
            // pair removes both.
            var (tooltip, disposable) = CreatePanel(context);

            using (disposable)
            {
                // The button may not exist yet when the step starts, so the finger is placed only
                // after the button is found.
                await WaitForButtonAsync(context);

                await ShowFingerTipAsync(context, tooltip);
            }

            return OperationResult.Completed;
        }

        /// <summary>
        /// Creates a tutorial tooltip and a highlight for the overlay.
        /// </summary>
        protected virtual (ITutorialTooltip tooltip, IDisposable disposable) CreatePanel(
            IMapFriendsTutorialStepsContext context)
        {
            // The positions for the overlay is different than the panel one.
            return CreateAndAddTooltip(StepIndex,
                GetOverlayPositionSource(StepIndex, context), context);
        }

        /// <summary>
        /// Shows a finger pressing the button.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="tooltip">The tooltip the user will select.</param>
        protected virtual async Task ShowFingerTipAsync(IMapFriendsTutorialStepsContext context,
            ITutorialTooltip tooltip)
        {
            // Waits for the tooltip's appear animation to reach "static" before pointing the
            // finger, so the finger never appears over a half-shown tooltip.
            await tooltip.Content
                .FindById<Monosyne.Scene.Components.IControlComponentHolder>("tooltip")
                .WaitForStateAsync("static");

            // The button is looked up again in the side panel canvas rather than reused from the
            // wait, and the cast assumes the shared scene's parent is a ContainerNode.
            var button = TutorialUtils.FindInCanvas((ContainerNode)context.SharedScene.Parent,
                "side_panel_canvas", ButtonId);

            using (MapTutorialUtils.Highlight(context, button, true))
            {
                using (CreateFinger(context, button))
                {
                    // Wait for user to tap the button
                    await TaskUtils.FromEvent(a => button.Clicked += a, a => button.Clicked -= a);
                    // Closing the tooltip raises Closing, which sends the button-click analytics
                    // event in the base step.
                    tooltip.DoClose(Monosyne.Unit.Nothing);
                }
            }
        }

        /// <summary>
        /// Highlights the friend center panel.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>A disposable that dimms everything except the friend center panel.</returns>
        protected IDisposable HighlightFriendCenterPanel(IMapFriendsTutorialStepsContext context)
        {
            return MapTutorialUtils.Highlight(context, "side_panel_canvas", "friends_center_panel");
        }

        /// <summary>
        /// Wait till the button is created.
        /// </summary>
        /// <param name="context">The context.</param>
        private Task WaitForButtonAsync(IMapFriendsTutorialStepsContext context)
        {
            // The final argument 16 is passed to the polling helper along with the frame pulse.
            // The node is searched by ButtonId under the shared scene's parent.
            return TutorialUtils.WaitForNodeAsync((ContainerNode)context.SharedScene.Parent,
                NodeUtils.GetFramePulse(context.CanvasScene),
                x => x.FindById<AbstractButtonNode>(this.ButtonId), 16);
        }

        /// <summary>
        /// Creates the disposable that contains the finger.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="button">The button to create the finger on.</param>
        /// <returns>A disposable with the finger inside.</returns>
        protected abstract IDisposable CreateFinger(IMapFriendsTutorialStepsContext context, AbstractButtonNode button);
    }
}
