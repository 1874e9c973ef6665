namespace BB.Features.Communication.User
{
    /// <summary>
    /// None is 0, the default of the enum and of the parameter in CheckUpdatesAsync.
    /// </summary>
    public enum CheckUpdatesTriggerSource
    {
        None = 0,
        Lobby = 1,
        // The legacy map panel (017 Map/) checks at once and daily.
        ImmediateCheck = 2,
        DailyCheck = 3,
        // AuthScopeController checks once when the session starts.
        Init = 4
    }
}
