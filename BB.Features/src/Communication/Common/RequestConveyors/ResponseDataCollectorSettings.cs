using System;

namespace BB.Features.Communication.Common.RequestConveyors
{
    /// <summary>
    /// Bit flags that pick which parts of a response are collected; each value is a separate bit,
    /// so they combine, for example CollectFeatures | CollectRewards = 3.
    /// </summary>
    [Flags]
    public enum ResponseDataCollectorSettings
    {
        CollectFeatures = 1,
        CollectRewards = 2,
        CollectCityEvents = 1 << 2,
        CollectSelectedCityEvents = 1 << 3,
        CollectBoosts = 1 << 4,
        CollectCityData = 1 << 5,
        CollectQuests = 1 << 6,
        CollectTimers = 1 << 7,
        CollectWheelOfOffers = 1 << 8,
        CollectDailyBonusWheel = 1 << 9,
        CollectAccountData = 1 << 10,
        CollectStamps = 1 << 11,
        CollectTournaments = 1 << 12,
        CollectChefTip = 1 << 13,
        CollectOverridenCityLevelRewards = 1 << 14,
        CollectWidgetsDecorations = 1 << 15,
        CollectFtueModel = 1 << 16,
        CollectTutorialSteps = 1 << 17,
        CollectFacelift = 1 << 18,
        CollectFasterProgressionCollections = 1 << 19,
        CollectFasterProgressionStarsProgresses = 1 << 20,
        CollectGradualUnlock = 1 << 21,
        CollectCollectionPass = 1 << 22,
        // RootController's flags for its second auth collection, made once the game session exists: the boosts
        // (another name of CollectBoosts), and two parts of their own that no collector reads yet.
        CollectWhitelistedBoosts = CollectBoosts,
        CollectFreeBoostStarter = 1 << 23,
        CollectLuckyWheelState = 1 << 24,
        /// <summary>
        /// Another name of CollectFeatures, which the slot service sets.
        /// </summary>
        FeaturesOnly = CollectFeatures,
        /// <summary>
        /// Union of all 23 single flags; add new flags here as well.
        /// </summary>
        All =
            CollectFeatures | CollectRewards | CollectCityEvents | CollectSelectedCityEvents | CollectBoosts |
            CollectCityData | CollectQuests | CollectTimers | CollectWheelOfOffers | CollectDailyBonusWheel |
            CollectAccountData | CollectStamps | CollectTournaments | CollectChefTip |
            CollectOverridenCityLevelRewards | CollectWidgetsDecorations | CollectFtueModel | CollectTutorialSteps |
            CollectFacelift | CollectFasterProgressionCollections | CollectFasterProgressionStarsProgresses |
            CollectGradualUnlock | CollectCollectionPass,
        /// <summary>
        /// Subset used for bingo responses; it leaves out the account, tournament, FTUE and
        /// progression parts.
        /// </summary>
        Bingo = CollectFeatures | CollectRewards | CollectCityEvents | CollectSelectedCityEvents | CollectBoosts |
                CollectCityData | CollectQuests | CollectTimers | CollectWheelOfOffers | CollectChefTip,
        /// <summary>
        /// Rewards and boosts must not be collected before a game session exists.
        /// </summary>
        ForbiddenBeforeGameSession = CollectRewards | CollectBoosts,
        /// <summary>
        /// These parts must be collected before the game session is built.
        /// </summary>
        RequiredBeforeGameSession =
            CollectFtueModel | CollectTutorialSteps | CollectFacelift | CollectFasterProgressionCollections,
        /// <summary>
        /// RootController's collection of the auth response, made before the game session exists: every
        /// part but those forbidden before it.
        /// </summary>
        AuthCollectorDefaultSettings = All & ~ForbiddenBeforeGameSession
    }
}
