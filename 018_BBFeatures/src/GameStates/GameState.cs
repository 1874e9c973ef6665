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
        Banned = UserBanned
    }
}
