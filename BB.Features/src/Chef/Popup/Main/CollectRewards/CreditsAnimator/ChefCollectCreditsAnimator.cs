/*
 * Lends the shared credits widget to a fly-credits animation. The widget is detached from its
 * parent and reparented onto the popup view at a target chosen by the mode. A caller-supplied
 * delegate then animates it, and the widget is put back afterwards. RegisterAnimationAsync
 * animates nothing itself: it hands a closure to the credits visit animator, which later invokes
 * it with the widget view. Result is that animator's task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Settings;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.VisitAnimator;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.Actions;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.CreditsAnimator
{
    internal class ChefCollectCreditsAnimator : IChefCollectCreditsAnimator
    {
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;

        public ChefCollectCreditsAnimator(IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator)
        {
            _creditsVisitAnimator = creditsVisitAnimator;
        }

        public Task Result => _creditsVisitAnimator.Result;


        public Task<IDisposable> RegisterAnimationAsync(ChefCollectCreditsAnimationMode animationMode,
            Func<ICreditsWidgetView, Task> playFlyCreditsAnimation, IViewContext viewContext,
            CancellationToken cancellationToken)
        {
            // The mode, delegate, view context and token are captured in the closure and used only
            // when the visit animator runs it, not at registration time.
            return _creditsVisitAnimator.RegisterAnimationAsync(
                widgetView => PlayAnimationInternalAsync(widgetView, animationMode, playFlyCreditsAnimation, viewContext, cancellationToken));
        }

        private static async Task PlayAnimationInternalAsync(ICreditsWidgetView widgetView,
            ChefCollectCreditsAnimationMode animationMode, Func<ICreditsWidgetView, Task> playFlyCreditsAnimation,
            IViewContext viewContext, CancellationToken cancellationToken)
        {
            // The parent is cast and kept so the finally can re-add the widget to the same
            // container; origin, position and draw order are captured for the same restore.
            ContainerNode originalParent = (ContainerNode) widgetView.Content.Parent;
            Vector2D originalOrigin = widgetView.Content.TransformModel.Origin;
            Vector2D originalPosition = widgetView.Content.TransformModel.Position;
            int originalDrawOrder = widgetView.Content.DrawOrder;

            try
            {
                originalParent.RemoveChild(widgetView);
                viewContext.View.AddChildAsLast(widgetView);

                // Both offset components use half the height, e.g. a height of 40 gives (20, 20).
                // The same offset is added to the position and set as the origin, so the pivot
                // moves 20 units in on each axis while the placement relative to the target is
                // kept.
                Vector2D widgetOriginOffset = new Vector2D(widgetView.Content.BoundingRect.Height / 2f,
                    widgetView.Content.BoundingRect.Height / 2f);
                // GetWidgetPosition runs inside the try, so an unknown mode throws only after
                // reparenting, and the finally still restores the widget before the exception
                // propagates.
                widgetView.Content.TransformModel.Position =
                    GetWidgetPosition(animationMode, viewContext) + widgetOriginOffset;
                widgetView.Content.TransformModel.Origin = widgetOriginOffset;

                // A cancellation exception is swallowed only when this token was cancelled; one
                // raised while the token is live propagates after the restore.
                await playFlyCreditsAnimation(widgetView);
            }
            catch (OperationCanceledException operationCanceledException)
                when (cancellationToken.IsCancellationRequested)
            {
                // canceled
            }
            finally
            {
                // Removal from the popup view comes first so the widget is never under two parents
                // when it is re-added to the original one.
                viewContext.View.RemoveChild(widgetView);
                widgetView.Content.TransformModel.Origin = originalOrigin;
                widgetView.Content.TransformModel.Position = originalPosition;
                widgetView.Content.DrawOrder = originalDrawOrder;

                originalParent.AddChild(widgetView);
            }
        }

        private static Vector2D GetWidgetPosition(ChefCollectCreditsAnimationMode animationMode, IViewContext viewContext)
        {
            switch (animationMode)
            {
                case ChefCollectCreditsAnimationMode.RegularCookAnimation:
                case ChefCollectCreditsAnimationMode.RestaurantCompleteAnimation:
                case ChefCollectCreditsAnimationMode.CookOffChallengeRoundCompleteAnimation:
                case ChefCollectCreditsAnimationMode.TradeOfferAcceptedAnimation:
                    return viewContext.View.FindById<AbstractNode>("fly_coins_map_target").CalculateRelativePosition(viewContext.View);
                case ChefCollectCreditsAnimationMode.MidTierGiftCollectAnimation:
                    return viewContext.View.FindById<AbstractNode>("credits_widget_placeholder").CalculateRelativePosition(viewContext.View);
                default:
                    throw new ArgumentOutOfRangeException(nameof(animationMode), animationMode, null);
            }
        }
    }
}
