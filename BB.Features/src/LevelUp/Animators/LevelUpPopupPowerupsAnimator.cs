/*
 * Level-up popup animator for the power-ups reward. It uses the fly-to-widget base aimed at the
 * power-ups widget, and Reward reports Powerups as the reward it handles.
 */
using BB.Features.LevelUp.Models;
using BB.Features.TopPanel.Widgets.PowerUps.Views;
using BB.Features.VisitAnimator;

namespace BB.Features.LevelUp.Animators
{
    internal class LevelUpPopupPowerupsAnimator : FlyToWidgetAnimatorBase<IPowerUpsWidgetView>, ILevelUpPopupAnimator
    {
        public LevelUpPopupPowerupsAnimator(IVisitAnimator<IPowerUpsWidgetView> visitAnimator) : base(visitAnimator)
        {
        }
        
        public LevelUpPopupReward Reward => LevelUpPopupReward.Powerups;
    }
}
