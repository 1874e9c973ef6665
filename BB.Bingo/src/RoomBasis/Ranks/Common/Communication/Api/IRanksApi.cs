/*
 * Sends the rank list's collapsed state and returns the custom event response asynchronously.
 */
using System.Threading.Tasks;
using BB.Features.Analytics.GameInstrumentation.Communication;

namespace BB.Bingo.RoomBasis.Ranks.Common.Communication.Api
{
    public interface IRanksApi
    {
        Task<SendCustomEventResponse> SendRankStateAsync(bool isRankListCollapsed);
    }
}
