/*
 * Sends whether fast forward is switched on for a city id and returns the custom event response.
 */
using System.Threading.Tasks;
using BB.Features.Analytics.GameInstrumentation.Communication;

namespace BB.Bingo.RoomBasis.RoundSummary.Common.Communication.Api
{
    public interface IRoundSummaryApi
    {
        Task<SendCustomEventResponse> SendFastForwardSwitchedStateAsync(int cityId, bool isTurnedOn);
    }
}
