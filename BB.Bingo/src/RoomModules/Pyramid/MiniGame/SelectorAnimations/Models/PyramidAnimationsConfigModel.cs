/*
 * Deserialized animation settings; PyramidSelectorAnimator picks one entry of
 * selectorAnimationStrategies at random for each selection.
 */
namespace BB.Bingo.RoomModules.Pyramid.MiniGame.SelectorAnimations.Models
{
    public class PyramidAnimationsConfigModel
    {
        public PyramidSelectorAnimationStrategyConfigModel[] selectorAnimationStrategies;
        public int flyRewardDurationMs;
        public int flyRewardShiftMs;
        public int maxRewardsViewsInTrailCount;
    }
}
