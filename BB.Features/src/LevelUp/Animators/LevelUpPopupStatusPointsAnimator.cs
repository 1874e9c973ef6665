/*
 * Level-up popup animator for status points. It uses the fly-to-widget base aimed at the
 * one-reward widget, and Reward reports StatusPoints as the reward it handles.
 */
using BB.Features.LevelUp.Models;
using BB.Features.TopPanel.Widgets.OneReward.Views;
using BB.Features.VisitAnimator;

namespace BB.Features.LevelUp.Animators
{
    internal class LevelUpPopupStatusPointsAnimator : FlyToWidgetAnimatorBase<IOneRewardWidgetView>, ILevelUpPopupAnimator
    {
        public LevelUpPopupStatusPointsAnimator(IVisitAnimator<IOneRewardWidgetView> visitAnimator) : base(visitAnimator)
        {
        }
        
        public LevelUpPopupReward Reward => LevelUpPopupReward.StatusPoints;
    }
}
