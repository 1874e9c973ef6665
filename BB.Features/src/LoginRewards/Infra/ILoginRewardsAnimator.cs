/*
 * Binds the generic fly-to-widget animator base once to the credits widget view and once to the
 * powerups widget view. Each gets its own marker interface, so the two animators resolve as
 * distinct types and can be injected side by side.
 */
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Features.VisitAnimator;

namespace BB.Features.LoginRewards.Infra
{
    internal interface ILoginRewardsCreditsAnimator : IFlyToWidgetAnimator
    {
    }

    internal class LoginRewardsCreditsAnimator
        : FlyToWidgetAnimatorBase<ICreditsWidgetView>, ILoginRewardsCreditsAnimator
    {
        public LoginRewardsCreditsAnimator(
            IVisitAnimator<ICreditsWidgetView> visitAnimator
        ) : base(visitAnimator)
        {
        }
    }

    internal interface ILoginRewardsPowerupsAnimator : IFlyToWidgetAnimator
    {
    }

    internal class LoginRewardsPowerupsAnimator
        : FlyToWidgetAnimatorBase<IPowerUpsWidgetView>, ILoginRewardsPowerupsAnimator
    {
        public LoginRewardsPowerupsAnimator(
            IVisitAnimator<IPowerUpsWidgetView> visitAnimator
        ) : base(visitAnimator)
        {
        }
    }
}
