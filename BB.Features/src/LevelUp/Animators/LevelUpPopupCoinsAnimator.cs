/*
 * Level-up popup animator for the coins reward. It reuses the shared fly-to-widget base with the
 * coins widget as its target, and Reward names the reward it handles.
 */
using BB.Features.LevelUp.Models;
using BB.Features.TopPanel.Widgets.Coins.Views;
using BB.Features.VisitAnimator;

namespace BB.Features.LevelUp.Animators
{
    internal class LevelUpPopupCoinsAnimator : FlyToWidgetAnimatorBase<ICoinsWidgetView>, ILevelUpPopupAnimator
    {
        public LevelUpPopupCoinsAnimator(IVisitAnimator<ICoinsWidgetView> visitAnimator) : base(visitAnimator)
        {
        }
        
        public LevelUpPopupReward Reward => LevelUpPopupReward.Coins;
    }
}
