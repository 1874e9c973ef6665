/*
 * Holds the message name strings for the duel channel, with a second set grouped in the nested
 * Request class.
 */
namespace BB.Features.Pvp.Duel.Communication.Models
{
    internal static class PvpDuelMessageConstants
    {
        /// <summary>
        /// Has the same text as Request.Forfeit, so a string comparison against either constant
        /// matches both.
        /// </summary>
        public const string Forfeited = "FORFEIT";

        public const string DuelStarted = "ROUND_START";

        /// <summary>
        /// The constant name and its text differ here, as they do for DuelStarted, RoundFinished
        /// and ChatMessageReceived, so search by the constant name rather than the text.
        /// </summary>
        public const string BallReceived = "BALL_CHUNK_ANNOUNCED";

        public const string CardUpdated = "CARD_UPDATE";

        public const string BadBingo = "BAD_BINGO";

        public const string LateBingo = "LATE_BINGO";

        public const string FogUsed = "FOG_USED";

        public const string PowerupFailed = "POWERUP_FAILED";

        public const string RoundFinished = "ROUND_FINISH";

        public const string ChatMessageReceived = "EMOTION_RECEIVE";

        public const string MatchingTimeout = "MATCHING_TIMEOUT";

        public static class Request
        {
            public const string SquareDaub = "DAUB";

            public const string UsePowerup = "POWERUP_USED";

            public const string BingoCall = "BINGO_CALL";

            public const string Forfeit = "FORFEIT";

            public const string SendChatMessage = "EMOTION_SEND";
        }
    }
}
