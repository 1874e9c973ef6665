/*
 * Maps the level-up popup and its animated parts to fixed asset paths in one popup folder. These
 * are the scene itself, one flying object per reward kind, and the stars widget.
 */
#region Using Directives

using System;
using BB.Features.LevelUp.Models;

#endregion


namespace BB.Features.LevelUp.Infrastructure
{
    internal class LevelUpPopupPathResolver : ILevelUpPopupPathResolver
    {
        public string ResolvePath()
        {
            return "dynamic/features/popups/level_up/scene.object";
        }

        public string ResolveFlyingRewardPath(LevelUpPopupReward reward)
        {
            switch (reward)
            {
                case LevelUpPopupReward.Coins:
                    return "dynamic/features/popups/level_up/coin.object";
                case LevelUpPopupReward.Credits:
                    return "dynamic/features/popups/level_up/credit.object";
                case LevelUpPopupReward.Powerups:
                    return "dynamic/features/popups/level_up/powerup.object";
                case LevelUpPopupReward.StatusPoints:
                    return "dynamic/features/popups/level_up/statusPoint.object";
                // Chests have no flying object, so asking for one throws and callers must skip
                // that kind.
                case LevelUpPopupReward.Chests:
                    throw new NotSupportedException();
                // Reached only by values outside the enum's named members.
                default:
                    throw new ArgumentOutOfRangeException(nameof(reward), reward, null);
            }
        }

        public string ResolveWidgetStarsPath()
        {
            return "dynamic/features/popups/level_up/stars.object";
        }
    }
}
