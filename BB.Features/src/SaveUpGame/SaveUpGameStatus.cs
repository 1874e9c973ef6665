namespace BB.Features.SaveUpGame
{
    /// <summary>
    /// Status of a mini-game request. It starts at 1, so 0 is not a valid status.
    /// </summary>
    public enum SaveUpGameStatus
    {
        Success = 1,
        NotEnoughPoints = 2,
        Expired = 3,
        UnderMaintenance = 4,
        Inactive = 5,
        Suspended = 6,
        // Statuses the craft and blast mini games end the game on.
        NoAttempts = 7,
        SessionFinished = 8,
        LimitReached = 9,
    }
}
