namespace BB.Features.PlayerTournament.Communication.Services
{
    /// <summary>
    /// Some of IXTALOR message types used frequently in system
    /// </summary>
    public static class ContestMessageTypes
    {
        /// <summary>
        /// IXTALOR message type of score updates; it must match the server string exactly.
        /// </summary>
        public const string ScoreUpdateMessageType = "contest-board-service.score-update";
    }
}
