namespace BB.Features.CityEvents.Models
{
    /// <summary>
    /// Values are explicit and have gaps, such as 7 and 18, so existing numbers must not be reused
    /// or renumbered.
    /// </summary>
    public enum RoomEventTypes
    {
        None = 0,

        MoreBingos = 1,

        DaubAlert = 2,

        CardSale = 3,

        LevelDrop = 4,

        SuperCharger = 5,

        FastCalls = 6,

        MoreChests = 8,

        BetterLoot = 9,

        MoreXp = 10,

        AutoDaub = 11,

        // The room's AutoDaubModuleController reads the auto-daub event (AutoDaubEvent) under this older name.
        HappyHour = AutoDaub,

        DaubToCollectBetterLoot = 12,

        MilestoneSettingsOverride = 13,

        DoubleReward = 14,

        TriviaIncrement = 16,

        DoorsBetterMultiplier = 17,

        CardItemsSettings = 19,

        HammerLevelPromo = 22,

        HammerBoxPromo = 23,

        HammerDustPromo = 24,

        HammerSuperItems = 25,

        HammerChefPromo = 26,

        DaubToCollectRevealPrice = 28,
        
        BetterAmount = 29,

        DaubToCollectHosChestPromo = 30,
        // The name BB.Bingo's HosModule registers the chest promo by.
        DaubToCollectHosChest = DaubToCollectHosChestPromo,

        PyramidChestPromo = 31,

        PyramidGoldenTilePromo = 32,

        PirateItemChestPromo = 35,

        PirateTierChestPromo = 36,

        PirateExtraPickPromo = 37,

        LightningIncrementPromo = 39,

        LightningDoubleJackpotPromo = 40,

        LightningIncrementDynamicPromo = 42,
        ModeSale = 43,
        // The name TriviaModule gives the trivia room event whose promo is the trivia increment.
        Trivia = TriviaIncrement,
        // The bingo progressive room events (BingoProgressiveModule registers their promos).
        bingoProgressive = 1501,
        bingoProgressiveChest = 1502,
        // The gacha room event; while it runs the gacha badge keeps its current big prize.
        Gacha = 1441
    }
}
