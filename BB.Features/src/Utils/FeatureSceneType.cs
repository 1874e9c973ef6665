namespace BB.Features.Utils
{
    public enum FeatureSceneType
    {
        #region Public Constants

        /// <summary>
        /// Values are explicit, so new members should use new numbers.
        /// </summary>
        None            = 0,
        GiftCenter      = 1,
        StoreFront      = 2,
        Album           = 3,

        Chef            = 4,
        MetaChallenge   = 5,
        SaveUp          = 6,
        TournamentEntry = 7,

        Quests              = 8,
        Pvp                 = 9,
        DailyBonus          = 10,
        VideoPopup          = 11,
        VideoAds            = 12,
        Teams               = 13,

        #endregion,
        // The legacy map (BB.App Map/Animations) opened as a feature.
        Map = 14,
        // The top panel opened as a feature (BB.App Games/BingoGameController checks it).
        TopPanel = 15
    }
}
