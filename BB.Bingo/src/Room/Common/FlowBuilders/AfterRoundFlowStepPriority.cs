/*
 * Step priority enums used as the priority types of the after-round and end-round flow builders.
 * No member has an explicit value, so each takes its declaration index: CheckChefTips is 0 and
 * EnableTeamsNotifications is 2. In the end-round set, CollectRoomEvents is 0, CheckChefRewards is
 * 14 and BuyCardScreenFeatures is 30. Moving or inserting a member changes every later value.
 */
namespace BB.Bingo.Room.Common.FlowBuilders
{
    public enum AfterRoundFlowStepPriority
    {
        CheckChefTips,

        EnableBsnNotifications,
        EnableTeamsNotifications,
    }

    public enum EndRoundFlowStepPriority
    {
        // End-round start priorities: 

        CollectRoomEvents,
        ShowBigWin,
        JackpotWheel,
        StartOverlaps,
        ShowMinigames,
        ShowRoundSummary,
        CompleteOverlaps,
        CheckCollectionPassRewards,
        CheckChefPantryPassRewards,
        ShowWheelOfOffers,
        ShowBlastMinigame,
        SendRoundInstrumentation,
        ClaimFreeRounds,
        DispatchRoundSummaryRewards,

        // End-round end priorities: 

        CheckChefRewards,
        CheckLevelUp,
        CheckChefAnnouncements,
        CheckTournamentParticipant,
        CheckSecondChance,
        CheckQuestsComplete,
        CheckCityTicket,
        ShowCollectionItemSharing,
        ShowNextTier,
        CheckNewSegmentAvailable,
        CheckStarsProgress,
        RunStarsAnimations,
        FirstMilestoneTutorial,
        EndRoundFeatures,

        
        /// <summary>
        /// These three members follow EndRoundFeatures with no heading: ProcessErrors is 28 and
        /// RoomReload is 29.
        /// </summary>
        ProcessErrors,
        RoomReload,
        BuyCardScreenFeatures,
    }
}
