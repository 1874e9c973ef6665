/*
 * Creation parameters for PvpController, pairing the PvP data with the opening source.
 */
namespace BB.Features.Pvp.Common
{
    public class PvpParameters
    {
        public readonly PvpData Data;
        public readonly PvpOpenSource Source;

        public PvpParameters(PvpData data, PvpOpenSource source)
        {
            Data = data;
            Source = source;
        }
    }
}
