/*
 * Resolves the popup path, one flying reward path per LevelUpPopupReward, and the widget stars
 * path.
 */
using BB.Features.LevelUp.Models;

namespace BB.Features.LevelUp.Infrastructure
{
    internal interface ILevelUpPopupPathResolver
    {
        string ResolvePath();
        string ResolveFlyingRewardPath(LevelUpPopupReward reward);
        string ResolveWidgetStarsPath();
    }
}
