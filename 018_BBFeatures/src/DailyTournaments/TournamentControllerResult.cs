namespace BB.Features.DailyTournaments
{
    public enum TournamentControllerResult
    {
        Close,
        Play
    }
}
