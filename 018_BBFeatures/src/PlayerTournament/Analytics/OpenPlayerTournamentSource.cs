namespace BB.Features.PlayerTournament.Analytics
{
	/// <summary>
	/// Where the tournament was opened from, reported to analytics.
	/// </summary>
	public enum OpenPlayerTournamentSource
    {
        Unknown,
        FeaturedDock,
        DeepLink,
        BingoRoom,
        ClientMethod,
        AuthIndex
    }
}
