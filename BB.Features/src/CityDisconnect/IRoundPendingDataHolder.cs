/*
 * Declares mutable storage for a round's pending error code and its pending result model.
 */
using BB.Features.Communication.EndRound.Model;

namespace BB.Features.CityDisconnect
{
    public interface IRoundPendingDataHolder
    {
        PendingError PendingError { get; set; }
        PendingResultModel PendingResultModel { get; set; }
    }
}
