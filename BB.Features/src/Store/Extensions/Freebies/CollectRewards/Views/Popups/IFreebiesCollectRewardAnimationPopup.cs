/*
 * Popup that hosts the freebies reward animation, returns Unit as its result and can be cancelled.
 * A reward box view goes in at a start placeholder, then the reward icon and amount text are set
 * and VIP icon views are attached with their overlay. Start and finish world positions for the box
 * and the VIP icon let actions move views between them. Showing and hiding the reward come as
 * interval actions.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups
{
    internal interface IFreebiesCollectRewardAnimationPopup : IContentViewWithResult<Unit>, ICancallable
    {
        IFreebiesRewardBoxAnimationView BoxView { get; }
        IFreebiesVipIconView VipIconAnimationView { get; }
        ContainerNode SetBoxPlaceholder { get; }
        Vector2D StartBoxFlyingWorldPosition { get; }
        Vector2D FinishBoxFlyingWorldPosition { get; }
        Vector2D StartVipIconWorldPosition { get; }
        Vector2D FinishVipIconWorldPosition { get; }

        /// <summary>
        /// The start placeholder is passed together with the box view, so both must be known when
        /// the box is set.
        /// </summary>
        void SetBoxAnimationView(IFreebiesRewardBoxAnimationView boxView, ContainerNode startPlaceholder);

        void SetRewardIcon(IContentView rewardView);
        void SetVipIconAnimationViews(IFreebiesVipIconView vipIconView, IFreebiesVipIconOverlayView vipIconOverlay);

        AbstractIntervalAction GetShowRewardAction();
        AbstractIntervalAction GetHideRewardAction();
        void SetRewardAmountText(string amountText);
    }
}
