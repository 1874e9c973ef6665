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
        // The legacy map's animation service (017 Map/Bingo) holds it while a city's progress plays.
        LevelInProgress = 13,
        // The legacy map's lobby flow (017 Map/) enters the lobby so when not back from a game.
        Normal = Lobby,
        // The modal state of the new friends center map tutorial (017 Tutorial/Common/Friends/Nfc).
        NfcMap = 14,
        // The legacy games (017 Games/GameController) enter their room's state so.
        MainUi = Game,
        // The names 017's Facelift lobby flow reads: a game loading or running, back on the map from a
        // game, and the lobby.
        GameLoading = Game,
        GameRunning = Game,
        GameMap = BackToLobby,
        GameLobby = Lobby,
        // The modal state of the friends centre (017 OpenFriendsCenterCommand).
        FriendCenter = 15
    }
}
