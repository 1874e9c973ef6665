/*
 * Level-up popup animator for the credits reward. It uses the fly-to-widget base aimed at the
 * credits widget, and Reward names the reward it handles.
 */
using BB.Features.LevelUp.Models;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.VisitAnimator;

namespace BB.Features.LevelUp.Animators
{
    internal class LevelUpPopupCreditsAnimator : FlyToWidgetAnimatorBase<ICreditsWidgetView>, ILevelUpPopupAnimator
    {
        public LevelUpPopupCreditsAnimator(IVisitAnimator<ICreditsWidgetView> visitAnimator) : base(visitAnimator)
        {
        }

        public LevelUpPopupReward Reward => LevelUpPopupReward.Credits;
    }
}
