namespace BB.Features.Communication.Authentication
{
    /// <summary>
    /// Values are explicit numbers, so keep the existing ones unchanged when adding new entries.
    /// </summary>
    public enum LoginSource
    {
        Irrelevant = 0,
        LoginScreen = 1,
        Inventory = 2,
        ChefLeaderBoard = 3,
        FriendsPanel = 4,
        MenuPanel = 5,
        ChatPanel = 6,
        EditAvatarPopup = 7,
        SetProfilePopup = 8,
        UserInfoTab = 9,
        UserInfoPage = 10,
        SendGift = 11,
        TournamentPastResult = 12,
        GiftCenter = 13,
        Inbox = 14,
        Feedpost = 15,
        MapLobby = 16,
        SetProfileFlow = 17,
        InboxGifts = 18,
        DailyBonusWheel = 19,
        CityPostcard = 20,
        FeaturedSystem = 21,
        EliteTab = 22,
        SaveUpEvent = 23,
        Passport = 24,
        Primary = 25,
        ConnectHub = 26,
        ResetCases = 27,
        Any = 28,
        // The standalone tutorial's side panel (its login) and menu panel (linking an unauthenticated user).
        Standalone = 29,
        Unauthenticated = 30,
        // BB.App's Facelift lobby: the featured popup, the options menu's login mode popup and the social bubble.
        FeaturedPopup = 31,
        FaceliftMenu = 32,
        SocialBubble = 33,
        // The name of MapLobby that BB.App's legacy map, menu panel and Facelift map lobby flow use.
        Lobby = MapLobby,
        // BB.Bingo's FeaturedSystemModuleController logs in from the featured room's end of round.
        FeaturedRoomEndRound = 34,
        // BB.App's friends centre (relinking the social account) and friends panel (connecting to Facebook).
        RelinkSocialNetwork = 35,
        FriendsCenter = 36,
        Quests = 37
    }
}
