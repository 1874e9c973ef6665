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
        // The legacy map's lobby flow (017 Map/) opens the challenge by itself.
        Autolaunch,
        // 017's Facelift lobby flow.
        Lobby,
        // 014's room widgets: DiceMeta's round start and BFF widget, MetaChallenge's BFF and top widgets.
        RoundStart,
        BffWidget,
        RoomWidget
    }
}
