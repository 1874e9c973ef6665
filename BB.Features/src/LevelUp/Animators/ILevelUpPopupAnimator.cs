/*
 * A fly-to-widget animator that also exposes a read-only LevelUpPopupReward.
 */
using BB.Features.LevelUp.Models;
using BB.Features.VisitAnimator;

namespace BB.Features.LevelUp.Animators
{
    internal interface ILevelUpPopupAnimator : IFlyToWidgetAnimator
    {
        LevelUpPopupReward Reward { get; }
    }
}
