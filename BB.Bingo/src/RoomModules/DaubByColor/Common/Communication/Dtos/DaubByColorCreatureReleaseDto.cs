/*
 * Plain public fields: the released creature, the type and id of the next creature, and the cells
 * the release changed.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// Payload of DAUB_BY_COLOR_CREATURE_RELEASE.
    /// </summary>
    internal class DaubByColorCreatureReleaseDto
    {
        public int creatureTypeId;

        public int creatureId;

        public int nextCreatureTypeId;

        public DaubByColorModifiedCellDto[] modifiedCells;
    }
}
