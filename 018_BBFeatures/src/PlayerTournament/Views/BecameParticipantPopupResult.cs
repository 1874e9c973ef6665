namespace BB.Features.PlayerTournament.Views
{
    /// <summary>
    /// Result of the popup shown when the player becomes a participant.
    /// </summary>
    public enum BecameParticipantPopupResult
    {
        Close,
        ShowLeaderBoard
    }
}
