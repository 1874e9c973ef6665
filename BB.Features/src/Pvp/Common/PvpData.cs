/*
 * Immutable holder for the PvP id used in PvpParameters.
 */
namespace BB.Features.Pvp.Common
{
    public class PvpData
    {
        public readonly int Id;

        public PvpData(int id)
        {
            Id = id;
        }
    }
}
