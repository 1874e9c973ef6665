/*
 * Plain public fields: the current creature and its fill rate, the creature that comes next, and
 * the cells that were daubed.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// Payload of DAUB_BY_COLOR_PROGRESS.
    /// </summary>
    internal class DaubByColorCreatureProgressDto
    {
        public int creatureTypeId;

        public int creatureId;

        public int fillRate;

        public int nextCreatureTypeId;

        public int nextCreatureId;

        public DaubByColorDaubDto[] daubedCells;
    }
}
