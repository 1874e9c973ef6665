namespace BB.Features.DailyTournaments
{
    public enum TournamentControllerResult
    {
        Close,
        Play,
        // The result BB.Bingo's daily tournament summary closes the bingo room on.
        Default = Close
    }
}
