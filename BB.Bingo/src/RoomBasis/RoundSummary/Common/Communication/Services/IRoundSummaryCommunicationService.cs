/*
 * Awaitable, cancellable send of the fast forward switch state for a city id.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Services
{
    internal interface IRoundSummaryCommunicationService
    {
        Task SendFastForwardSwitchStateAsync(int cityId, bool isTurnedOn, CancellationToken token);
    }
}
