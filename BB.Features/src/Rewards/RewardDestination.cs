namespace BB.Features.Rewards
{
    /// <summary>
    /// Tells the view factories where a reward will be shown, so that each screen can use its own
    /// layout and assets.
    /// </summary>
    public enum RewardDestination
    {
        /// <summary>
        /// Used when no destination is passed.
        /// </summary>
        Default,
        QuestV2,
        RoomBadge,
        PersonalProgressive,
        MagicWheel,
        DaubOMeterSummary,
        RoundSummary,
        BingoRoomModuleRegular,
        BingoRoomModuleDescribed,
        MetaChallenge,
        PlayerTournamentDefault,
        PlayerTournamentExtended,
        DiceTierRewardsMap,
        DiceTierBar,
        DiceTierSummary,
        MapMilestone,
        ScratchCardsSummary,
        LastRoundResult,
        Wallet,
        // Where the pyramid mini-game shows its rewards: the top panel's jackpot, the in-game tiles.
        TopPanel,
        InGameUi,
        // The name BB.Bingo's room badge factory (RoundEvents RoomBadgeViewFactory) reads.
        Room = RoomBadge,
        // The name the daub-o-meter's round summary reads for a reward shown in the round summary.
        Round = RoundSummary,
        // The hearts-or-spades views: its summary banner's rewards (HosViewsFactory, as RoundSummary)
        // and the big win rack's rewards table (HosState), a place of its own.
        Summary = RoundSummary,
        Rack = 1481
    }
}
