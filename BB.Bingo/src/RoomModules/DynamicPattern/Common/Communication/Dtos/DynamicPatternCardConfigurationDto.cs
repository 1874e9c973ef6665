/*
 * Card configuration payload with square index lists by role, wall blockers, diagonal and
 * collected bar flags, and a card type.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common.Communication.Dtos
{
    internal class DynamicPatternCardConfigurationDto
    {
        public int[] startSquares;
        public int[] finishSquares;
        public DynamicPatternBlockerDto[] wallSquares;
        public int[] spawnSquares;
        public int[] heartSquares;
        /// <summary>
        /// Defaults to 1; the communication service rejects a configuration whose value is 0.
        /// </summary>
        public int finishSquaresRequired = 1;
        public bool diagonalEnabled;
        public int cardType;
        public bool collectedSquaresBarEnabled;
    }
}
