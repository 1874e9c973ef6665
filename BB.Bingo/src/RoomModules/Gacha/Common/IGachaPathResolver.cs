/*
 * Supplies asset paths for the gacha life animation, promo timer, reward amount container,
 * multiplier, pre-round badge and bar item views.
 */
namespace BB.Bingo.RoomModules.Gacha.Common
{
    internal interface IGachaPathResolver
    {
        string GetMiniGameLifeAnimationViewPath();
        string GetMiniGamePromoTimerViewPath();
        string GetRewardAmountContainerPath();
        string GetMultiplierViewPath();
        string GetPreRoundBadgeViewPath();
        string GetBarItemViewPath();
    }
}
