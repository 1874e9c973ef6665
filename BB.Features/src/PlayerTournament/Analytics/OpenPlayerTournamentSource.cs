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
        AuthIndex,
        // BB.Bingo's room module opens the tournament from these (sources of their own): the pre-round
        // bff widget, the pre-round feature badge and the became-participant popup of the round end.
        PreRoundButton = 1461,
        BingoLobby = 1462,
        Paytable = 1463
    }
}
