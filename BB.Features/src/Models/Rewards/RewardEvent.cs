using Monosyne;
using Monosyne.Collections;

namespace BB.Features.Models.Rewards
{
    /// <summary>
    /// Numbers are the server's reward source codes, so never renumber an entry. Gaps are values
    /// that are not mapped here.
    /// </summary>
    public enum RewardEvent
    {
        Undefined = 0,
        Purchase = 1,
        Chest = 2,
        LevelUp = 3,
        Round = 4,
        Milestone = 5,
        Achievement = 6,
        Teambag = 7,
        Tournament = 8,
        Social = 9,
        Turnin = 10,
        Refund = 11,
        DailyCredits = 12,
        Gift = 13,
        DailySpin = 14,
        SlotsSpinCost = 15,
        Elite = 16,
        RewardFriends = 17,
        FeaturedSystem = 18,
        SlotsScatter = 19,
        SlotsHotSymbol = 20,
        Console = 21,
        BingoRound = 22,
        BingoRoundNoShow = 23,
        BingoRoundDisconnect = 24,
        CcpConversion = 25,
        DailyCoins = 26,
        RoomTicket = 27,
        Slots = 28,
        RoomChest = 29,
        SpinRound = 30,
        BigWheelWin = 31,
        SecondChanceShadowCard = 32,
        LastChanceShadowCard = 33,
        BingoMiniGame = 34,
        CollectionElimination = 35,
        CollectionWinner = 36,
        Quest = 37,
        ProgressiveJackpot = 38,
        Woo = 39,
        Shuffle = 40,
        SlotsMultipliedScatter = 41,
        MegaChest = 42,
        MatchBingo = 43,
        BigWin = 44,
        DaubToCollect = 45,
        SecretKey = 46,
        DaubOMeter = 47,
        MatchTwoDaub = 48,
        CatchToCollect = 49,
        EpicWin = 50,
        AlbumSetCompleted = 51,
        AlbumCompleted = 52,
        LightsOn = 53,
        AlbumCrafting = 54,
        MultiStepChallengeConvert = 55,
        TriviaMilestone = 56,
        TriviaBig = 57,
        DiceSmall = 59,
        DiceMedium = 60,
        DiceBig = 61,
        DiceSpecial = 62,
        DiceHome = 63,
        DiceIncrement = 64,
        HeartsOrSpades = 65,
        DailyWheel = 66,
        GachaBigWin = 67,
        Gacha = 68,
        ChefDishCooked = 70,
        ChefRestaurantCompleted = 71,
        ChefFirstTutorialReward = 72,
        ChefRestaurantRecompleted = 73,
        AlbumBadgeReceived = 89,
        AlbumRecomplete = 90,
        MetaChallenge = 91,
        DoorsCredits = 92,
        DoorsChest = 93,
        BlitzyTreasureCollections = 95,
        Piggy = 96,
        Hammer = 97,
        HammerBig = 98,
        HammerSpecial = 99,
        HammerChest = 100,
        PlayerTournament = 102,
        GiftFromFriend = 105,
        MapMilestoneObjectivesCollected = 107,
        ProgressiveJackpotV2 = 109,
        JokerExchange = 111,
        ChefCategoryCompleted = 112,
        MetaChallengeComplete = 113,
        ChefSecretCategoryCompleted = 114,
        PyramidTile = 115,
        PyramidJackpot = 116,
        PyramidGoldenTile = 117,
        ScratchCards = 118,
        DiceMetaChallengeTierCompleted = 119,
        PirateSmallWin = 121,
        PirateTierWin = 122,
        ScratchCardsRevealOutcome = 123,
        ScratchCardsRevealProgressive = 124,
        LightningWin = 125,
        ChefHourlyChest = 126,
        Blast = 127,
        SlotFreeSpinsForeverBonus = 128,
        /// <summary>
        /// Events the slot machines claim and filter their rewards by. Their server codes are not
        /// mapped here, so they are numbered apart from the server's range.
        /// </summary>
        AchievementsDone = 1001,
        BaseSpinWin = 1002,
        BeforeScatterIntro = 1003,
        BeforeScatterOutro = 1004,
        BigWheelsFinished = 1005,
        BlitzySpinCollectionGift = 1006,
        BlitzyTreasureBrain = 1007,
        BlitzyTreasureComplete = 1009,
        BlitzyTreasurePick = 1010,
        BlitzyTreasureSpinCollection = 1011,
        BlitzyTreasureSpinCollectionComplete = 1012,
        BlitzyTreasureWheel = 1013,
        BonusWheelWin = 1014,
        BonusWin = 1015,
        CollectingSkin = 1016,
        CollectionCompleted = 1017,
        DailyMissions = 1019,
        FlowFinished = 1020,
        FlowResumed = 1021,
        FreeSpinWin = 1022,
        FreeSpinsForeverBonusClaim = 1023,
        HappySixPersonalProgressLevelUp = 1024,
        JackpotWin = 1025,
        JackpotsV2 = 1026,
        JackpotsWin = 1027,
        MiniGameWin = 1028,
        POST_SCATTER = 1029,
        PendingConsumePayday = 1030,
        PendingConsumePaydayNotMain = 1031,
        PersonalProgressive = 1032,
        PickGameWin = 1033,
        PlayerVipPoints = 1034,
        PlayerXp = 1035,
        PurchaseBonusWin = 1036,
        Regular = 1037,
        ScatterWin = 1038,
        ScatteredSymbolsWinSingleEvent = 1039,
        SlotMachineSessionEnded = 1040,
        Spin = 1041,
        SpinFinished = 1042,
        SpinMicrobabemermaid = 1043,
        SpinMicrosuperfortunefourstar = 1044,
        SpinWin = 1045,
        SpinsCount = 1046,
        TooltipFromServer = 1047,
        TotalWin = 1048,
        WeeklyParty = 1049,
        WheelBonus = 1050,
        WheelBonusWin = 1051,
        ChefTierLevelUp = 129,
        ChefBasket = 130,
        BlastOutcome = 132,
        BlastProgressive = 133,
        BrandedChest = 134,
        ChefMidTierGift = 135,
        HorseRace = 137,
        GloriousWin = 138,
        RoyalWin = 139,
        Dice = 140,
        BeeRegularMilestone = 141,
        BeeAdditionalMilestone = 142,
        /// <summary>
        /// This value is out of order on purpose, because the number comes from the server. 143 is
        /// not mapped.
        /// </summary>
        BeeFinalMilestone = 160,
        MetaChallengeCreditsComplete = 144,
        ChefTierProgress = 146,
        ColoringDrawingSubmit = 149,
        ColoringEventComplete = 150,
        ColoringDaub = 151,
        HammerMinigameSmallReward = 153,
        BlitzyTreasureCoins = 154,
        BlitzyTreasureCredits = 155,
        BlitzyTreasureDuplicateItemCoins = 156,
        BlitzyTreasureDuplicateItemCredits = 157,
        PantryPassBenefitReady = 158,
        DiceDaub = 159,
        Thanksgiving = 161,
        CatchAndFirePathMilestone = 163,
        CatchAndFireExtraRewards = 164,
        CatchAndFireFinalPhase = 165,
        CatchAndFireLevel = 167,
        CatchAndFireFinalPhaseMilestone = 172,
        FtueTutorial = 173,
        ChefCategorySetCompleted = 175,
        FtueTutorialCompletionGift = 177,
        ChefGardenCollectIngredient = 184,
        Recovery = 186,
        FtueStorePowerupTutorialCompletionGift = 193,
        /// <summary>
        /// This is listed after 193 but its value is lower. Only the numbers matter, not the order
        /// of the lines.
        /// </summary>
        PickPack = 192,
        VideoAdvert = 194,
        HiddenObjectsDaub = 195,
        ChefMissionCompleted = 196,
        MinionsCreatureRoundCredits = 201,
        Balloons = 202,
        BingoRoundCredits = 203,
        CraftDaub = 205,
        ChefSpecialDishMilestoneCompleted = 210,
        FtueBingoCredits = 236,
        FtueBingoCoins = 237,
        FtueChestCredits = 238,
        FtueChestCoins = 239,
        FtueDaubedCoins = 240,
        LoginRewards = 281,
        ChefTradeOfferAccepted = 287,
        InstantReward = 289,
		PickCrabDaub = 291,
		Teams = 294,
        /// <summary>
        /// Add new codes with explicit values. An implicit value would continue from 297.
        /// </summary>
        UseCollectionPass = 297,
        /// <summary>
        /// The name the in-game-currency store flow gives the purchase source when its product
        /// names none.
        /// </summary>
        STORE = Purchase,
        AllAlbumsCompleted = 1052,
        BingoCardBuy = 1053,
        DailyExtra = 1054,
        ModLuckyAdsBigWinWheel = 1056,
        ModLuckyIapBigWinWheel = 1057,
        PurchaseSuccess = 1058,
        RoundResult = 1059,
        /// <summary>A featured shadow card bought with in-game currency (IacProductPurchaseActionHandler).</summary>
        ShadowCard = 1061,
        /// <summary>A featured purchase of any other kind: the store's purchase source.</summary>
        Shop = Purchase,
        /// <summary>Rewards the legacy map's lobby flow (BB.App Map/) recovers after a lost room.</summary>
        LobbyRecovered = 1062,
        /// <summary>The horse race's general reward offer and the pick crab's item win (BB.Bingo RoomModules).</summary>
        HorseRaceGeneralRewardOffer = 1201,
        PickCrabItemWin = 1202,
        // Names BB.Bingo's room modules claim their rewards under: Blast (MiniGameSaveUp), ScratchCards
        // (TINY_GAME_CLAIM), HiddenObjects (its daub rewards), and the branded chests.
        MiniGameSaveUp = Blast,
        TINY_GAME_CLAIM = ScratchCards,
        HiddenObjects = HiddenObjectsDaub,
        BrandedChestModifier = BrandedChest,
        /// <summary>The round summary's names (BB.Bingo RoomModules): the match-two-daubs reward under a
        /// plural name, the hammer's progress bar egg (Hammer) and ladder final (HammerBig) rewards;
        /// Winning, claimed with the ladder's final reward, has a role of its own.</summary>
        MatchTwoDaubs = MatchTwoDaub,
        HammerProgressBar = Hammer,
        HammerFinal = HammerBig,
        Winning = 1063,
        /// <summary>Balloons rewards of the cards bought for the round (BalloonsStatesFactory).</summary>
        BalloonsCardsBuy = 1064,
        /// <summary>The secret key round summary's name of the secret key mod's rewards.</summary>
        RoundClaimWordPuzzle = SecretKey,
        /// <summary>The trivia room's round rewards, its unlocked milestone containers and its summary prizes.</summary>
        TriviaRound = 1301,
        TriviaGameMilestoneUnlockedContainer = 1302,
        TriviaModeSummaryMilestonePrize = 1303,
        TriviaModeSummaryBigModePrize = 1304,
        /// <summary>The minions round summary's name of its creature round credits.</summary>
        CreatureRoundCredits = MinionsCreatureRoundCredits,
        /// <summary>The dice round summary's names (BB.Bingo RoomModules/Dice): its daub points rewards
        /// (DiceBuyRound) and the boost rewards of the mod's round end, a role of its own.</summary>
        DiceBuyRound = DiceDaub,
        ModRoundEnd = 1421,
        /// <summary>The bingo progressive round summary's collected milestone rewards.</summary>
        BingoProgressiveCollected = 1501,
        /// <summary>The pirate round summary's names of its mini-game's small win and tier win rewards.</summary>
        MinigameTier = PirateSmallWin,
        MinigameTierCompletion = PirateTierWin,
        /// <summary>The thanksgiving round summary's name of its rewards.</summary>
        MODS_THANKSGIVING_SUMMARY = Thanksgiving,
        /// <summary>The gacha round summary's claims: the eggs that overflow the mixer's bar and the mixer's big win.</summary>
        GachaMixerOverflow = 1441,
        GachaMixerWin = 1442,
        /// <summary>The big win round summary's claims: the big win's jackpot and the jackpot wheel's win.</summary>
        BigWinJackpot = 1443,
        JackpotWheel = 1444,
        /// <summary>The doors round summary's names (DoorsStatesFactory): the mini-game's finish
        /// credits and its won chest rewards.</summary>
        BonusGameFinish = DoorsCredits,
        BonusGameWin = DoorsChest,
        // BB.Bingo's room mini games: the prizes of the mini game's bet paid at the round's end (a role of
        // its own: the mini game claims all of them when it stops, so as Round it would take the
        // round's rewards from the round summary), and the mini game's own rewards, claimed at once.
        RoundEnds = 1055,
        BonusGame = BingoMiniGame,
        // The name BB.Bingo's Lightning round summary claims the mini-game's win rewards by.
        LightningMiniGame = LightningWin,
        /// <summary>The coloring and craft round summaries' names of their daub rewards (the items
        /// won on the round's cards).</summary>
        ColoringNormal = ColoringDaub,
        BuyCardsCraft = CraftDaub,
        /// <summary>The hearts-or-spades round summary's claim of the ladder level won (HosStatesFactory).</summary>
        HosLadderLevelWin = 1481

    }
}
