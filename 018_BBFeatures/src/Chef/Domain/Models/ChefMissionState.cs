namespace BB.Features.Chef.Domain.Models
{
    /// <summary>
    /// CoolOff is the default value, the state between missions.
    /// </summary>
    public enum ChefMissionState
    {
        CoolOff,
        InProgress,
        Completed
    }
}
