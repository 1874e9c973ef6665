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
        // The modal state of the new friends center map tutorial (017 Tutorial/Common/Friends/Nfc);
        // 13 is the legacy map's LevelInProgress.
        NfcMap = 14
    }
}
