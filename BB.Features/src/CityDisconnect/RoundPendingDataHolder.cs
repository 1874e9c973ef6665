/*
 * Mutable store for the pending round result and pending error, which the round result controller
 * reads and clears.
 */
using BB.Features.Communication.EndRound.Model;

namespace BB.Features.CityDisconnect
{
    public class RoundPendingDataHolder : IRoundPendingDataHolder
    {
        public PendingError PendingError { get; set; }
        public PendingResultModel PendingResultModel { get; set; }
    }
}
