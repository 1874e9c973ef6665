namespace BB.Features.Tutorial.Steps
{
    public enum TutorialStepId
    {
        /// <summary>
        /// Negative sentinel, kept apart from NotSpecified at zero.
        /// </summary>
        NestedStep = -1,

        NotSpecified = 0,

        BaseTutorial = 11500,
        AnimatedHand = 11501,

        ObjectiveCompleteRewardsTutorial = 11502,
        /// <summary>
        /// The popup on the first star a bingo city gives (BB.App Map/Bingo ShowBingoStarGainedPopupCommand).
        /// </summary>
        FirstStarReceived = 11503,
        /// <summary>
        /// Sub-step ids append a digit to the parent id, for example 11502 then 1 gives 115021.
        /// </summary>
        ObjectiveCompleteFirstStepTutorial = 115021,
        ObjectiveCompleteSecondStepTutorial = 115022,
        ObjectiveCompleteThirdStepTutorial = 115023,
        ObjectiveCompleteForthStepTutorial = 115024,

        QuestsNewBadge = 11504,

        ChefGoldenPantryTutorial = 14000,
        ChefShuffleTutorial = 14100,
        ChefShuffleTooltipTutorial = 14120,
        ChefLeaderBoardRulesStep = 14200,

        SetProfileFtue = 15000,

        FriendsCenterTutorialWelcome = 15100,
        FriendsCenterTutorialCompleted = 15101,
        SearchFriendsTutorialCompleted = 15102,
        ChatFriendsTutorialCompleted = 15200,
        // The room chat tutorial's add-Blitzy-to-friends step (BB.Bingo RoomModules/Tutorial/Chat).
        AddBlitzyToFriendsStepId = 15201,

        NfcTutorialCompleted = 15300,
        NfcMapTutorialStep = 15301,
        NfcExistingUserTutorialCompleted = 15302,
        NfcJoinTutorialCompleted = 15303,

        /// <summary>
        /// Values are grouped by feature in blocks, so a new id should go inside the block of its
        /// feature.
        /// </summary>
        FtueCatalinaRoomTutorialStarted = 16000,
        FtueCatalinaRoomTutorialFinished = 16010,
        FtueLobbyWelcome = 16100,
        FtueLobbyDailyBonus = 16103,
        FtueLobbyPowerupWidget = 16106,
        FtueBcsChooseCardsStep = 16202,
        FtueBcsRoundAboutToStartStep = 16203,
        FtueBcsProcessCardsBoughtStep = 16204,
        FtuePowerupWidgetSun = 16250,
        FtuePowerupWidgetFinger = 16251,
        FtueStorePowerupTutorial = 16252,
        FtueStorePowerupTriggerLevelCompleted = 16253,
        FtueStorePowerupTriggerSingleDaubCompleted = 16254,
        FtueStorePowerupTriggerDoubleDaubCompleted = 16255,
        FtueExpiredDaubAlertTooltip = 16260,

        TeamsFeatureUnlocked = 17000,
        CreatedTeamTutorialCompleted = 17100,

        BonusTabUnlockedTooltip = 18000,
        SeasonalTabUnlockedTooltip = 18001,

        /// <summary>
        /// The lobby tutorials of the bingo and slots maps and the slots city tutorial, which the
        /// eligibility checker reads.
        /// </summary>
        NewLobbyBingo,
        NewLobbySlots,
        SlotTutorialStepId,
        /// <summary>
        /// The name the slots city tutorial's steps factory gives the nested steps inside its
        /// composite step (SlotTutorialStepId).
        /// </summary>
        None = NestedStep,

        /// <summary>
        /// The names BB.App's map tutorials give the steps they do not report (nested and placeholder
        /// steps).
        /// </summary>
        Undefined = NestedStep,
        Unknown = NestedStep,
        NoId = NestedStep,
        Empty = NestedStep,
        /// <summary>
        /// The steps of BB.App's map tutorials (bingo and slots maps, the first-time map tutorial, the
        /// map milestone, the friends and new friends center tutorials) and its teams badge, after
        /// the last numbered block.
        /// </summary>
        MapTutorialStart = 18005,
        FocusOnBingoCity,
        WaitForBingoStep,
        Bingo,
        WaitBingoButton,
        ClickSlots,
        ClickSeasonal,
        ChooseYourDock,
        NewWdsTab,
        NewXpIcon,
        DailyBonus,
        DailyBonusSpotlight,
        WaitDailyBonusButton,
        SpinningRegularWaitFeatureBoardPopup,
        SpinningRegularWaitFeatureDockCollapsedPopup,
        Upsell,
        WelcomeBonus,
        WelcomeBonusShown,
        WelcomeBonusSpotlight,
        WelcomeOffers,
        WelcomeAndRuleBook,
        BonusDockHighlighting,
        SlotTapOnGame,
        First,
        FtueMilestoneCityButton,
        MapFtueWithWinCatalinaClickDailyBonus,
        MapFtueWithWinCatalinaClickContinueJourney,
        ClickFriendsIconTut,
        BsnFriendsSearchTutorial,
        BsnFriendsProfileTooltipTut,
        PressSearchButton,
        PressInboxButton,
        AcceptFriendshipTooltipTutorialStepId,
        ClickOnTeamBadge,
    }
}
