/*
 * Priority keys for map lobby flow steps. No values are written, so the compiler numbers the
 * members from 0 in declaration order.
 */
namespace BB.App.Map.FlowBuilder
{
    public enum MapLobbyFlowStepPriority
    {
        /// <summary>
        /// ProcessLoginRewards is 0, ProcessNavigation is 6 and TryStartMapFirstMilestoneTutorial
        /// is 28. Inserting or moving a member renumbers every member after it.
        /// </summary>
        ProcessLoginRewards,
        ProcessPreAnimationRewards,
        ProcessRefunds,
        PlayCityUnlockedAnimation,
        HandleGradualUnlock,
        TryStartFtueMapTutorial,
        ProcessNavigation,
        ProcessPlayerTournaments,
        TryOpenDailyBonus,
        StartMapNfcGiftTutorial,
        ProcessNewFriendsCenterFeature,
        UpdateGameState,
        LoginAndSetProfileFlow,
        ShowJoinToFriendTooltip,
        TryStartFtueMapPowerupWidgetTutorial,
        ShowCityTicketPopups,
        ProcessDeepLinks,
        CheckAppAccess,
        ProcessMilestone,
        CheckLevelUp,
        ProcessAchievements,
        LaunchMetaChallenge,
        ProcessChefEvent,
        ProcessRecoveryRewards,
        TriggerPiggy,
        ProcessGameCompleteWithEvent,
        TryShowFirstTimeBoostExpired,
        ShowQuestsIconBadge,
        TryStartMapFirstMilestoneTutorial
    }
}
