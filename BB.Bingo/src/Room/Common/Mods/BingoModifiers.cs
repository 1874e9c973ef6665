/*
 * Names the cell modifiers that the path finders, path resolvers, view factories and sound player
 * provider take as their key. Members without an initializer are numbered from None at 0 upward in
 * declaration order, so inserting or moving one shifts the value of every member after it.
 * BingoProgressive is pinned explicitly and keeps its value. Tiered variants such as Normal, Big,
 * Super and Mega sit in adjacent runs.
 */
namespace BB.Bingo.Room.Common.Mods
{
    public enum BingoModifiers
    {
        /// <summary>
        /// None is 0, which is also the value of an uninitialized BingoModifiers field.
        /// </summary>
        None,
        BigCoin,
        SmallCoin,
        Treasure,
        BrandedTreasure,
        ChefBasket,
        InstantWin,
        FreeSpace,
        Clover,
        Daubed,
        MegaTreasure,
        DaubToCollect,
        SecretKey,
        MatchTwoDaubsFirst,
        MatchTwoDaubsSecond,
        WildDaub,
        DaubOMeter,
        DaubOMeterSuper,
        LightsOnNormal,
        LightsOnSuper,
        Trivia,
        Dice,
        HeartsOrSpades,
        Gacha,
        CatchToCollect,
        MetaChallengeNormal,
        MetaChallengeBig,
        MetaChallengeSuper,
        Hammer,
        HammerSuper,
        GemsCards,
        TournamentsTrackerFirst,
        TournamentsTrackerSecond,
        TournamentsTrackerThird,
        Doors,
        PyramidClassic,
        PyramidSuper,
        PyramidMega,
        PyramidLegendary,
        PyramidSuperior,
        PyramidMajestic,
        DynamicPattern,
        ScratchCardsNormal,
        ScratchCardsBig,
        ScratchCardsSuper,
        ScratchCardsMega,
        BlastNormal,
        BlastBig,
        BlastSuper,
        BlastMega,
        Lightning,
        DynamicPatternStartSquare,
        DynamicPatternFinishSquare,
        Bee,
        DiceNormal,
        DiceBig,
        DiceSuper,
        DiceMega,
        Thanksgiving,
        ColoringNormal,
        ColoringBig,
        ColoringSuper,
        ColoringMega,
        MetaChallengeMega,
        TournamentsTrackerFourth,
        CatchAndFire,
        DaubAndFill,
        StoryTrail,
        HiddenItems,
        WomenSoccer,
        
        PickPackNormal,
        PickPackBig,
        PickPackSuper,
        PickPackMega,

        HiddenObjectsNormal,
        HiddenObjectsBig,
        HiddenObjectsSuper,
        HiddenObjectsMega,

        DaubByColor,

        DaubByColorColumnStrike,
        DaubByColorLineStrike,
        DaubByColorCross,
        DaubByColorRadius,
        DaubByColorFree,
        Minions,
        
        CraftNormal,
        CraftBig,
        CraftSuper,
        CraftMega,

        MergeFirstLevel,
        MergeSecondLevel,
        MergeThirdLevel,
        MergeFourthLevel,
        MergeJoker,

        PickCrabNormal,
        PickCrabBig,
        PickCrabSuper,
        PickCrabMega,

        ObstacleTrail,

        PvpNormal,
        PvpBig,
        PvpSuper,
        PvpMega,
        /// <summary>
        /// EMPTY is a separate member from None, with its own value one past PvpMega, so a check
        /// against None does not match it.
        /// </summary>
        EMPTY,
        // The bingo progressive mod (its path resolver, widgets and round summary).
        BingoProgressive = 1501
    }
}
