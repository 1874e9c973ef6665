/*
 * Public data holder for updated PvP data, with an id, a theme name and the time to finish in
 * seconds.
 */
namespace BB.Features.Pvp.Core.Communication.Dtos
{
    public class PvpUpdatedDataDto
    {
        public int id;
        public string themeName;
        public int timeToFinishSec;
        /// <summary>
        /// Nullable, so either count can be null when no value is set.
        /// </summary>
        public int? ticketsCount;
        public int? maxAvailableArena;
    }
}
