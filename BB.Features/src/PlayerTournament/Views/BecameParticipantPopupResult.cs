namespace BB.Features.PlayerTournament.Views
{
    /// <summary>
    /// Result of the popup shown when the player becomes a participant.
    /// </summary>
    public enum BecameParticipantPopupResult
    {
        Close,
        ShowLeaderBoard,
        // The name BB.Bingo's tournament room module reads: the popup's button that opens the tournament board.
        GoToTournament = ShowLeaderBoard
    }
}
