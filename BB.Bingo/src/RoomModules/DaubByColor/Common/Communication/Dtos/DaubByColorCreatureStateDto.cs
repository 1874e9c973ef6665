/*
 * Carries one creature's state from the server: its state id, creature and type ids, and daubed
 * cells.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// Payload of DAUB_BY_COLOR_CREATURE_STATE.
    /// </summary>
    internal class DaubByColorCreatureStateDto
    {
        public int stateId;

        public int creatureId;

        public int creatureTypeId;

        public DaubByColorDaubedCellDto[] cells;
    }
}
