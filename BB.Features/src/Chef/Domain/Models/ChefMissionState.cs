namespace BB.Features.Chef.Domain.Models
{
    /// <summary>
    /// CoolOff is the default value, the state between missions.
    /// </summary>
    public enum ChefMissionState
    {
        CoolOff,
        InProgress,
        Completed,
        // The names BB.App's Facelift chef widget reads: a mission waiting for its start, running, done.
        Scheduled = CoolOff,
        Active = InProgress,
        Cleared = Completed
    }
}
