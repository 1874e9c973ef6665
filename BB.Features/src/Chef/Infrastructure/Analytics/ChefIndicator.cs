/*
 * Analytics indicator kinds, from None at 0 through tip and readiness states.
 */
namespace BB.Features.Chef.Infrastructure.Analytics;

public enum ChefIndicator
{
    None,
    ReadyToBeCooked,
    AlmostReadyToBeCooked,
    Promo,
    NewReadyToBeCookedFirstTime,
    NewReadyToBeCookedIdle,
    NewReadyToBeCooked,
    SpecialDish,
    TiersHourlyChestReadyToBeCollected,
    LeaderBoardClosestFriendTipOpened,
    /// <summary>
    /// Values jump from 9 to 12 here, so no member has 10 or 11, and the later members keep fixed
    /// numbers.
    /// </summary>
    ReadyToCollectIngredient = 12,
    ReadyToWaterGarden = 13,
    MissionProgressionTipReadyToCollect = 14,
    NewSeedAndSpotAvailableTooltip = 15,
    ClosestFriendTipBubble = 16
}
