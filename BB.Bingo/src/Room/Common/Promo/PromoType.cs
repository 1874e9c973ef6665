/*
 * Kinds of room promo. Members without initializers take their declaration index, from BetterLoot
 * at 0 through LightningDoubleJackpotPromo at 22. BingoProgressive and BingoProgressiveChest are
 * pinned at 1501 and 1502, so they keep their values when members are added above them.
 */
namespace BB.Bingo.Room.Common.Promo
{
    public enum PromoType
    {
        BetterLoot,
        DoubleReward,
        MilestoneSettingsOverride,
        DaubToCollectBetterLoot,
        TriviaIncrement,
        HammerLevel,
        HammerBox,
        HammerDust,
        HammerSuperItems,
        CardItemsSettings,
        HammerChef,
        DaubToCollectRevealPrice,
        BetterAmount,
        DoorsBetterMultiplier,
        DaubToCollectHosChest,
        PyramidChest,
        PyramidGoldenTile,
        PirateItemChest,
        PirateTierChest,
        PirateExtraPick,
        LightningIncrementDynamicPromo,
        LightningIncrementPromo,
        LightningDoubleJackpotPromo,
        // The bingo progressive promos (BingoProgressive room module).
        BingoProgressive = 1501,
        BingoProgressiveChest = 1502,
    }
}
