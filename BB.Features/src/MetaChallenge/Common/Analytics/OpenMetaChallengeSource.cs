namespace BB.Features.MetaChallenge.Common.Analytics
{
    /// <summary>
    /// Values are implicit. Unknown is 0, the default.
    /// </summary>
    public enum OpenMetaChallengeSource
    {
        Unknown,
        FeaturedDock,
        DeepLink,
        ClientMethod,
        FeaturedSystem,
        // The deep-link sources the analytics tells apart.
        AutomationDeeplink,
        MobearnDeeplink,
        FavoriteGamesDeeplink,
        // The legacy map's lobby flow (BB.App Map/) opens the challenge by itself.
        Autolaunch,
        // BB.App's Facelift lobby flow.
        Lobby,
        // BB.Bingo's room widgets: DiceMeta's round start and BFF widget, MetaChallenge's BFF and top widgets.
        RoundStart,
        BffWidget,
        RoomWidget
    }
}
