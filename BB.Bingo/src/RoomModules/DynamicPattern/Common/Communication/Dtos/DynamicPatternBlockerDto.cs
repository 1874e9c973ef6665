/*
 * Pairs a square position with a blockers count, used for wall squares.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common.Communication.Dtos
{
    internal class DynamicPatternBlockerDto
    {
        public int position;
        public int blockers;
    }
}
