/*
 * Opens the friend center, then runs the base click-button flow for the friend requests button.
 * The step's tooltip is scaled with the friends-center config pair. The finger is a separate
 * tooltip at the overlay position for its id, and the base finger-tip display runs inside the
 * friend center panel highlight.
 */
using BB.MonosyneExt;
using System;
using System.Threading.Tasks;
using BB.App.Tutorial.Common.Friends.Bsn.Models;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using Core;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.App.Tutorial.Common.Friends.Bsn.Steps
{
    internal class OpenFriendRequestsTutorialStep : AbstractFriendsTutorialClickButtonStep
    {
        private const int FingerId = 20;
        public OpenFriendRequestsTutorialStep(int stepIndex, Func<int, string> tooltipNameFactory) : base(stepIndex, tooltipNameFactory)
        {
        }
        protected override string ButtonId => "friends_requests_btn";
        protected override Task<IOperationResult> ExecuteWithAnalyticsAsync(IMapFriendsTutorialStepsContext context)
        {
            // The friend center is opened synchronously, before the base flow looks for a button
            // inside it.
            context.OpenFriendCenter();
            return base.ExecuteWithAnalyticsAsync(context);
        }
        protected override (ITutorialTooltip, IDisposable) CreatePanel(IMapFriendsTutorialStepsContext context)
        {
            var (tooltip, disposable) = base.CreatePanel(context);
            var scalable = tooltip.Content.WrapWithScalableNode(context.Config.OpenFriendsCenterTooltipScales, context.Config.OpenFriendsCenterTooltipRatios);
            return (tooltip, new DisposableSource(() =>
                {
                    scalable.Dispose();
                    disposable.Dispose();
                }));
        }
        /// <summary>
        /// The button argument is ignored, and only the finger tooltip's disposable is returned to
        /// the base flow.
        /// </summary>
        protected override IDisposable CreateFinger(IMapFriendsTutorialStepsContext context, AbstractButtonNode _)
        {
            return CreateAndAddTooltip(FingerId, GetOverlayPositionSource(FingerId, context), context).Item2;
        }
        protected override async Task ShowFingerTipAsync(IMapFriendsTutorialStepsContext context, ITutorialTooltip tooltip)
        {
            using (HighlightFriendCenterPanel(context))
            {
                await base.ShowFingerTipAsync(context, tooltip);
            }
        }
    }
}
