/*
 * Lowercase public fields that hold the current creature's type, id and fill rate; the class has
 * no logic.
 */
namespace BB.Bingo.RoomModules.DaubByColor.Common.Communication.Dtos
{
    /// <summary>
    /// Payload of DAUB_BY_COLOR_CONFIG.
    /// </summary>
    internal class DaubByColorCreatureConfigDto
    {
        public int creatureTypeId;

        public int creatureId;

        public int fillRate;
    }
}
