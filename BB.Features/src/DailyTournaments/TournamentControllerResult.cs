namespace BB.Features.DailyTournaments
{
    public enum TournamentControllerResult
    {
        Close,
        Play,
        // The result 014's daily tournament summary closes the bingo room on.
        Default = Close
    }
}
