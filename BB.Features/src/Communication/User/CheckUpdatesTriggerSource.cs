namespace BB.Features.Communication.User
{
    /// <summary>
    /// None is 0, the default of the enum and of the parameter in CheckUpdatesAsync.
    /// </summary>
    public enum CheckUpdatesTriggerSource
    {
        None = 0,
        Lobby = 1,
        // The legacy map panel (BB.App Map/) checks at once and daily.
        ImmediateCheck = 2,
        DailyCheck = 3,
        // BB.App's Facelift map panel: a balance unlocked after a game, and the start of the app.
        OnBalanceUnlocked = 4,
        AppStart = 5,
        // AuthScopeController checks once when the session starts.
        Init = 6
    }
}
