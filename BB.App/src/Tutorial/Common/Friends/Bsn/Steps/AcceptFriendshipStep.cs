/*
 * Makes the user press the accept button inside the friend center, with the friend center panel
 * highlighted, and then closes the friend center. Panel creation wraps the base tooltip in a node
 * scaled by aspect ratio. Finger creation moves the real button into a highlight view and puts it
 * back on disposal.
 */
using BB.Assets;
using BB.MonosyneExt;
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Models;
using BB.App.Tutorial.Common.Friends.Bsn.Views;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using Core;
using Core.Utils;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    internal class AcceptFriendshipStep : AbstractFriendsTutorialClickButtonStep
    {
        /// <summary>
        /// This is the index given to the tooltip name factory to pick the highlight view.
        /// </summary>
        private const int FingerId = 21;
        public AcceptFriendshipStep(int stepIndex, Func<int, string> tooltipNameFactory) : base(stepIndex, tooltipNameFactory)
        {
        }
        protected override string ButtonId => "accept_btn";
        protected override async Task<IOperationResult> ExecuteWithAnalyticsAsync(IMapFriendsTutorialStepsContext context)
        {
            // The panel highlight lasts through both the base click flow and the closing of the
            // friend center. The step reports Completed whatever the base flow returned.
            using (HighlightFriendCenterPanel(context))
            {
                await base.ExecuteWithAnalyticsAsync(context);
                await context.CloseFriendCenterAsync();
            }
            return OperationResult.Completed;
        }
        protected override (ITutorialTooltip, IDisposable) CreatePanel(IMapFriendsTutorialStepsContext context)
        {
            var (tooltip, disposable) = base.CreatePanel(context);
            // Scale values come from the accept-friendship tooltip pair in the config. The
            // combined disposer removes the scalable wrapper before running the base cleanup.
            var scalable = tooltip.Content.WrapWithScalableNode(context.Config.AcceptFriendshipTooltipScales, context.Config.AcceptFriendshipTooltipRatios);
            return (tooltip, new DisposableSource(() =>
                {
                    scalable.Dispose();
                    disposable.Dispose();
                }));
        }
        protected override IDisposable CreateFinger(IMapFriendsTutorialStepsContext context, AbstractButtonNode button)
        {
            // The button is detached from its parent, placed inside the highlight view's
            // placeholder, and the view is added where the button was.
            var parent = (ContainerNode) button.Parent;
            button.RemoveFromParent();
            var highlightView = context.CreateView<IMapFriendsTutorialHighlightView>(TooltipNameFactory(FingerId));
            highlightView.Placeholder.AddChild(button);
            parent.AddChild(highlightView);
            var highlightDisposable = MapTutorialUtils.Highlight(context, highlightView.Content);
            // Cleanup runs in the reverse order of setup: it ends the highlight, takes the button
            // out of the placeholder, removes the view and reattaches the button to its original
            // parent.
            return new DisposableSource(() =>
            {
                highlightDisposable.Dispose();
                highlightView.Placeholder.RemoveChild(button);
                parent.RemoveChild(highlightView);
                parent.AddChild(button);
            });
        }
    }
}
