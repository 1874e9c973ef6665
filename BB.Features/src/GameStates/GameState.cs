namespace BB.Features.GameStates {
    /// <summary>
    /// Application-wide states; None is the default value.
    /// </summary>
    public enum GameState {
        None,
        Initial,
        Tutorial,
        UserBanned,
        Game,
        LobbyInitial,
        Lobby,
        BackToLobby,
        IgnoreExternalInput,
        BlockFeaturedSystem,
        AppAccess,
        HudStart,
        Login,
        Banned = UserBanned,
        // The legacy map's animation service (BB.App Map/Bingo) holds it while a city's progress plays.
        LevelInProgress = 13,
        // The legacy map's lobby flow (BB.App Map/) enters the lobby so when not back from a game.
        Normal = Lobby,
        // The modal state of the new friends center map tutorial (BB.App Tutorial/Common/Friends/Nfc).
        NfcMap = 14,
        // The legacy games (BB.App Games/GameController) enter their room's state so.
        MainUi = Game,
        // The names BB.App's Facelift lobby flow reads: a game loading or running, back on the map from a
        // game, and the lobby.
        GameLoading = Game,
        GameRunning = Game,
        GameMap = BackToLobby,
        GameLobby = Lobby,
        // The modal state of the friends centre (BB.App OpenFriendsCenterCommand).
        FriendCenter = 15
    }
}
