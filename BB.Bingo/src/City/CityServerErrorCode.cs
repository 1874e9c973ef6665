namespace BB.Bingo.City
{
    /// <summary>
    /// Error codes the city server answers a room selection or a session with.
    /// </summary>
    public enum CityServerErrorCode
    {
        AlreadyInCity,
        InvitationExpired,
        MultipleSessions,
        RoomTerminated,
        TournamentClosed,
        OutOfRounds
    }
}
